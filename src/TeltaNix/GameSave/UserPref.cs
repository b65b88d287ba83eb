namespace TeltaNix.GameSave
{
    /// <summary>
    /// One saved preference; PlayerDataManager hands out one a key.
    /// </summary>
    public class UserPref
    {
        public string key;
        public float value;
    }
}

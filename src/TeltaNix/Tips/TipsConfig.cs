namespace TeltaNix.Tips
{
    /// <summary>
    /// What the tips dialog shows.
    /// </summary>
    public class TipsConfig
    {
        public string tips;
        public string confirm;
        public bool showCancelButton;
    }
}

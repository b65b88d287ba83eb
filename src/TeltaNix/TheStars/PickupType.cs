namespace TeltaNix.TheStars
{
    /// <summary>
    /// What a pickup gives the player.
    /// </summary>
    public enum PickupType
    {
        GEM,
        CORE,
        POWERUP
    }
}

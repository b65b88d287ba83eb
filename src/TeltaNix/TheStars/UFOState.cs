namespace TeltaNix.TheStars
{
    /// <summary>
    /// UFO waits shielded in STAY and flies unshielded in MOVE.
    /// </summary>
    public enum UFOState
    {
        STAY,
        MOVE
    }
}

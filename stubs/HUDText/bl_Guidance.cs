// Stand-in for the HUD text kit's direction a floating text moves in.
public enum bl_Guidance
{
    Up
}

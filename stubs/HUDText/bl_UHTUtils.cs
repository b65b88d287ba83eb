// Stand-in for the HUD text kit's access to its text drawer.
public static class bl_UHTUtils
{
    public static readonly bl_HUDText GetHUDText = new bl_HUDText();
}

// Stand-in for the HUD text kit's text drawer: prints the text instead of drawing it.
using UnityEngine;

public class bl_HUDText
{
    public void NewText(HUDTextInfo info)
    {
        Debug.Log("HUD: " + info.Text);
    }
}

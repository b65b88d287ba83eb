// Stand-in for the HUD text kit's radar marker: only remembers whether it is shown.
using UnityEngine;

public class bl_Hud : MonoBehaviour
{
    public bool shown;

    public void Show()
    {
        shown = true;
    }

    public void Hide()
    {
        shown = false;
    }
}

// Stand-in for the HUD text kit's floating text settings; only Text reaches the print.
using UnityEngine;

public class HUDTextInfo
{
    public Transform Target;
    public string Text;
    public Color Color;
    public float Size;
    public float Speed;
    public float VerticalAceleration;
    public float VerticalFactorScale;
    public bl_Guidance Side;
    public float VerticalPositionOffset;
    public float AnimationSpeed;
    public float ExtraDelayTime;
    public float FadeSpeed;

    public HUDTextInfo(Transform target, string text)
    {
        Target = target;
        Text = text;
    }
}

// Stand-in for the sprite library (PackedSprite, Sprite): components that keep their animation name,
// hidden state, colour and pixel offset where the host can read them; nothing is drawn.
using UnityEngine;

public class CSpriteFrame
{
    public Vector2 topLeftOffset;
}

public class PackedSprite : MonoBehaviour
{
    public Camera renderCamera;
    public CSpriteFrame staticFrameInfo = new CSpriteFrame();
    public string CurrentAnim = string.Empty;
    public bool Playing;
    public Color Color = new Color(1, 1, 1, 1);
    private bool hidden;

    public void PlayAnim(string name) { CurrentAnim = name; Playing = true; }
    public void StopAnim() { Playing = false; }
    public void Hide(bool tf) { hidden = tf; }
    public bool IsHidden() { return hidden; }
    public void SetColor(Color c) { Color = c; }

    internal override void OnCloned() { staticFrameInfo = new CSpriteFrame { topLeftOffset = staticFrameInfo.topLeftOffset }; }
}

public class Sprite : MonoBehaviour
{
    public Vector2 lowerLeftPixel;
    public void SetLowerLeftPixel(Vector2 lowerLeft) { lowerLeftPixel = lowerLeft; }
}

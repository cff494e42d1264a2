// Replacement for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel):
// our own small replacement written from the callers in src/. A widget keeps the values the game
// sets (text, sprite name, colour, alpha, size, fill, texture); nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public Texture mainTexture { get; set; }

    /// <summary>
    /// Sizes the widget to its content. A plain widget has no content of its own to size by.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UIBasicSprite : UIWidget
{
    private float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;

    /// <summary>
    /// Sizes the label's width to its text: half the font size per ASCII character, the full font
    /// size per other character (CJK glyphs are square).
    /// </summary>
    public override void MakePixelPerfect()
    {
        int w = 0;
        foreach (char c in text ?? "")
            w += c < 128 ? fontSize / 2 : fontSize;
        width = Mathf.Max(2, w);
    }
}

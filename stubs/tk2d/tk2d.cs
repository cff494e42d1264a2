// Replacement for 2D Toolkit (tk2dBaseSprite, tk2dSprite, tk2dSpriteAnimator, tk2dTextMesh,
// tk2dSpriteCollectionData): our own small replacement written from the callers in src/. A sprite
// keeps the name of the sprite it shows, an animator keeps its clock running until Stop, a text
// mesh keeps its text and colour; nothing is drawn.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName = "";

    public void SetSprite(string spriteName)
    {
        this.spriteName = spriteName;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    private bool playing = true;
    private float clipTime = 0f;

    public void Stop()
    {
        playing = false;
    }

    public void UpdateAnimation(float deltaTime)
    {
        if (playing)
            clipTime += deltaTime;
    }

    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

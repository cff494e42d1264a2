// Replacement for 2D Toolkit (tk2dSprite, tk2dSpriteAnimator, tk2dTextMesh,
// tk2dSpriteCollectionData): our own small replacement written from the callers in src/. Nothing
// is drawn and nothing reads a sprite's name or an animator's clip back, so a sprite and an
// animator keep no state; a text mesh keeps its text and colour.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dSprite : MonoBehaviour
{
    public void SetSprite(string spriteName)
    {
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public void Stop()
    {
    }

    public void UpdateAnimation(float deltaTime)
    {
    }

    public virtual void LateUpdate()
    {
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

// Replacement for the effects pack's Delay script: our own small replacement written from the
// caller in src/ (UIParticle). EffectStart() hides the children of its object and shows them again
// after delayTime seconds, so a part of an effect starts later than the rest.
using UnityEngine;

public class Delay : MonoBehaviour
{
    public float delayTime = 0f;

    public void EffectStart()
    {
        SetChildrenActive(false);
        Invoke("ShowChildren", delayTime);
    }

    private void ShowChildren()
    {
        SetChildrenActive(true);
    }

    private void SetChildrenActive(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(active);
    }
}

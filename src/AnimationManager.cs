using UnityEngine;

/// <summary>
/// Effects of the fishing room, registered as GameCenter.ANI. Coins, diamonds, items and the score
/// come from the AnimationPool and fly with flyObject to the seat that won them (registIndex: 0 and
/// 1 bottom, 2 and 3 top); particles come from the ParticlePool and return to it through
/// aboveUIParticle once played.
/// </summary>
public class AnimationManager : MonoBehaviour
{
    public Transform coinPrefab;
    public Transform diamondPrefab;
    public Transform itemPrefab;
    public Transform scorePrefab;
    public Transform fishDeadParticle;
    public UIAward award;

    public float popHeight = 30f;
    public float flySpeed = 600f;
    public float coinDistance = 30f;
    public float particleWaitTime = 1f;

    void Awake()
    {
        GameCenter.ANI = this;
    }

    /// <summary>
    /// The fish's show entry sets the number and size of the coins (a fish without one drops a
    /// single coin). The amount pops up as a score only when there is one: torpedo kills pass 0.
    /// </summary>
    public void ShowCoin(int registIndex, Vector3 pos, int coin, string fishType)
    {
        int count = Mathf.Max(1, GameCenter.GD.GetCoinCount(fishType));
        float coinSize = GameCenter.GD.GetCoinSize(fishType);
        Vector3 destPos = getDeskPosition(registIndex, pos);
        for (int i = 0; i < count; i++)
        {
            Transform coinObject = GameCenter.GetFromtoPool(SystemPoolType.AnimationPool, coinPrefab);
            coinObject.position = pos + Vector3.right * (i - (count - 1) / 2f) * coinDistance;
            if (coinSize > 0)
            {
                coinObject.localScale = Vector3.one * coinSize;
            }
            coinObject.GetComponent<flyObject>().showCoinTween(destPos, popHeight, flySpeed, registIndex, 0);
        }

        if (coin > 0)
        {
            Transform score = GameCenter.GetFromtoPool(SystemPoolType.AnimationPool, scorePrefab);
            score.position = pos;
            float scoreSize = GameCenter.GD.GetScoreSize(fishType);
            if (scoreSize > 0)
            {
                score.localScale = Vector3.one * scoreSize;
            }
            score.GetComponent<tk2dTextMesh>().text = coin.ToString();
            score.GetComponent<flyObject>().showScoreTween(pos);
        }
    }

    public void ShowDiamond(int registIndex, Vector3 pos, int diamond)
    {
        Transform diamondObject = GameCenter.GetFromtoPool(SystemPoolType.AnimationPool, diamondPrefab);
        diamondObject.position = pos;
        diamondObject.GetComponent<flyObject>().showCoinTween(getDeskPosition(registIndex, pos), popHeight, flySpeed, registIndex, 1);
    }

    /// <summary>
    /// The item leaves from the fish's drop marker, drawn with the item's drop sprite.
    /// </summary>
    public void ShowItem(int registIndex, Vector3 pos, string itemId, Vector3 dropItemPos)
    {
        Transform item = GameCenter.GetFromtoPool(SystemPoolType.AnimationPool, itemPrefab);
        item.position = dropItemPos;
        string avatar = GameCenter.GD.GetDropItemAvatar(itemId);
        if (avatar != null)
        {
            item.GetComponent<tk2dSprite>().SetSprite(avatar);
        }
        item.GetComponent<flyObject>().showPropTween(getDeskPosition(registIndex, pos), itemId);
    }

    public void PlayFishDeadParticle(Vector3 pos)
    {
        playParticle(fishDeadParticle, pos);
    }

    public void PlayTorpedoEffect(int registIndex, TorpedoType type, Vector3 pos)
    {
        playParticle(GameCenter.GD.GetTorpedoPrefab(type), pos);
    }

    /// <summary>
    /// The big number shown to the local player after a torpedo.
    /// </summary>
    public void ShowAward(int coin)
    {
        award.showAward(coin);
    }

    private void playParticle(Transform prefab, Vector3 pos)
    {
        Transform effect = GameCenter.GetFromtoPool(SystemPoolType.ParticlePool, prefab);
        effect.position = pos;
        effect.GetComponent<ParticleSystem>().Play();
        effect.GetComponent<aboveUIParticle>().waitPlayEnd(particleWaitTime);
    }

    /// <summary>
    /// The seat drawn by the UI camera, carried into the game camera at the depth of pos.
    /// </summary>
    private Vector3 getDeskPosition(int registIndex, Vector3 pos)
    {
        Vector3 screenPos = Vector3.zero;
        foreach (BatteryControl battery in GameCenter.BatteryAll)
        {
            if (battery.registIndex == registIndex)
            {
                screenPos = UICamera.mainCamera.WorldToScreenPoint(battery.transform.position);
            }
        }
        screenPos.z = Camera.main.WorldToScreenPoint(pos).z;
        return Camera.main.ScreenToWorldPoint(screenPos);
    }
}

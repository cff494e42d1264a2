/*
 * Skill button in the game UI that keeps a SkillStatus and sets its sprite, lock overlay, collider
 * and cooldown fill to match. Start hooks up the click and looks up the buy price. SetState
 * applies a new status and records it as its last step. Clicks reach the callback registered
 * through OnInit only while the button is unlocked and Enabled or OnSelected. OnSetCount shows
 * either the owned count or the price. A cooldown is a coroutine that drains the fill over the
 * given number of seconds.
 */
using UnityEngine;
using System.Collections;
using ProtoBuf;
/// <summary>
/// Torpedo clicks pass status, sprite name and torpedo type as the extra arguments; every other
/// skill passes only the status.
/// </summary>
public delegate void SkillOnClick(SkillType type, params object[] list);

public class UISkill : MonoBehaviour {

    public SkillType skilltype;
    public SkillStatus status;
    public string[] paramsList;
    public GameObject lockHolder;
    public UISprite skillSp;
    public GameObject countHolder;
    public UILabel countLabel;
    public GameObject costHolder;
    public UILabel costLabel;
    public bool supportCooldown;
    public UISprite coolDown;
    /// <summary>
    /// Disabled together with the button, so a disabled skill gets no clicks.
    /// </summary>
    private BoxCollider skillCollider;
    
    /// <summary>
    /// Price taken from the skill settings; a negative value hides the price and count and makes
    /// OnSetCount do nothing.
    /// </summary>
    private int buyValue;

    private event SkillOnClick _SkillOnClick;

    void Awake()
    {
        skillCollider = gameObject.GetComponent<BoxCollider>();
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = onSkillClick;
        buyValue = getSkillBuyValue(skilltype);

        if (buyValue < 0)
        {
            if (costHolder != null)
            {
                costHolder.SetActive(false);
            }
            if (countLabel != null)
            {
                countHolder.SetActive(false);
                countLabel.text = string.Empty;
            }

        }
        else if (costLabel != null)
        {
            costLabel.text = buyValue.ToString();
        }
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Must run before the first accepted click, because the click invokes this callback directly.
    /// </summary>
    public void OnInit(SkillOnClick skillonclick)
    {
        _SkillOnClick = skillonclick;
    }

    /// <summary>
    /// With needReset false, an Enabled request is ignored while a cooldown is showing or the skill
    /// is selected.
    /// </summary>
    public void SetState(SkillStatus newStatus,bool needReset = true, params  object[] list)
    {
        switch(newStatus)
        {
            case SkillStatus.Locked:
                lockHolder.SetActive(true);
                break;
            case SkillStatus.Enabled:
                if (!needReset)
                {
                    // This return also skips the status assignment at the end, so status stays as
                    // it was.
                    if (coolDown.gameObject.activeSelf || status == SkillStatus.OnSelected)
                    {
                        return;
                    }
                }
                lockHolder.SetActive(false);
                if (skilltype == SkillType.Lock || skilltype == SkillType.Auto || skilltype == SkillType.Rage)
                {
                    // Enabled swaps every '2' in the sprite name for '1', and OnSelected does the
                    // reverse.
                    skillSp.spriteName = skillSp.spriteName.Replace("2", "1");
                    if (supportCooldown)
                    {
                        // Re-enabling stops any running cooldown and resets its fill.
                        setCoolDownEnable();
                    }
                    
                }
                else if (skilltype == SkillType.Mutiple)
                {
                    skillSp.spriteName = "torpedo";                  
                }
                setEnable(true);
                
                skillSp.MakePixelPerfect();
                break;
            case SkillStatus.Disabled:
                // Mutiple is never disabled. Unless locked, it is put back to Enabled with the
                // torpedo sprite, and the early return skips the status line at the end.
                if (skilltype == SkillType.Mutiple)
                {
                    if (status != SkillStatus.Locked)
                    {
                        status = SkillStatus.Enabled;
                        skillSp.spriteName = "torpedo";
                        skillSp.MakePixelPerfect();
                    }
                    return;
                }
                setEnable(false);
                break;
            case SkillStatus.OnSelected:
                
                if (skilltype == SkillType.Lock || skilltype == SkillType.Auto || skilltype == SkillType.Rage)
                {
                    skillSp.spriteName = skillSp.spriteName.Replace("1", "2");
                }
                else if(skilltype == SkillType.Mutiple)
                {
                    // The caller passes the sprite name as the first extra argument.
                    skillSp.spriteName = list[0] as string;
                }

                skillSp.MakePixelPerfect();
                break;
            case SkillStatus.OnCooldown:
                if (supportCooldown)
                {
                    coolDown.gameObject.SetActive(true);
                    // The first extra argument must be a boxed float, because unboxing any other
                    // numeric type to float throws.
                    StartCoroutine(waitSkillUseOver((float)list[0]));
                }
               
                break;
            default:
                break;
        }


        status = newStatus;
    }

    private void onSkillClick(GameObject go)
    {
        // The lock overlay blocks clicks whatever the status.
        if (lockHolder.activeSelf)
        {
            return;
        }
        if (status == SkillStatus.Enabled || status == SkillStatus.OnSelected)
        {
            switch (skilltype)
            {
                case SkillType.Torpedo:

                    // paramsList[0] is parsed as the integer value of the torpedo type.
                    _SkillOnClick(skilltype, status, skillSp.spriteName, (TorpedoType)int.Parse(paramsList[0]));
                    return;

            }
            _SkillOnClick(skilltype, status);
        }
    }

    public void OnSetCount(int count)
    {
        if (countLabel != null && buyValue >= 0)
        {
            // With stock, the count shows and the price hides; with none, the price shows.
            countHolder.SetActive(count > 0);

            if (costHolder != null)
            {
                costHolder.SetActive(count > 0 ? false : true);
            }
            if (skilltype == SkillType.Torpedo)
            {
                countLabel.text = count.ToString();
                // Torpedoes are also disabled whenever none are left.
                setEnable(count > 0);
            }
            else
            {
                countLabel.text = count > 0 ? count.ToString() : string.Empty;
            }
        }
    }

    private void setCoolDownEnable()
    {
        coolDown.gameObject.SetActive(false);
        // Stops the running cooldown coroutine, the only one this button starts, so it no longer
        // updates fill.
        StopAllCoroutines();
        // Full fill gets the overlay ready for the next cooldown.
        coolDown.fillAmount = 1;
    }

    private IEnumerator waitSkillUseOver(float duration)
    {

        float time = duration;
        float timeLeft = time;
        // For example, a duration of 2 with 0.5 s frames gives fills of 1, 0.75, 0.5 and 0.25, and
        // then the overlay hides.
        while (timeLeft > 0)
        {
            coolDown.fillAmount = timeLeft / time;
            yield return null;

            timeLeft -= Time.deltaTime;
        }
        coolDown.gameObject.SetActive(false);
    }

    private void setEnable(bool enabled)
    {
        if (enabled)
        {
            skillCollider.enabled = true;
            skillSp.color = Color.white;
        }
        else
        {
            skillCollider.enabled = false;
            skillSp.color = Color.black;
        }
    }


    /// <summary>
    /// 取得道具的购买价格
    /// </summary>
    private int getSkillBuyValue(SkillType type)
    {
        // Only Lock, Auto and Rage get a setting name; when GetSkillInfo returns null, the price
        // is 0.
        string skillTypeName = string.Empty;
        switch (type)
        {
            case SkillType.Lock:
                skillTypeName = "TOOLSLOCK";
                break;
            case SkillType.Auto:
                skillTypeName = "TOOLSAUTO";
                break;
            case SkillType.Rage:
                skillTypeName = "TOOLSRAGE";
                break;
        }

        SkillSettingInfo info = GameCenter.GetSkillInfo(skillTypeName);
        return info == null ? 0 : info.cost;
    }
}

/*
 * Popup card filled from a UserData by SetUserInfo; avatar id 0 maps to sprite "head-01", 1 to
 * "head-02". ShowCard also turns on backCollider, while HideCard hides only holder.
 */
using UnityEngine;

public class UIUserCard : MonoBehaviour
{
    public GameObject holder;
    public UISprite icon;
    public UILabel nameLabel;
    public UILabel idLabel;
    public UILabel lvLabel;
    public UISprite vipTag;
    public GameObject backCollider;

    void Start()
    {

    }
    public void SetUserInfo(UserData user)
    {
        nameLabel.text = user.userNickname;
        vipTag.spriteName = "VIP" + user.vipLevel.ToString();
        icon.spriteName = "head-0" + (user.userAvatorId + 1).ToString();
        idLabel.text = user.puid;
        lvLabel.text = user.level.ToString();
    }
    public void ShowCard()
    {
        holder.SetActive(true);
        backCollider.SetActive(true);
    }

    public void HideCard()
    {
        holder.SetActive(false);
    }
}

/*
 * Sets up the lobby once at start from the current branch's lobby settings. Each feature button or
 * panel is shown or hidden by its own flag, the bag label text is filled in, and the grids are
 * enabled last.
 */
using UnityEngine;

public class LobbyBranchControl : MonoBehaviour
{
  public UIGrid[] grids;
  public GameObject exchange;
  public GameObject mart;
  public GameObject rank;
  public GameObject bank;
  public GameObject friends;
  public GameObject mail;
  public GameObject promoEvent;
  public GameObject firstPassword;
  public GameObject secondPassword;
  public UILabel bagBoxBottomLabel;
  public GameObject buttonBindPhone;
  public GameObject buttonCodeScan;

  private void Start()
  {
    LobbyBranchSetting lobbySetting = GameCenter.NowBranchSetting.lobbySetting;
    this.exchange.SetActive(lobbySetting.isShowingOpenPackage);
    this.mart.SetActive(lobbySetting.isShowingMarketExchange);
    this.rank.SetActive(lobbySetting.isShowingTopboard);
    this.bank.SetActive(lobbySetting.isShowingBank);
    this.friends.SetActive(lobbySetting.isShowingFriends);
    this.mail.SetActive(lobbySetting.isShowingMail);
    this.promoEvent.SetActive(lobbySetting.isShowingPromoEvents);
    this.firstPassword.SetActive(lobbySetting.isShowingFirstPassword);
    this.secondPassword.SetActive(lobbySetting.isShowingSecondPassword);
    // When both password buttons are shown, the first moves left to x = -140 beside the second;
    // when it is alone it is centred at x = 0, and in both cases y is -165.
    this.firstPassword.transform.localPosition = !lobbySetting.isShowingSecondPassword ? new Vector3(0.0f, -165f, 0.0f) : new Vector3(-140f, -165f, 0.0f);
    this.bagBoxBottomLabel.text = lobbySetting.bagBoxBottomText;
    this.buttonBindPhone.SetActive(lobbySetting.isShowingBindPhone);
    this.buttonCodeScan.SetActive(lobbySetting.isShowingScanCode);
    // The grids are enabled only after every button is toggled, so their layout sees the final set
    // of active children.
    foreach (UIGrid grid in this.grids)
      grid.enabled = true;
  }

  private void Update()
  {
  }
}

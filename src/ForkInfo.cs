using UnityEngine;

/// <summary>
/// Settings of one Android channel build: its login and pay types, the order type it sends with
/// EvroTixOrder (a number in text), what the lobby's back key does, and how a reset of the
/// channel login is shown and handled.
/// </summary>
[System.Serializable]
public struct ForkInfo
{
    public ForkIdentifier type;
    public LoginPlatType loginType;
    public UnionGoodsPayType payType;
    public string messageEvroTixOrderType;
    public ForkOnLobbyEscape lobbyEscapeAction;
    public bool isShowingResetAuth;
    public string resetAuthText;
    public bool resetAuthGoLogin;
    public bool resetAuthCallFunc;
}

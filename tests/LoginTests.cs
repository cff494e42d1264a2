using UnityEngine;
using Xunit;

namespace Tests;

public class LoginTests
{
    /// <summary>Account login: HTTP login, socket token login, then the lobby shows the user.</summary>
    [Fact]
    public void AccountLoginReachesTheLobbyWithTheUser()
    {
        using var run = new GameRun();
        var account = run.LoginToLobby("alice", "secret1");

        Assert.True(GameCenter.userLogined && GameCenter.userItemInited);
        Assert.Equal(account.UserId, GameCenter.NowUser.userId);
        Assert.Equal("alice", GameCenter.UILOBBY.userNameLabel.text);
        Assert.Equal(account.Coin.ToString(), GameCenter.UILOBBY.coinLabel.text);
        Assert.Equal(account.Diamond.ToString(), GameCenter.UILOBBY.diamondLabel.text);
    }
}

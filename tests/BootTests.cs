/*
 * Starts the game against the test server, runs frames until the login screen exists and checks
 * that the branch settings and the coin value were taken from the server, with the coin value also
 * saved in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests;

public class BootTests
{
    /// <summary>Start: the version and settings files come from the server, then Transfer leads to the login screen.</summary>
    [Fact]
    public void StartReachesTheLoginScreenWithTheServersSettings()
    {
        using var run = new GameRun();
        // Set before the run, so the two checks at the end show this number was fetched and
        // stored.
        run.Server.State.PreDiamondCostCoin = 1500;
        run.Until(() => GameCenter.IsState(SystemStatus.Login) && GameCenter.UILOGIN != null, what: "login screen");

        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Assert.True(GameCenter.UILOGIN.loginHolderA.activeSelf);
        Assert.Contains("127.0.0.1", GameCenter.NowBranchSetting.GetServerAddressList());
        // The expected value is read from the server's version values, so the check holds whether
        // that flag is true or false.
        Assert.Equal(run.Server.State.VersionValues["openmasterii"] == "true", GameCenter.NowBranchSetting.PVEMasterSetting.openMasterII);
        Assert.Equal(1500, GameCenter.PreDiamondCostCoin);
        Assert.Equal(1500, PlayerPrefs.GetInt("PreDiamondCostCoin"));
    }
}

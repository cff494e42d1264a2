using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zalretec;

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

    /// <summary>An account name and password with '&amp;', '+', '#' and spaces reach the login server as typed.</summary>
    [Fact]
    public void AccountNameWithSignsLogsIn()
    {
        using var run = new GameRun();
        var account = run.Server.State.AddAccount(1, "tom & jerry+1#", "p&ss +2#", "tom");
        LoginScreen(run);
        run.Do("set UILogin.accountInput \"tom & jerry+1#\"", "set UILogin.passwordInput \"p&ss +2#\"", "call UILogin UserLogin");
        InLobby(run);
        Assert.Equal(account.UserId, GameCenter.NowUser.userId);
    }

    /// <summary>A wrong password gets the refusal's alert; "save info" stores the account DES-encoded and the next start fills it in.</summary>
    [Fact]
    public void SavedAccountIsFilledInOnTheNextStart()
    {
        using var run = new GameRun();
        run.Server.State.AddAccount(1, "bob", "secret2", "bob");
        LoginScreen(run);
        run.Do("set UILogin.accountInput bob", "set UILogin.passwordInput wrong99", "call UILogin UserLogin");
        run.Until(() => GameCenter.ALERT.isShowing, what: "refusal");
        Assert.Equal(GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_NAME_PASS_MISSMATCH), GameCenter.ALERT.content);
        Assert.False(GameCenter.WINDOW.IsOnLoading());

        run.Do("call AlertBox OnOk", "set UILogin.passwordInput secret2", "set UILogin.toggleSaveInfo true", "call UILogin UserLogin");
        InLobby(run);
        var stored = PlayerPrefs.GetString("StoreUserName");
        Assert.NotEqual("bob", stored);
        Assert.Equal("bob", EncryptIssue.DesDecrypt(stored, GameCenter.GS.LocalStorageMD5Key));

        run.Restart();
        LoginScreen(run);
        Assert.True(GameCenter.UILOGIN.toggleSaveInfo.value);
        Assert.Equal("bob", GameCenter.UILOGIN.accountInput.value);
        Assert.Equal("secret2", GameCenter.UILOGIN.passwordInput.value);
        run.Do("call UILogin UserLogin");
        InLobby(run);
        Assert.Equal("bob", GameCenter.UILOBBY.userNameLabel.text);
    }

    /// <summary>Guest login: the device id makes a visitor account; the stored login is left alone.</summary>
    [Fact]
    public void GuestLoginUsesTheDeviceId()
    {
        using var run = new GameRun();
        LoginScreen(run);
        run.Do("call UILogin RandomLogin");
        InLobby(run);

        var account = run.Server.State.FindAccount(3, SystemInfo.deviceUniqueIdentifier);
        Assert.Equal(account.UserId, GameCenter.NowUser.userId);
        Assert.Equal(account.Nickname, GameCenter.UILOBBY.userNameLabel.text);
        Assert.True(GameCenter.SystemConnectionStatus.isVisitorLogin);
        Assert.False(PlayerPrefs.HasKey("IsStoreUserInfo"));
    }

    /// <summary>Normal registration: code, a form with mismatched passwords refused by the form, register, then log in with the nickname given.</summary>
    [Fact]
    public void NormalRegistrationThenLogin()
    {
        using var run = new GameRun();
        LoginScreen(run);
        run.Do("call UILogin ShowReg", "set UILogin.accountInputReg carol", "set UILogin.passwordInputReg secret3",
            "set UILogin.passwordInputRegRepeat secret4", "set UILogin.nickNameInputReg Carol", "set UILogin.phoneInputReg 13800000001",
            "set UILogin.mailInputReg carol@example.com", "set UILogin.cardInputReg 11010119900101123X",
            "call UILogin onEvroTixUserSendPhoneCodeForNormalRegister");
        run.Ok("The code has been sent to 13800000001");
        Assert.EndsWith("秒", GameCenter.UILOGIN.buttonPhoneCodeRegLabel.text);

        run.Do("set UILogin.captchaInputReg " + run.Server.State.PhoneCodes["13800000001"], "call UILogin RegisterNewUser");
        run.Ok("注册信息错误，新密码输入不一致！");
        Assert.Null(run.Server.State.FindAccount(1, "carol"));

        run.Do("set UILogin.passwordInputRegRepeat secret3", "call UILogin RegisterNewUser");
        run.Ok("Registered. Log in as carol");
        Assert.False(GameCenter.UILOGIN.regHolder.activeSelf);
        Assert.Equal("13800000001", run.Server.State.FindAccount(1, "carol").Phone);

        run.Do("set UILogin.accountInput carol", "set UILogin.passwordInput secret3", "call UILogin UserLogin");
        InLobby(run);
        run.Until(() => GameCenter.UILOBBY.userNameLabel.text == "Carol", what: "the registered nickname");
    }

    /// <summary>Fast registration: the phone number becomes the account.</summary>
    [Fact]
    public void FastRegistrationThenLogin()
    {
        using var run = new GameRun();
        LoginScreen(run);
        run.Do("call UILogin ShowRegFast", "set UILogin.phoneInputRegFast 13800000002", "call UILogin onEvroTixUserSendPhoneCodeForFastRegister");
        run.Ok("The code has been sent to 13800000002");

        run.Do("set UILogin.captchaInputRegFast " + run.Server.State.PhoneCodes["13800000002"], "set UILogin.passwordInputRegFast secret6",
            "set UILogin.passwordInputRegFastRepeat secret6", "call UILogin FastRegisterNewUser");
        run.Ok("Registered. Log in as 13800000002");
        Assert.False(GameCenter.UILOGIN.fastRegHolder.activeSelf);

        run.Do("set UILogin.accountInput 13800000002", "set UILogin.passwordInput secret6", "call UILogin UserLogin");
        InLobby(run);
        Assert.Equal(run.Server.State.FindAccount(1, "13800000002").UserId, GameCenter.NowUser.userId);
    }

    /// <summary>SMS login: a login from a new device is asked for it (-30), the code goes to the account's phone, the code logs in and makes the device known.</summary>
    [Fact]
    public void SmsLoginWhenTheServerAsksForIt()
    {
        using var run = new GameRun();
        var account = run.Server.State.AddAccount(1, "dave", "secret5", "dave");
        account.Phone = "13900000003";
        account.Mac = "another-device";
        LoginScreen(run);
        run.Do("set UILogin.accountInput dave", "set UILogin.passwordInput secret5", "call UILogin UserLogin");
        run.Until(() => GameCenter.UILOGIN.smsLoginHolder.activeSelf, what: "SMS login panel");
        Assert.False(GameCenter.ALERT.isShowing);

        run.Do("set UILogin.phoneInputSMS 13900000003", "call UILogin onEvroTixUserSendPhoneCodeForComfirmLogin");
        run.Ok("The code has been sent to 13900000003");
        // Closed during the countdown and opened again: the next code's countdown starts afresh.
        run.Do("call UILogin CloseSMSLogin", "call UILogin ShowSMSLogin", "set UILogin.phoneInputSMS 13900000003", "call UILogin onEvroTixUserSendPhoneCodeForComfirmLogin");
        run.Ok("The code has been sent to 13900000003");
        Assert.Equal("299秒", GameCenter.UILOGIN.buttonPhoneCodeSMSLabel.text);
        run.Do("set UILogin.captchaInputSMS " + run.Server.State.PhoneCodes["13900000003"], "call UILogin SMSLogin");
        InLobby(run);
        Assert.Equal("dave", GameCenter.UILOBBY.userNameLabel.text);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, account.Mac);
    }

    /// <summary>WeChat, then (after logging out) QQ sign-in through the native stand-in: each makes its own account.</summary>
    [Fact]
    public void WeChatAndQQSignIn()
    {
        using var run = new GameRun();
        LoginScreen(run);
        run.Do("call UILogin WXLogin");
        InLobby(run);
        var weChat = run.Server.State.FindAccount(4, "wx" + SystemInfo.deviceUniqueIdentifier);
        Assert.Equal(weChat.UserId, GameCenter.NowUser.userId);
        Assert.True(GameCenter.SystemConnectionStatus.isWechatLogin);
        run.Until(() => GameCenter.IsStoredWechatAuth, what: "stored WeChat sign-in");

        LogOut(run);
        run.Do("call UILogin QQLogin");
        InLobby(run);
        var qq = run.Server.State.FindAccount(5, "qq" + SystemInfo.deviceUniqueIdentifier);
        Assert.Equal(qq.UserId, GameCenter.NowUser.userId);
        Assert.Equal(qq.Nickname, GameCenter.UILOBBY.userNameLabel.text);
    }

    /// <summary>Fork sign-in: the fork's login screen, its SDK's answer, login with the fork's plat type.</summary>
    [Fact]
    public void ForkSignIn()
    {
        using var run = new GameRun(beforeBoot: () => ((PackageSetting)Resources.Load("Database/PackageSetting")).ActiveForkInfo = ForkIdentifier.HuaWeiVersion);
        LoginScreen(run);
        Assert.True(GameCenter.UILOGIN.loginHolderFork.activeSelf);
        run.Do("call UILogin ForkLogin");
        InLobby(run);
        Assert.Equal(run.Server.State.FindAccount(29, "fork" + SystemInfo.deviceUniqueIdentifier).UserId, GameCenter.NowUser.userId);
        Assert.Equal("Switch account", GameCenter.UILOBBY.cancelForkAuth.GetComponentInChildren<UILabel>().text);
    }

    /// <summary>SollaRen branch: QQ sign-in in the browser, stored and reused after logging out; then the visitor login.</summary>
    [Fact]
    public void SollaRenSignIns()
    {
        using var run = new GameRun(beforeBoot: () => ((PackageSetting)Resources.Load("Database/PackageSetting")).ActiveBranchSetting = BranchIdentifier.Sollaren);
        LoginScreen(run);
        Assert.True(GameCenter.UILOGIN.loginHolderYH.activeSelf);
        run.Do("call UILogin YHQQLogin");
        run.Until(() => GameCenter.IsState(SystemLoginStatus.GetAuth), what: "waiting for the sign-in");
        var page = Regex.Match(run.Log, "Application.OpenURL: (\\S+)").Groups[1].Value;
        using (var browser = new HttpClient())
        {
            browser.Send(new HttpRequestMessage(HttpMethod.Get, page + "&user=erin")).Dispose();
        }
        InLobby(run);
        var qq = run.Server.State.FindAccount(101, "qq-erin");
        Assert.Equal(qq.UserId, GameCenter.NowUser.userId);
        Assert.Equal("erin", GameCenter.UILOBBY.userNameLabel.text);
        Assert.True(GameCenter.IsStoredQQAuth);
        Assert.Contains("qq-erin", PlayerPrefs.GetString("StoreUserAuth"));

        LogOut(run);
        var asked = run.Server.Http.Received().Count(r => r.Path == "/get_yh_auth");
        run.Do("call UILogin YHQQLogin");
        InLobby(run);
        Assert.Equal(qq.UserId, GameCenter.NowUser.userId);
        Assert.Equal(asked, run.Server.Http.Received().Count(r => r.Path == "/get_yh_auth"));

        LogOut(run);
        run.Do("call UILogin YHRandomLogin");
        InLobby(run);
        Assert.Equal(run.Server.State.FindAccount(105, SystemInfo.deviceUniqueIdentifier).UserId, GameCenter.NowUser.userId);
    }

    /// <summary>SollaRen branch: cancelling a browser sign-in stops its polling and ends the overlay; the visitor login then works.</summary>
    [Fact]
    public void CancelledSollaRenSignInFreesTheLoginScreen()
    {
        using var run = new GameRun(beforeBoot: () => ((PackageSetting)Resources.Load("Database/PackageSetting")).ActiveBranchSetting = BranchIdentifier.Sollaren);
        LoginScreen(run);
        run.Do("call UILogin YHQQLogin");
        run.Until(() => GameCenter.IsState(SystemLoginStatus.GetAuth), what: "waiting for the sign-in");
        run.Do("call UILogin CancelYHLogin");
        var polled = run.Server.Http.Received().Count(r => r.Path == "/while_openId");
        run.Do("wait 2s");
        Assert.Equal(polled, run.Server.Http.Received().Count(r => r.Path == "/while_openId"));
        Assert.False(GameCenter.WINDOW.IsOnLoading());

        run.Do("call UILogin YHRandomLogin");
        InLobby(run);
        Assert.Equal(run.Server.State.FindAccount(105, SystemInfo.deviceUniqueIdentifier).UserId, GameCenter.NowUser.userId);
    }

    /// <summary>QR login of a PC: the phone in the lobby (eight hours east of UTC) scans the PC's code and sends a key with the Unix time; the PC then starts with its command line (login type 201) as that user.</summary>
    [Fact]
    public void ScannedPcLogsInFromItsCommandLine()
    {
        using var run = new GameRun();
        var account = run.LoginToLobby("frank", "secret7");
        var zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
        TimeZoneInfo.ClearCachedData();
        try
        {
            run.Do("call UILobby OpenQRCode", "call QRCodeDecodeController Deliver EVROTIX:pc-2041");
            run.Ok(GameCenter.DD.GetText("S_ScanCodeOkToGo"));
            run.Until(() => run.Server.State.ScanLogins.ContainsKey("pc-2041"), what: "scan confirmed");
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
        Assert.Same(account, run.Server.State.ScanLogins["pc-2041"]);
        var key = run.Server.Http.Received().Single(r => r.Path == "/scan_direct")["key"];
        var seconds = long.Parse(GameServer.Crypto.Des3Decrypt(key, run.Server.ServerSetting("ScanDirectKey")).Split('|')[2]);
        Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - seconds, 0, 60);

        run.Restart(() => CommandLine("user=pc-2041", "sign=" + EncryptIssue.Base64Encrypt("scan"), "type=201"));
        InLobby(run);
        Assert.Equal("frank", GameCenter.UILOBBY.userNameLabel.text);
        Assert.Contains(run.Server.Http.Received(), r => r.Path == "/login_pc" && r["plat_type"] == "200");
    }

    /// <summary>PC command line with a wrong sign: the failure alert, whose OK quits.</summary>
    [Fact]
    public void PcCommandLineWithAWrongSignFailsAndQuits()
    {
        using var run = new GameRun(beforeBoot: () => CommandLine("user=gina", "sign=" + EncryptIssue.Base64Encrypt("wrong"), "type=0"));
        run.Server.State.AddAccount(1, "gina", "secret8", "gina");
        run.Until(() => GameCenter.ALERT.isShowing, what: "failure alert");
        Assert.StartsWith(GameCenter.DD.GetText("S_PCLoginFail"), GameCenter.ALERT.content);
        run.Do("call AlertBox OnOk");
        Assert.True(EngineLoop.QuitRequested);
    }

    /// <summary>Log out from the lobby: confirm, the login screen, the socket closed; logging in again works.</summary>
    [Fact]
    public void LogOutReturnsToTheLoginScreen()
    {
        using var run = new GameRun();
        run.LoginToLobby("hank", "secret9");
        LogOut(run);
        Assert.False(GameCenter.POST.GetNetStatus() || GameCenter.userLogined);
        run.Do("set UILogin.accountInput hank", "set UILogin.passwordInput secret9", "call UILogin UserLogin");
        InLobby(run);
    }

    /// <summary>The game server goes away: the offline alert, whose OK leads to the login screen; after logging in again a second loss is noticed too.</summary>
    [Fact]
    public void ServerGoneShowsTheOfflineAlert()
    {
        using var run = new GameRun();
        run.LoginToLobby("ivy", "secret10");
        for (int loss = 0; loss < 2; loss++)
        {
            run.Server.Socket.Stop();
            run.Ok(GameCenter.DD.GetText("S_SystemOnOffline"));
            var lobbyLogin = GameCenter.UILOGIN;
            run.Until(() => SceneManager.GetActiveScene().name == "Login" && GameCenter.UILOGIN != lobbyLogin && GameCenter.UILOGIN.loginHolderA.activeSelf, what: "login screen");
            run.Server.Socket.Start(GameRun.SocketPort);
            run.LogIn("ivy", "secret10");
        }
    }

    /// <summary>Login server down: three tries, then its alert. Game server not answering: socket retries time out, then its alert.</summary>
    [Fact]
    public void LoginRetriesAndTimeouts()
    {
        using var run = new GameRun();
        run.Server.State.AddAccount(1, "jack", "secret11", "jack");
        LoginScreen(run);
        run.Server.Http.Stop();
        run.Do("set UILogin.accountInput jack", "set UILogin.passwordInput secret11", "call UILogin UserLogin");
        run.Ok(GameCenter.DD.GetErrorText(ErrorDefine.LOGIN_SERVER_DOWN));
        Assert.Equal(3, Regex.Matches(run.Log, "HTTP Send To: .*login\\?").Count);

        run.Server.Http.Start(GameRun.HttpPort);
        run.Server.Socket.Stop();
        run.Do("call UILogin UserLogin");
        run.Ok(GameCenter.DD.GetErrorText(ErrorDefine.SOCKET_SERVER_TIMEOUT), 15);
        Assert.True(GameCenter.IsState(SystemLoginStatus.Idle));
    }

    static void LoginScreen(GameRun run)
    {
        run.Until(() => GameCenter.UILOGIN != null && GameCenter.IsState(SystemLoginStatus.Idle), what: "login screen");
    }

    static void InLobby(GameRun run)
    {
        run.Until(() => GameCenter.IsState(SystemStatus.Lobby) && GameCenter.UILOBBY != null, what: "lobby");
    }

    /// <summary>The lobby's log-out button, its confirmation, then the new login screen.</summary>
    static void LogOut(GameRun run)
    {
        var lobbyLogin = GameCenter.UILOGIN;
        run.Do("call UILobby LoginOut");
        run.Ok(GameCenter.DD.GetText("S_GoToLoginComfirm"));
        run.Until(() => GameCenter.UILOGIN != lobbyLogin && GameCenter.IsState(SystemLoginStatus.Idle), what: "login screen");
    }

    /// <summary>The PC build's command line, as GameSetting's debug settings hand it to the login.</summary>
    static void CommandLine(params string[] args)
    {
        var setting = (GameSetting)Resources.Load("Database/GameSetting");
        setting.DebugSetting.IsTestCommandLineLogin = true;
        setting.DebugSetting.commandLineArgs = args;
    }
}

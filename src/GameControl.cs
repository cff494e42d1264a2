/*
 * Runs the app's top-level flow as a state machine that advances one step per frame. On first
 * start it creates the shared Game Center, Post Office and sound manager objects, registers enter,
 * update and exit callbacks for every sub-state under string keys, and keeps itself alive across
 * scene loads. Each frame, Start's loop reads the current main state from GameCenter and hands the
 * key of that area's sub-state to GameStateControl. Callbacks move the flow with setState, which
 * resets a sub-state's key before storing it in GameCenter, and with executeStateExit, whose exit
 * callbacks mostly choose the next state. Transfer states load the Login, Lobby, Game and Bank
 * scenes, and Update polls for connection loss and counts down connection timeouts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Awake marks this object DontDestroyOnLoad, so its Start loop and Update keep running through
/// every scene load that the Transfer states start.
/// </summary>
public class GameControl : MonoBehaviour
{
    #region

    #region Custom

    /// <summary>
    /// Cached when the Game InitEnvironment state is entered, and read in that state's exit to
    /// choose between PVP setup and the robot check.
    /// </summary>
    private SceneInfo sceneInfo;

    /// <summary>
    /// Built in Awake by initStateControlDelegate, which Unity calls before Start, so the loop and
    /// every setState, resetState and executeStateExit call find it ready.
    /// </summary>
    private GameStateControl stateControl;
    /// <summary>
    /// Set before the offline trigger fires, so later checks skip the trigger while it stays true.
    /// </summary>
    public bool onStatusOffline = false;
    /// <summary>
    /// Cleared when Transfer is entered for a Game scene and set when the Game scene load starts.
    /// This lets the Transfer update tell the first ready frame apart from the frames spent waiting
    /// for that load.
    /// </summary>
    private bool stateSignLoadingGameScene = false;

    /// <summary>
    /// Frame counter for the offline check. It is reset once it passes 100, so the check runs once
    /// every 101 frames, about every 1.7 seconds at 60 fps.
    /// </summary>
    private int offlineCount = 0;

    #endregion

    #region Public

    /// <summary>
    /// Holds the server response that the lobby and game GetGameServer update callbacks hand to
    /// GCHTTP. A null value while the flag below is set is reported as an unknown error.
    /// </summary>
    public string loginServerResponse;
    /// <summary>
    /// Polled each frame by the GetGameServer update callbacks. They clear it after handling, so
    /// each response is processed once.
    /// </summary>
    public bool loginServerHasResponsed = false;

    /// <summary>
    /// Seconds left before the current connection timeout. Update recomputes it every frame while a
    /// timeout issue is open and sets it to 0 otherwise.
    /// </summary>
    public int timeForConnectionTimeout = 0;

    public int loginRetryCount = 0;

    private Boolean onPressSpace = false;
	
    /// <summary>
    /// The Loading and Login callbacks are delegates built from methods of these components. They
    /// must be assigned before Awake, because initStateControlDelegate creates the delegates there.
    /// </summary>
    public GameControlOnLoading GCLOADING;
    public GameControlOnLogin GCLOGIN;
    public GameControlDataViewer GCVIEWER;
    public GameControlHttpHelper GCHTTP;
    #endregion

    #endregion


    #region Unity本体キー関数

    //Unity Main Key Function

    void Awake()
    {
        // The Unity object comparison is true only when no GameCenter component is found. In that
        // case the shared objects are created once; otherwise this block is skipped and only the
        // state registration below runs.
        if (FindObjectOfType(typeof(GameCenter)) == false)
        {
            var objGameCenter = new GameObject("Game Center");
            objGameCenter.AddComponent<GameCenter>();
            // The design resolution from this asset is used only when the Post Office is created.
            // If a Post Office already exists, the screen scale is left as it was.
            var gameSetting = Resources.Load("Database/GameSetting") as GameSetting;


            if (GameObject.Find("Post Office") == null)
            {
                var objPostOffice = new GameObject("Post Office");
                objPostOffice.AddComponent<PostOffice>();
                // Stores the new Post Office in GameCenter.POST, which Update uses to read the
                // network status and the state callbacks use to send messages.
                GameCenter.POST = FindObjectOfType<PostOffice>();

                //Reference Design Screen Resolution Ratio
                GameCenter.screenScaleX = (float)Screen.width / (float)(gameSetting.ScreenWidth);
                // The float casts avoid integer division. A 1920x1080 screen with a 1280x720
                // design size gives 1.5 on both axes, where integer division would give 1.
                GameCenter.screenScaleY = (float)Screen.height / (float)(gameSetting.ScreenHeight);
            }

            // Instantiates the sound manager prefab only when no SoundManager component is already
            // loaded.
            if (FindObjectOfType(typeof(SoundManager)) == false)
            {
                Instantiate(Resources.Load("Prefab/UI/SoundManager") as GameObject);
            }

            GameCenter.GetPrefsSettings();
            GameCenter.InitMessageProtectSystem();

            //set Screen Sleep
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        // Runs on every Awake, even when the shared setup above was skipped, so each GameControl
        // gets its own freshly registered state table.
        initStateControlDelegate();
        // Without this, the first LoadSceneAsync would destroy the object, and the state loop
        // driving the flow would stop with it.
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// Draws the game version label only while the main state is Login.
    /// </summary>
    void OnGUI()
    {

        if (GameCenter.IsState(SystemStatus.Login))
        {

            GUILayout.Label(GameCenter.NowGameVersion);
        }

    }
    /// <summary>
    /// Unity runs this IEnumerator Start as a coroutine. It loops forever and resumes once per
    /// frame after Update. Each pass reads the main state and passes the key of that area's current
    /// sub-state to ExecuteState. For example, main state Lobby with sub-state InLobby executes
    /// "Lobby_InLobby".
    /// </summary>
    IEnumerator Start()
    {
        while (true)
        {
            switch (GameCenter.SystemMainState)
            {
                case SystemStatus.Loading:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemLoadingState));

                    break;
                case SystemStatus.Login:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemLoginState));

                    break;
                case SystemStatus.Lobby:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemLobbyState));

                    break;
                case SystemStatus.Game:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemGameState));

                    break;
                case SystemStatus.Transfer:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemTransferState));
                    break;

                case SystemStatus.Bank:
                    stateControl.ExecuteState(getStateKey(GameCenter.SystemBankState));
                    break;
                // Any other main state executes nothing for that frame.
                default:
                    break;
            }
            // 等待下一帧  
            yield return null;
        }
    }

    void Update()
    {
        // With the reset below, the block runs on every 101st frame.
        offlineCount++;
        if (offlineCount > 100)
        {
            // Connection loss is checked only in the Lobby, Game and Bank states. Loading, Login
            // and Transfer are not polled here.
            if (GameCenter.IsState(SystemStatus.Lobby) || GameCenter.IsState(SystemStatus.Game) || GameCenter.IsState(SystemStatus.Bank))
            {
                //Check Offline
                if (!onStatusOffline && !GameCenter.POST.GetNetStatus())
                {
                    // Set before the trigger and the offline handler run, so later checks do not
                    // fire them again.
                    onStatusOffline = true;

                    // Passes the current scene type, the detailed scene type and the PVP flag, so
                    // the connection status knows where the user was when the connection dropped.
                    GameCenter.SystemConnectionStatus.triggerOffline(GameCenter.NowSceneType, GameCenter.NowDetailSceneType, GameCenter.IsPvpGameScene());
                    GameCenter.NetworkOnOffline();
                }
            }


            // Reset whatever the state, so the next check comes another 101 frames later.
            offlineCount = 0;
        }

        // Forwards the Android back key, which Unity reports as Escape. It is ignored while a
        // back-stage action is running or the loading window is showing.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!GameCenter.IsOnBackStageAction && !GameCenter.WINDOW.IsOnLoading())
                    GameCenter.UserOnAndroidEscapeKey();
            }
        }

        // While a timeout issue is open, this counts down to its ETA every frame and pushes the
        // seconds left to GameCenter.
        if (GameCenter.SystemConnectionStatus != null && GameCenter.SystemConnectionStatus.isOnTimeOutIssue)
        {
            TimeSpan dateTimeLeft = GameCenter.SystemConnectionStatus.timeOutETA.Subtract(DateTime.Now);
            // The cast applies before the division, so milliseconds are truncated to an int and
            // then divided as integers toward zero. For example, 2500 ms gives 2 and -999 ms gives
            // 0, so the timeout below fires only once the ETA has passed by at least one second.
            timeForConnectionTimeout = (int)dateTimeLeft.TotalMilliseconds / 1000;

            GameCenter.SetNowSystemTimeoutIssueTimeLeft(timeForConnectionTimeout);

            // Once the time left is negative, this triggers the timeout, clears the back-stage
            // flag and reports the stored timeout issue as an error.
            if (timeForConnectionTimeout < 0)
            {
                GameCenter.SystemConnectionStatus.triggerTimeOut();
                GameCenter.IsOnBackStageAction = false;

                GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.timeOutIssue);
            }
        }
        else
        {
            timeForConnectionTimeout = 0;
        }
    }
    #endregion

    #region GameStateControl

    /// <summary>
    /// Creates a new GameStateControl and registers each sub-state under its getStateKey string.
    /// Each entry gets a GameState built from the Enter, Update and Exit callbacks in that order,
    /// with null where a state has no handler for that phase. Start, setState, resetState and
    /// executeStateExit all build keys through the same getStateKey overloads, so a sub-state must
    /// be registered here to have callbacks. Loading and Login callbacks live on GCLOADING and
    /// GCLOGIN, and the rest are methods of this class.
    /// </summary>
    private void initStateControlDelegate()
    {
        stateControl = new GameStateControl();
        stateControl.Init();

        //Loading Status Delegate
        stateControl.AddState(getStateKey(SystemLoadingStatus.Idle),
            new GameState(new StateOnStatusDelegate(GCLOADING.onStateLoadingIdleEnter),
            null,
            new StateOnStatusDelegate(GCLOADING.onStateLoadingIdleExit)));
        stateControl.AddState(getStateKey(SystemLoadingStatus.CheckNetConnection),
            new GameState(new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckNetConnectionEnter),
            null,
            new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckNetConnectionExit)));
        // Only an enter callback is registered for the failed network check.
        stateControl.AddState(getStateKey(SystemLoadingStatus.NetConnenctionFail),
            new GameState(new StateOnStatusDelegate(GCLOADING.onStateLoadingNetConnenctionFailEnter),
            null,
            null));
        stateControl.AddState(getStateKey(SystemLoadingStatus.CheckVersion),
            new GameState(new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckVersionEnter),
            new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckVersionUpdate),
            new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckVersionExit)));
        stateControl.AddState(getStateKey(SystemLoadingStatus.CheckSettings),
            new GameState(new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckSettingsEnter),
            new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckSettingsUpdate),
            new StateOnStatusDelegate(GCLOADING.onStateLoadingCheckSettingsExit)));


        //Login Status Delegate
        stateControl.AddState(getStateKey(SystemLoginStatus.Idle),
            new GameState(new StateOnStatusDelegate(GCLOGIN.onStateLoginIdleEnter),
            new StateOnStatusDelegate(GCLOGIN.onStateLoginIdleUpdate),
            null));
        stateControl.AddState(getStateKey(SystemLoginStatus.GetGameServer),
            new GameState(new StateOnStatusDelegate(GCLOGIN.onStateLoginGetGameServerEnter),
            new StateOnStatusDelegate(GCLOGIN.onStateLoginGetGameServerUpdate),
            null));
        stateControl.AddState(getStateKey(SystemLoginStatus.ConnectToServer),
            new GameState(new StateOnStatusDelegate(GCLOGIN.onStateLoginConnectToServerEnter),
            new StateOnStatusDelegate(GCLOGIN.onStateLoginConnectToServerUpdate),
            new StateOnStatusDelegate(GCLOGIN.onStateLoginConnectToServerExit)));
        stateControl.AddState(getStateKey(SystemLoginStatus.LoginUser),
            new GameState(new StateOnStatusDelegate(GCLOGIN.onStateLoginLoginUserEnter),
            new StateOnStatusDelegate(GCLOGIN.onStateLoginLoginUserUpdate),
            new StateOnStatusDelegate(GCLOGIN.onStateLoginLoginUserExit)));
        // PCLoginFail has only an update callback, so it has nothing to run on entry or exit.
        stateControl.AddState(getStateKey(SystemLoginStatus.PCLoginFail),
            new GameState(null,
            new StateOnStatusDelegate(GCLOGIN.onStateLoginPcLoginFailUpdate),
            null));
        // LowVersion registers only an enter callback, and no code here moves the flow out of it.
        stateControl.AddState(getStateKey(SystemLoginStatus.LowVersion),
            new GameState(new StateOnStatusDelegate(GCLOGIN.onStateLoginLowVersionEnter),
            null,
            null));


        //Lobby Status Delegate
        stateControl.AddState(getStateKey(SystemLobbyStatus.InitEnvironment),
            new GameState(new StateOnStatusDelegate(onStateLobbyInitEnvironmentEnter),
            new StateOnStatusDelegate(onStateLobbyInitEnvironmentUpdate),
            new StateOnStatusDelegate(onStateLobbyInitEnvironmentExit)));
        stateControl.AddState(getStateKey(SystemLobbyStatus.DailyPopup),
            new GameState(new StateOnStatusDelegate(onStateLobbyDailyPopupEnter),
            new StateOnStatusDelegate(onStateLobbyDailyPopupUpdate),
            new StateOnStatusDelegate(onStateLobbyDailyPopupExit)));
        stateControl.AddState(getStateKey(SystemLobbyStatus.InLobby),
            new GameState(new StateOnStatusDelegate(onStateLobbyInLobbyEnter),
            new StateOnStatusDelegate(onStateLobbyInLobbyUpdate),
            null));
        stateControl.AddState(getStateKey(SystemLobbyStatus.LobbyGetGameServer),
            new GameState(new StateOnStatusDelegate(onStateLobbyGetGameServerEnter),
            new StateOnStatusDelegate(onStateLobbyGetGameServerUpdate),
            null));


        //Transfer Status Delegate
        stateControl.AddState(getStateKey(SystemTransferStatus.Init),
            new GameState(new StateOnStatusDelegate(onStateTransferInitEnter),
            new StateOnStatusDelegate(onStateTransferInitUpdate),
            new StateOnStatusDelegate(onStateTransferInitExit)));
        stateControl.AddState(getStateKey(SystemTransferStatus.Transfer),
            new GameState(new StateOnStatusDelegate(onStateTransferTransferEnter),
            new StateOnStatusDelegate(onStateTransferTransferUpdate),
            new StateOnStatusDelegate(onStateTransferTransferExit)));


        //Game Status Delegate
        stateControl.AddState(getStateKey(SystemGameStatus.InitEnvironment),
            new GameState(new StateOnStatusDelegate(onStateGameInitEnvironmentEnter),
            new StateOnStatusDelegate(onStateGameInitEnvironmentUpdate),
            new StateOnStatusDelegate(onStateGameInitEnvironmentExit)));
        stateControl.AddState(getStateKey(SystemGameStatus.InGame),
            new GameState(new StateOnStatusDelegate(onStateGameInGameEnter),
            new StateOnStatusDelegate(onStateGameInGameUpdate),
            null));
        stateControl.AddState(getStateKey(SystemGameStatus.GameGetGameServer),
            new GameState(new StateOnStatusDelegate(onStateGameGetGameServerEnter),
            new StateOnStatusDelegate(onStateGameGetGameServerUpdate),
            null));


        //Bank Status Delegate
        stateControl.AddState(getStateKey(SystemBankStatus.CheckPassStatus),
            new GameState(new StateOnStatusDelegate(onStateBankCheckPassStatusEnter),
            new StateOnStatusDelegate(onStateBankCheckPassStatusUpdate),
            null));
        stateControl.AddState(getStateKey(SystemBankStatus.ForceModifyPass),
            new GameState(new StateOnStatusDelegate(onStateBankForceModifyPassEnter),
            null,
            null));
        stateControl.AddState(getStateKey(SystemBankStatus.InBank),
            new GameState(new StateOnStatusDelegate(onStateBankInBankEnter),
            null,
            null));
    }
    #endregion


    #region Each Status Function

    #region Transfer Status Delegate

    /// <summary>
    /// Stops the lobby and bribery timers before any scene change. It sends LeftShip only when
    /// leaving the Game scene, then starts loading the Transfer scene unless it is already active.
    /// </summary>
    private void onStateTransferInitEnter()
    {
        GameCenter.TIMER.StopCheckRoomCount();
        GameCenter.TIMER.StopCheckUserNotify();

        GameCenter.TIMER.StopCheckBriberyPrizeProgress();

        if (SceneManager.GetActiveScene().name == "Game")
        {
            GameCenter.POST.MsgOut(NetMessageType.LeftShip);
        }

        if (SceneManager.GetActiveScene().name != "Transfer")
        {
            SceneManager.LoadSceneAsync("Transfer");
        }
    }
    /// <summary>
    /// LoadSceneAsync does not change the active scene at once, so this polls each frame until
    /// Transfer is active before running the exit.
    /// </summary>
    private void onStateTransferInitUpdate()
    {
        if (SceneManager.GetActiveScene().name == "Transfer")
        {
            executeStateExit(SystemTransferStatus.Init);
        }
    }
    /// <summary>
    /// Moves to the Transfer sub-state, which setState resets before storing.
    /// </summary>
    private void onStateTransferInitExit()
    {
        setState(SystemTransferStatus.Transfer);
    }

    /// <summary>
    /// Starts loading the scene chosen by NowSceneType. A Game target does not load a scene here:
    /// it resets the ship and robot setup and sends IntoShip with the detailed scene type as an
    /// int. The Game scene is loaded only after the server reply sets intoShipReady.
    /// </summary>
    private void onStateTransferTransferEnter()
    {
        switch (GameCenter.NowSceneType)
        {
            case SystemSceneType.Login:
                if (SceneManager.GetActiveScene().name != "Login")
                {
                    SceneManager.LoadSceneAsync("Login");
                }

                break;
            case SystemSceneType.Lobby:
                if (SceneManager.GetActiveScene().name != "Lobby")
                {
                    SceneManager.LoadSceneAsync("Lobby");
                    // Clearing the lobby UI reference makes Lobby InitEnvironment wait until the
                    // newly loaded lobby sets it again.
                    GameCenter.UILOBBY = null;
                }
                break;
            case SystemSceneType.Game:

                //Check TO PVP
                if (GameCenter.SystemPvpSign == GoToPvpStatus.AlreadyInPVP)
                {
                    if (SceneManager.GetActiveScene().name != "Lobby")
                    {
                        SceneManager.LoadSceneAsync("Lobby");
                    }

                    GameCenter.NowSceneType = SystemSceneType.Lobby;
                }
                else
                {
                    // Cleared so the update below starts the Game scene load on the first frame
                    // that intoShipReady is true.
                    stateSignLoadingGameScene = false;
                    GameCenter.ResetRegistSetting();

                    GameCenter.InitShipUserList();
                    GameCenter.InitRobotControl();

                    GameCenter.POST.MsgOut(NetMessageType.IntoShip, (int)GameCenter.NowDetailSceneType);
                }
                break;
            case SystemSceneType.Bank:
                if (SceneManager.GetActiveScene().name != "Bank")
                {
                    SceneManager.LoadSceneAsync("Bank");
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Each case waits until its target scene is the active one and then runs the Transfer exit,
    /// which switches the main state.
    /// </summary>
    private void onStateTransferTransferUpdate()
    {
        switch (GameCenter.NowSceneType)
        {
            case SystemSceneType.Login:
                if (SceneManager.GetActiveScene().name == "Login")
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.Lobby:
                if (SceneManager.GetActiveScene().name == "Lobby")
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.Bank:
                if (SceneManager.GetActiveScene().name == "Bank")
                {
                    executeStateExit(SystemTransferStatus.Transfer);
                }
                break;
            case SystemSceneType.Game:
                if (GameCenter.intoShipReady)
                {
                    // The first ready frame starts the load. On later frames the flag is already
                    // set, so the exit waits until the async load has made Game the active scene.
                    // If Game is already active, the exit runs without reloading.
                    if (stateSignLoadingGameScene == false)
                    {
                        if (SceneManager.GetActiveScene().name != "Game")
                        {
                            stateSignLoadingGameScene = true;
                            SceneManager.LoadSceneAsync("Game");
                        }
                        else
                        {
                            executeStateExit(SystemTransferStatus.Transfer);
                        }
                    }
                    else if (SceneManager.GetActiveScene().name == "Game")
                    {
                        executeStateExit(SystemTransferStatus.Transfer);
                    }
                }
                else
                {
                    // When GetMessageStatus returns true for IntoShip, the error is stored for the
                    // lobby and the target becomes Lobby. The flow restarts at Init, where the
                    // Transfer scene is already active and not Game, so no reload or LeftShip
                    // happens, and Transfer enter then loads the Lobby.
                    ErrorDefine thisError;
                    if (GameCenter.SystemMessageStatus.GetMessageStatus(NetMessageType.IntoShip, out thisError))
                    {
                        GameCenter.LobbyWarningStorage = new MessageWithErrorCode(NetMessageType.IntoShip, thisError);
                        GameCenter.NowSceneType = SystemSceneType.Lobby;
                        setState(SystemTransferStatus.Init);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the main state and then its first sub-state in the same call, so Start's next pass
    /// reads the new area and runs its starting key. For example, a Game target sets Game and then
    /// "Game_InitEnvironment".
    /// </summary>
    private void onStateTransferTransferExit()
    {
        switch (GameCenter.NowSceneType)
        {
            case SystemSceneType.Login:
                setState(SystemStatus.Login);
                setState(SystemLoginStatus.Idle);
                break;
            case SystemSceneType.Lobby:
                setState(SystemStatus.Lobby);
                setState(SystemLobbyStatus.InitEnvironment);
                break;
            case SystemSceneType.Game:
                setState(SystemStatus.Game);
                setState(SystemGameStatus.InitEnvironment);
                break;
            case SystemSceneType.Bank:
                setState(SystemStatus.Bank);
                setState(SystemBankStatus.CheckPassStatus);
                break;
            default:
                break;
        }
    }



    #endregion



    #region Lobby Status Delegate

    /// <summary>
    /// Clears the PVP sign that the Transfer enter checks, starts the order-list timer and, when
    /// the robot system applies, stops the robot check started at Game entry. It also idles both
    /// prize states and queries promo events in full the first time and as an update after that.
    /// When triple battery is not allowed in PVE, it sets the battery choice to 0.
    /// </summary>
    private void onStateLobbyInitEnvironmentEnter()
    {
        GameCenter.SystemPvpSign = GoToPvpStatus.NotGoingPVP;
        GameCenter.TIMER.StartCheckOrderList();

        if(GameCenter.NowBranchSetting.systemSetting.applyRobotSystem)
        {
            GameCenter.TIMER.StopCheckRobotNeed();
        }

        GameCenter.NowOnlinePrizeState = OnlinePrizeStatus.Idle;
        GameCenter.NowBriberyPrizeState = OnlinePrizeStatus.Idle;

        if(GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents)
        {
            if (!GameCenter.IsGotPromoEvents)
            {
                GameCenter.QueryPromoEvent();
            }
            else
            {
                GameCenter.QueryPromoEventUpdate();
            }
        }


        if(GameCenter.NowBranchSetting.systemSetting.allowPVETripleBattery == false)
        {
            GameCenter.onUserChangeBattery(0);
        }
    }
    /// <summary>
    /// Waits until the lobby UI reference is set after the Lobby scene loads.
    /// </summary>
    private void onStateLobbyInitEnvironmentUpdate()
    {
        if (GameCenter.UILOBBY != null)
        {
            executeStateExit(SystemLobbyStatus.InitEnvironment);
        }
    }
    /// <summary>
    /// Moves on to DailyPopup and then shows any IntoShip error stored by the Transfer update, only
    /// if it is not yet assigned. Deleting the IntoShip message and clearing the storage keeps the
    /// same error from being shown or read again.
    /// </summary>
    private void onStateLobbyInitEnvironmentExit()
    {
        setState(SystemLobbyStatus.DailyPopup);

        if(GameCenter.LobbyWarningStorage != null && !GameCenter.LobbyWarningStorage.isAssign)
        {
            GameCenter.UserOnErrorRespones(GameCenter.LobbyWarningStorage.messageType, GameCenter.LobbyWarningStorage.messageError, true);
            GameCenter.SystemMessageStatus.DeleteMessage(NetMessageType.IntoShip);
            GameCenter.LobbyWarningStorage = null;
        }
    }

    /// <summary>
    /// Resets the reply flag and dial status each time it is entered. When the daily dial is
    /// enabled, it queries the server and starts a 2 second timeout. Otherwise it sets status -10,
    /// may open promo events once per run, and exits at once without waiting.
    /// </summary>
    private void onStateLobbyDailyPopupEnter()
    {
        GameCenter.IsDailyDialResponsed = false;
        GameCenter.DailyDialStatus = new DailyDialInfo();
        bool isNeeded = false;

        if (GameCenter.NowBranchSetting.lobbySetting.isShowingDailyDial)
        {
            isNeeded = true;
        }

        //Check And Messgea Center Use Query Dial Status
        if (isNeeded)
        {
            GameCenter.POST.MsgOut(NetMessageType.DailyDialStatus);

            StartCoroutine(onDailyPopupTimeout());
        }
        else
        {
            GameCenter.DailyDialStatus.status = -10;

            if (GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents && !GameCenter.IsShowedPromoEventsAfterStart)
            {
                GameCenter.IsShowedPromoEventsAfterStart = true;
                GameCenter.onUserInternalAction(InternalActionType.OpenPromoEvents);
            }

            executeStateExit(SystemLobbyStatus.DailyPopup);
        }
    }
    /// <summary>
    /// Waits for either the server reply or the timeout to set the flag. Status 0 opens the dial,
    /// -1 opens the dial and promo events, and -2 opens promo events only. Any other value,
    /// including -10 from the timeout, logs and may open the first-charge window. Every path then
    /// exits to InLobby.
    /// </summary>
    private void onStateLobbyDailyPopupUpdate()
    {
        if (GameCenter.IsDailyDialResponsed)
        {
            switch (GameCenter.DailyDialStatus.status)
            {
                case 0:
                    GameCenter.UserOnOpenDailyDial();
                    break;
                case -1:
                    GameCenter.UserOnOpenDailyDial();

                    if (GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents && !GameCenter.IsShowedPromoEventsAfterStart)
                    {
                        GameCenter.IsShowedPromoEventsAfterStart = true;
                        GameCenter.onUserInternalAction(InternalActionType.OpenPromoEvents);
                    }

                    break;
                case -2:
                    if (GameCenter.NowBranchSetting.lobbySetting.isShowingPromoEvents && !GameCenter.IsShowedPromoEventsAfterStart)
                    {
                        GameCenter.IsShowedPromoEventsAfterStart = true;
                        GameCenter.onUserInternalAction(InternalActionType.OpenPromoEvents);
                    }
                    break;
                default:
                    Debug.Log("[GAMECONTROL] Daily Dial Passed By Message Status :: " + GameCenter.DailyDialStatus.status);

                    if (GameCenter.IsToShowFirstCharge())
                    {
                        GameCenter.UserOnOpenFirstChargeAfterLogin();
                    }
                    break;
            }

            executeStateExit(SystemLobbyStatus.DailyPopup);
        }
    }
    private void onStateLobbyDailyPopupExit()
    {
        setState(SystemLobbyStatus.InLobby);
    }
    /// <summary>
    /// Runs on this component for 2 seconds. If no reply has set the flag by then, it forces status
    /// -10 and marks the dial as answered, so the update above can move on. If a reply arrived
    /// first, it changes nothing.
    /// </summary>
    IEnumerator onDailyPopupTimeout()
    {

        yield return new WaitForSeconds(2.0f);
        if (!GameCenter.IsDailyDialResponsed)
        {
            Debug.Log("[GAMECONTROL] Daily Dial Cancel By Message Timeout!");
            GameCenter.DailyDialStatus.status = -10;
            GameCenter.IsDailyDialResponsed = true;
        }

    }

    /// <summary>
    /// Starts the room-count and user-notify timers, which Transfer Init stops again before any
    /// scene change, and the user-item timer.
    /// </summary>
    private void onStateLobbyInLobbyEnter()
    {

        GameCenter.TIMER.StartCheckRoomCount();
        GameCenter.TIMER.StartCheckUserNotify();
        GameCenter.TIMER.StartCheckUserItem();
    }
    /// <summary>
    /// A pending HTTP request attempt switches to LobbyGetGameServer.
    /// </summary>
    private void onStateLobbyInLobbyUpdate()
    {
        if (GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest)
        {
            setState(SystemLobbyStatus.LobbyGetGameServer);
        }
    }
    /// <summary>
    /// Starts the HTTP request coroutine only for the EvroTix branch. For other branches no request
    /// is started here, and the update waits on loginServerHasResponsed.
    /// </summary>
    private void onStateLobbyGetGameServerEnter()
    {
        if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            StartCoroutine(GCHTTP.EvroTixHTTPRequest());
        }

    }
    /// <summary>
    /// Once a response is flagged, a non-null one is handed to GCHTTP. Any exception is logged and
    /// reported as an unknown error, and the finally block returns to InLobby whether or not it
    /// threw. A null response is reported the same way. The flag is cleared last, so a response is
    /// handled once.
    /// </summary>
    private void onStateLobbyGetGameServerUpdate()
    {
        if (loginServerHasResponsed)
        {
            if (loginServerResponse != null)
            {
                try
                {
                    GCHTTP.EvroTixHttpResponseLobbyGame();
                }
                catch (Exception ex)
                {
                    Debug.Log("[GAMECONTROL] Server Response Server Down!  " + ex.ToString());
                    GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
                }
                finally
                {
                    setState(SystemLobbyStatus.InLobby);
                }
            }
            else
            {
                Debug.Log("[GAMECONTROL] Server Response Nothing!");
                GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
                setState(SystemLobbyStatus.InLobby);
            }
            loginServerHasResponsed = false;
        }
    }
    #endregion

    #region Game Status Delegate

    /// <summary>
    /// Creates a Robot Control object as a child of the object named System. The Game scene must
    /// contain an active object with that name, because a null Find result makes reading transform
    /// throw. It also caches the current scene info for the exit.
    /// </summary>
    private void onStateGameInitEnvironmentEnter()
    {
        new GameObject("Robot Control")
        {
            transform = { parent = GameObject.Find("System").transform }
        }.AddComponent<RobotControl>();

        sceneInfo = GameCenter.NowSceneInfo;
    }
    private void onStateGameInitEnvironmentUpdate()
    {


        // Waits until the fish manager and all batteries are registered. The exit runs first and
        // sets InGame; the fish tide and path reversal below run afterwards in the same call.
        if (GameCenter.FishManagerRegisted && GameCenter.BatteryAllRegisted)
        {
            executeStateExit(SystemGameStatus.InitEnvironment);


            if (GameCenter.SceneOnFormaiton)
            {
                GameCenter.UIGAME.InFishTide();
            }

            //Scene Reverse
            if (GameCenter.SceneReverse == true)
            {
                GameCenter.PATH.ReverseAllPath();
                GameCenter.PATH.transform.localEulerAngles = new Vector3(180.0f, 180.0f, 0.0f);

                GameCenter.FFM.ReverseAllPath();
                GameCenter.FFM.transform.localEulerAngles = new Vector3(180.0f, 180.0f, 0.0f);
            }
        }
    }
    /// <summary>
    /// Finishes Game setup after registration: ship users, the ready flag, stored fish, the lottery
    /// button and skills. It clears rage and fish lock and restores the online prize UI when
    /// re-entering the scene. The bribery timer is restarted only when a bribery prize is not Idle.
    /// </summary>
    private void onStateGameInitEnvironmentExit()
    {
        GameCenter.SetupShipUser();

        GameCenter.gameSceneReady = true;

        GameCenter.ReleaseStoreFish();
        GameCenter.UserOnUpdateLotteryButton();

        GameCenter.UserOnSetSkillStatus(true);

        setState(SystemGameStatus.InGame);

        GameCenter.NowUser.rage = false;
        GameCenter.NowUser.lockFish = false;

        GameCenter.SKILL.OnSkillUpdate();

        //when Reentry Game Scene Re-Setup online prize info
        GameCenter.UIGAME.SetOnlinePrize(GameCenter.NowOnlinePrizeState, GameCenter.NowOnlinePrizeETA, GameCenter.NowOnlinePrizeCoin);

        if(GameCenter.NowBriberyPrizeState != OnlinePrizeStatus.Idle)
        {
            GameCenter.TIMER.StartCheckBriberyPrizeProgress();

            GameCenter.UIGAME.SetBriberyPrize(GameCenter.NowBriberyPrizeState, GameCenter.NowBriberyNowProgress, GameCenter.NowBriberyTarget, GameCenter.NowBriberyPrizeETA);
        }

        // Marking AlreadyInPVP makes the next Transfer aimed at Game go to the Lobby instead. The
        // robot check runs only in non-PVP scenes where the branch applies the robot system.
        if (sceneInfo.isPvpScene)
        {
            GameCenter.SystemPvpSign = GoToPvpStatus.AlreadyInPVP;

            GameCenter.UIGAME.InitPvpScene();
        }
        else if (GameCenter.NowBranchSetting.systemSetting.applyRobotSystem)
        {
            GameCenter.TIMER.StartCheckRobotNeed();
        }
    }

    private void onStateGameInGameEnter()
    {

    }
    /// <summary>
    /// A pending HTTP request attempt switches to GameGetGameServer, as the lobby version does.
    /// </summary>
    private void onStateGameInGameUpdate()
    {
        if (GameCenter.SystemConnectionStatus.isHaveTryHTTPRequest)
        {
            setState(SystemGameStatus.GameGetGameServer);
        }
    }
    private void onStateGameGetGameServerEnter()
    {
        if(GameCenter.IsNowBranch(BranchIdentifier.EvroTix))
        {
            StartCoroutine(GCHTTP.EvroTixHTTPRequest());
        }

    }
    /// <summary>
    /// Works the same way as the lobby GetGameServer update, but returns to InGame after handling
    /// or reporting the response.
    /// </summary>
    private void onStateGameGetGameServerUpdate()
    {
        if (loginServerHasResponsed)
        {
            if (loginServerResponse != null)
            {
                try
                {
                    GCHTTP.EvroTixHttpResponseLobbyGame();
                }
                catch (Exception ex)
                {
                    Debug.Log("[GAMECONTROL] Server Response Server Down!  " + ex.ToString());
                    GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
                }
                finally
                {
                    setState(SystemGameStatus.InGame);
                }
            }
            else
            {
                Debug.Log("[GAMECONTROL] Server Response Nothing!");
                GameCenter.UserOnErrorRespones(GameCenter.SystemConnectionStatus.HTTPRequestType, GameCenter.DD.GetErrorText(ErrorDefine.UNKNOW_ERROR));
                setState(SystemGameStatus.InGame);
            }
            loginServerHasResponsed = false;
        }
    }
    #endregion

    #region Bank Status Delegate

    /// <summary>
    /// Clears the checked flag before sending the check, so the update waits for this request's
    /// reply and not an earlier one.
    /// </summary>
    private void onStateBankCheckPassStatusEnter()
    {
        GameCenter.IsBankCheckedPassStatus = false;
        GameCenter.POST.MsgOut(NetMessageType.BankCheckPassStatus);
    }
    private void onStateBankCheckPassStatusUpdate()
    {
        if (GameCenter.IsBankCheckedPassStatus)
        {
            // When a password change is required, this switches to ForceModifyPass and then also
            // resets the CheckPassStatus key.
            if (GameCenter.IsBankNeedModifyPassword)
            {
                setState(SystemBankStatus.ForceModifyPass);
                resetState(SystemBankStatus.CheckPassStatus);
            }
            else
            {
                setState(SystemBankStatus.InBank);
            }
        }
    }

    private void onStateBankForceModifyPassEnter()
    {
        // Shows an alert whose two handlers either open the second-password change UI or leave the
        // bank.
        GameCenter.ALERT.CreatAlertBox(GameCenter.DD.GetText("S_BankSameSecondPass"),
            new AlertWindowOnActionDelegate(GameCenter.UIBANK.ShowSecondPassChange),
            GameCenter.DD.GetText("T_NormalAlert"),
            GameCenter.DD.GetText("B_ChangeSecondPass"),
            GameCenter.DD.GetText("B_LeaveBank"),
            new AlertWindowOnActionDelegate(GameCenter.onUserLeaveBank));
    }



    private void onStateBankInBankEnter()
    {
        // Entering InBank sends the bank query message.
        GameCenter.POST.MsgOut(NetMessageType.BankQuery);
    }
    #endregion

    #endregion

    #region Xml Setting

    /// <summary>
    /// Maps the setting to its key with GetXmlDocKey and reads it through the string overload with
    /// no default, so a missing key is logged here with the bool default. Only the exact text
    /// "true" gives true; "True", "1" or an empty value give false.
    /// </summary>
    public bool getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, bool defaultResult)
    {
        string result = getXmlDocAttribute(xmlDoc, GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion), null);

        if (result == null)
        {
            Debug.Log("[GAMECONTROL] Ask XML For " + GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion) + ", XML Don't Has This Key, Use Default Value : " + defaultResult);
        }


        return result == null ? defaultResult : (result == "true" ? true : false);
    }
    /// <summary>
    /// Converts the setting to its key path and delegates to the string-key overload with the same
    /// default.
    /// </summary>
    public string getXmlDocAttribute(XmlDocument xmlDoc, XMLSettingKey key, string defaultResult = null)
    {
        return getXmlDocAttribute(xmlDoc, GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion), defaultResult);
    }
    /// <summary>
    /// Treats key as an XPath query and returns the InnerText of the first matching node, so an
    /// existing empty node gives "". A missing node returns the default, which is logged only when
    /// it is not null. For example, a missing key with default "0" logs and returns "0".
    /// </summary>
    public string getXmlDocAttribute(XmlDocument xmlDoc, string key, string defaultResult = null)
    {
        bool isNotHaveKey = xmlDoc.SelectSingleNode(key) == null;

        if(isNotHaveKey && defaultResult != null)
        {
            Debug.Log("[GAMECONTROL] Ask XML For " + key + ", XML Don't Has This Key, Use Default Value : " + defaultResult);
        }

        return isNotHaveKey ? defaultResult : xmlDoc.SelectSingleNode(key).InnerText;
    }
    /// <summary>
    /// Returns the InnerText of each node matching the key path, in document order. No match gives
    /// an empty array, not null.
    /// </summary>
    public string[] getXmlDocAttributeList(XmlDocument xmlDoc, XMLSettingKey key)
    {
        XmlNodeList xmlList = xmlDoc.SelectNodes(GameCenter.GetXmlDocKey(key, PuppetIdentifier.OriginalVersion));

        if (xmlList.Count > 0)
        {
            string[] result = new string[xmlList.Count];

            for (int q = 0; q < xmlList.Count; q++)
            {
                result[q] = xmlList.Item(q).InnerText;
            }

            return result;
        }
        else
        {
            return new string[0];
        }
    }
    #endregion




    #region State Setting

    //System Status
    public void setState(SystemStatus state)
    {
        // Main states have no entry in stateControl, so this only stores the new value in
        // GameCenter, with no reset.
        GameCenter.SetState(state);
    }
    /// <summary>
    /// Each sub-state overload resets the target key before storing it. Re-entering a sub-state,
    /// such as Transfer Init after a failed IntoShip or InLobby after a server response, therefore
    /// goes through resetState each time.
    /// </summary>
    public void setState(SystemLoadingStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }
    public void setState(SystemLoginStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }
    public void setState(SystemLobbyStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }
    public void setState(SystemGameStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }
    public void setState(SystemTransferStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }
    public void setState(SystemBankStatus state)
    {
        resetState(state);
        GameCenter.SetState(state);
    }


    //State Control Function
    private string getStateKey(SystemLoadingStatus state)
    {
        return "Loading_" + state;
    }
    private string getStateKey(SystemLoginStatus state)
    {
        return "Login_" + state;
    }
    private string getStateKey(SystemLobbyStatus state)
    {
        return "Lobby_" + state;
    }
    private string getStateKey(SystemGameStatus state)
    {
        return "Game_" + state;
    }
    private string getStateKey(SystemTransferStatus state)
    {
        return "Transfer_" + state;
    }
    private string getStateKey(SystemBankStatus state)
    {
        return "Bank_" + state;
    }


    /// <summary>
    /// All typed resetState overloads build their key and end here.
    /// </summary>
    public void resetState(string key)
    {
        stateControl.ResetState(key);
    }
    public void resetState(SystemLoadingStatus state)
    {
        resetState(getStateKey(state));
    }
    public void resetState(SystemLoginStatus state)
    {
        resetState(getStateKey(state));
    }
    public void resetState(SystemLobbyStatus state)
    {
        resetState(getStateKey(state));
    }
    public void resetState(SystemGameStatus state)
    {
        resetState(getStateKey(state));
    }
    public void resetState(SystemTransferStatus state)
    {
        resetState(getStateKey(state));
    }
    public void resetState(SystemBankStatus state)
    {
        resetState(getStateKey(state));
    }


    /// <summary>
    /// All typed executeStateExit overloads build their key and end here. Many update callbacks
    /// call it once their wait condition is met.
    /// </summary>
    public void executeStateExit(string key)
    {
        stateControl.ExecuteStateExit(key);
    }
    public void executeStateExit(SystemLoadingStatus state)
    {
        executeStateExit(getStateKey(state));
    }
    public void executeStateExit(SystemLoginStatus state)
    {
        executeStateExit(getStateKey(state));
    }
    public void executeStateExit(SystemLobbyStatus state)
    {
        executeStateExit(getStateKey(state));
    }
    public void executeStateExit(SystemGameStatus state)
    {
        executeStateExit(getStateKey(state));
    }
    public void executeStateExit(SystemTransferStatus state)
    {
        executeStateExit(getStateKey(state));
    }
    public void executeStateExit(SystemBankStatus state)
    {
        executeStateExit(getStateKey(state));
    }


    #endregion

}

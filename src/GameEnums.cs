/*
 * The game's shared enums, with the members the scripts use; the first member is an unset field's value.
 */

public enum eGameMode
{
    None,
    Arcade,
    PlayWinCash,
    Play1On1,
    PlayWithFriends
}

public enum eGameType
{
    SinglePlayer
}

public enum eGameState
{
    eIdle,
    eRunning,
    ePause,
    eGameOver,
    ePlayerWin
}

// Classic first: PatternGeneratior.LoadPattern gives the full rack only to Classic, which nothing assigns;
// Normal, the regular round MultiPlayerGamePlayManager.OnDisable resets to, is the same value.
public enum eGameRunningType
{
    Classic,
    Normal = Classic,
    OverTime,
    Rebuttal
}

public enum eWinner
{
    None,
    Player1,
    Player2
}

public enum ePlayerLoginState
{
    AsGuest,
    LoginFromFB
}

public enum PlayControl
{
    eFlickControl,
    eNormalControl
}

// Activate first: arcade never sets it and InputControl.Update stops the input on Deactivate.
public enum eInputControlState
{
    Activate,
    Deactivate
}

public enum eTurnToMakeThrow
{
    AI,
    Player
}

public enum ePopUpState
{
}

public enum eQuickPlayGameOverType
{
    None,
    Sloshed,
    TimeUp
}

public enum eAccuracyData
{
    GameOver
}

public enum eCameraMovement
{
    None,
    Forward,
    Reverse
}

public enum eStepShotCamMovement
{
    None,
    Forward,
    Reverse
}

public enum geInputState
{
    None,
    Idle,
    Hold,
    Throw,
    Relax
}

public enum ePatternType
{
    etriangular
}

// None first: PowerUpsHandler.Start makes the array and SetPowerUpType fills only None slots.
public enum ePowerupType
{
    None,
    BonusTime,
    Medicine
}

// PlayerSamples first: nothing assigns mAIType, and AIController.SelectThrowType only ever leaves PlayerSamples.
public enum eAIType
{
    PlayerSamples,
    LocalAI
}

public enum eThrowType
{
}

public enum eOpponentFakeState
{
    LostInternetConnection,
    OpponentQuitTheGame
}

public enum eRebuttalStatus
{
    None,
    Failed,
    Successful
}

public enum eRebuttalUsingPlayer
{
    None,
    Player1RebuttalActived,
    Player2RebuttalActived
}

public enum ePlayersRematchStatus
{
    None,
    Player1AcceptedForRematch,
    Player2AcceptedForRematch
}

public enum eGameplayScreenType
{
    OfflineMultiplayer,
    OnlineMultiplayer
}

// ToString() is the sound's name (MultiPlayerGamePlayManager.Start and OnSelectedEvent).
public enum eSoundNames
{
    ButtonClick,
    GamePlay
}

public enum eInternetInfoSource
{
    None,
    Mainmenu,
    Play1On1,
    GameOver
}

public enum eBackButtonPressedStatus
{
    None,
    PopupScreenActived
}

public enum eSettingScreenSource
{
    MainMenu,
    Play1On1,
    GameOver,
    FreeCoins,
    Challenges
}

public enum eSubScreenScreenSource
{
    None,
    MainMenu,
    Challenges,
    GameOver,
    Play1On1,
    Settings,
    Shop,
    PrePlay,
    OneOn1OutOfCoins,
    ChallengeOutOfCoins,
    ShopTablePurchaseOutOfCoins,
    ShopReButtalOutOfCoins,
    ShopShuffleOutOfCoins
}

public enum eLoginType
{
}

public enum eEventType
{
}

public enum eParticleDirection
{
    Y_Axis,
    X_Axis,
    Reverse_X_Axis
}

public enum eGUIOrientation
{
    Portrait,
    LandScape
}

public enum eAnimatedStateType
{
    PTPreEnter,
    PTPostEnter,
    PTPostExit,
    LSPreEnter,
    LSPostEnter,
    LSPostExit
}

public enum eGUI_ITEM_TYPE
{
    Button,
    Image,
    InputField,
    Panel,
    Text,
    Toggle
}

// Saved as an int (TimeBonusHandler.SaveData and GetData); the order is that of the switches in the UpdateUI
// of TimeBonusHandler and DailyBonusHandler.
public enum DailyBonusStatus
{
    Available,
    Claimed,
    NextToUnlLock,
    Locked
}

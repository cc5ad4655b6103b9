/*
 * Holds UI state shared across screens in a scene-wide singleton set in Start. Screens register
 * themselves in the manager reference properties, write which screen opened them into the source
 * enums and strings, and push their names on the ActivedScreenNames stack, so later screens can
 * read where they came from. The four ScreenManager fields are set in the inspector and exposed
 * read-only. The helper methods pass these managers to the inherited LoadNewScreen to open or
 * close popups and to route the game-over screen by GameManager's current mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ir.alsavia.lib.Unity.Scripts;

public class UIHandler : GuiItemsManagerExtended{
	
	/// <summary>
	/// Assigned in Start, so scripts that read it before this component starts see null.
	/// </summary>
	public static UIHandler Instance;
	public BonusTimer _BonusTimer;
	
	public ArcadeBeerParticleCameraHandler _ArcadeBeerParticleCameraRef;
	public ArcadeBeerParticleCameraHandler _Player1BeerParticleCameraRef;
	public ArcadeBeerParticleCameraHandler _Player2BeerParticleCameraRef;
	public Sprite _ActivedFreecoinsSprite;
	public ShopScreenUIManager _ShopScreenRef;
	public eSubScreenScreenSource SubScreenSource;
	
	/// <summary>
	/// ActivedScreenNames returns this same instance, so callers push and pop on it directly;
	/// MainMenuUIManager pushes its name in Start.
	/// </summary>
	private Stack<string> mScreenNames = new Stack<string>();

    /// <summary>
    /// Set in the inspector; only getters are exposed, so these managers cannot be replaced from
    /// code.
    /// </summary>
    [SerializeField]
    ScreenManager _MainScreenManager,_SubMainScreenManager,_PopUpScreenManager,_PopUpScreenManager2;

    QuickPlayUIManager mQuickPlayUIManagerRef;
    MultiPlayerGamePlayManager mMultiPlayerGamePlayRef;
    Play1on1UIManager mPlay1on1UIManagerRef;
    ChallengesUIMAnager mChallenges1UIManagerRef;
    FreeCashGUIManager mFreeCashUIManager;
    PlayerProileUIManager mPlayerProfileUIManager;
    GameOverUIManager mGameOverUIManager;
   
    /// <summary>
    /// The only manager reference that is both serialized and settable, so it can come from the
    /// scene or be assigned at runtime.
    /// </summary>
    [SerializeField]
    private PauseUIManager mMultiPlayerPauseScreenManager;
    
	TutorialGamePlayUIManager mTutorialGameplayRef;
	
	eLoginType mLoginType;
	eGameplayScreenType mGamePlayType;
  eSettingScreenSource mSettingScreenSource;

  /// <summary>
  /// Public and also wrapped by BackButtonPressedStatus, so both paths read and write the same
  /// value.
  /// </summary>
  public eBackButtonPressedStatus mBackButtonPressedStatus;
	eInternetInfoSource mInternetInfoSource;

	string mNoCoinsSourceName,mPopupsSourceScreen;
    
    List<Outline> MainMenu;

	Vector3 mHandPos;
	int mSelectedShopID;
	public int mSelectedAiID;
	/// <summary>
	/// Serialized so the current bet is visible in the inspector while the game runs.
	/// </summary>
	[SerializeField]
	long mCurrentBetAmount;
	int mCurrentXPPoints,mOpponentLevelNo;
	bool  mIsFreeCoinsAvilable,mIsPlayerUsedShuffle,mIsShopSubScreenTransitionCompleted, mTutorialStatus;
	 
	public GameOverUIManager OnlineMultiplierGameOverRef;
	/// <summary>
	/// Set by MainMenuUIManager in Start and cleared in its OnDisable, so it is null once the menu
	/// is disabled.
	/// </summary>
	public MainMenuUIManager MainMenuRef;

    /// <summary>
    /// Reset to false here in Start and by the menu's TutorialBut, and set true by the 1-on-1
    /// branch of MainMenuUIManager.TutorialStatus.
    /// </summary>
    public bool isUserEnterrePlay1On1;
#region Getters Setters

    public Stack<string> ActivedScreenNames
    {
        get { return mScreenNames; }
    }
#region Bool Properities

    public string PopupsSourceScreen
    {
        get
        {
            return mPopupsSourceScreen;
        }

        set
        {
            mPopupsSourceScreen = value;
        }
    }

    public ScreenManager MainScreenManager
    {
        get
        {
            return _MainScreenManager;
        }      
    }

    public ScreenManager SubMainScreenManager
    {
        get
        {
            return _SubMainScreenManager;
        }
    }

    public ScreenManager PopUpScreenManager
    {
        get
        {
            return _PopUpScreenManager;
        }
    }

    public ScreenManager PopUpScreenManager2
    {
        get
        {
            return _PopUpScreenManager2;
        }
    }

    /// <summary>
    /// The main menu's AddCoinsBut sets this to 4 before opening the shop.
    /// </summary>
    public int SelectedShopTabID
    {
        get
        {
            return mSelectedShopID;
        }

        set
        {
            mSelectedShopID = value;
        }
    }
                                                                                                                    
	public eSettingScreenSource SettingScreenSource{
			get{
				return mSettingScreenSource;
			}
			
			set{
				mSettingScreenSource = value;
			}
                 
    }
    public eLoginType LoginType
    {
        get
        {
            return mLoginType;
        }

        set
        {
            mLoginType = value;
        }
    }
   
    public eGameplayScreenType GamePlayType
    {
        get
        {
            return mGamePlayType;
        }

        set
        {
            mGamePlayType = value;
        }
    }
    public string NoCoinsSourceScreen
    {
        get
        {
            return mNoCoinsSourceName;
        }

        set
        {
            mNoCoinsSourceName = value;
        }
    }
#endregion

#region Screen Managers
    public QuickPlayUIManager _QuickPlayUIManagerRef
    {
        get
        {
            return mQuickPlayUIManagerRef;
        }

        set
        {
            mQuickPlayUIManagerRef = value;
        }
    }

    public MultiPlayerGamePlayManager _MultiPlayerGamePlayRef
    {
        get
        {
            return mMultiPlayerGamePlayRef;
        }

        set
        {
            mMultiPlayerGamePlayRef = value;
        }
    }

    public TutorialGamePlayUIManager _TutorialGamePlayUIManager
    {
        get
        {
            return mTutorialGameplayRef;
        }
        set
        {
           mTutorialGameplayRef = value;
        }
    }

    public Play1on1UIManager Play1on1UIManagerRef
    {
        get
        {
            return mPlay1on1UIManagerRef;
        }

        set
        {
            mPlay1on1UIManagerRef = value;
        }
    }

    public ChallengesUIMAnager Challenges1UIManagerRef
    {
        get
        {
            return mChallenges1UIManagerRef;
        }

        set
        {
            mChallenges1UIManagerRef = value;
        }
    }

    public PauseUIManager MultiplayerPauseScreenManager
    {
        get
        {
            return mMultiPlayerPauseScreenManager;
        }

        set
        {
            mMultiPlayerPauseScreenManager = value;
        }
    }
#endregion
#region Long Properities

    public long CurrentBetAmount
    {
        get
        {
            return mCurrentBetAmount;
        }

        set
        {
            mCurrentBetAmount = value;
        }
    }
#endregion
#region Int Properities

    public int CurrentXPPoints
    {
        get
        {
            return mCurrentXPPoints;
        }

        set
        {
            mCurrentXPPoints = value;
        }
    }

    public int OpponentLevelNo
    {
        get
        {
            return mOpponentLevelNo;
        }

        set
        {
            mOpponentLevelNo = value;
        }
    }
#endregion
#region Bool Properities

    public bool IsFreeCoinsAvilable
    {
        get
        {
            return mIsFreeCoinsAvilable;
        }

        set
        {
            mIsFreeCoinsAvilable = value;
        }
    }

    public bool IsPlayerUsedShuffle
    {
        get
        {
            return mIsPlayerUsedShuffle;
        }

        set
        {
            mIsPlayerUsedShuffle = value;
        }
    }
#endregion
#region Pop Up Managers
    public FreeCashGUIManager FreeCashUIManagerRef
    {
        get
        {
            return mFreeCashUIManager;
        }

        set
        {
            mFreeCashUIManager = value;
        }
    }

    public PlayerProileUIManager PlayerProfileUIManager
    {
        get
        {
            return mPlayerProfileUIManager;
        }

        set
        {
            mPlayerProfileUIManager = value;
        }
    }

    public GameOverUIManager GameOverUIManagerRef
        {
            get
            {
                return mGameOverUIManager;
            }

            set
            {
                mGameOverUIManager = value;
            }
        }
 #endregion
    
 #region Enum Properities     
   
    
    
    public eBackButtonPressedStatus BackButtonPressedStatus {
        get {
            return mBackButtonPressedStatus;
               

        }

        set {
            mBackButtonPressedStatus = value;
        }
    }
    #endregion

    public eInternetInfoSource InternetInfoSource { get { return mInternetInfoSource; } set { mInternetInfoSource = value; } }
    #region Bool Properities

    public bool IsShopSubScreenTransitionCompleted
    {
        get
        {
            return mIsShopSubScreenTransitionCompleted;
        }

        set
        {
            mIsShopSubScreenTransitionCompleted = value;
        }
    }
#endregion
    public Vector3 GetHandPos{ get{ return mHandPos; } }
#endregion


    void Start() {
        Instance = this;
        isUserEnterrePlay1On1 = false;
    }

    /// <summary>
    /// Passes the current mode's gameplay screen as the source name and pScreenName as the target
    /// on the main screen manager. Arcade uses QuickPlayGameplay, PlayWinCash and Play1On1 both use
    /// AIModeGamePlayScreen, and PlayWithFriends uses OnlineModeGamePlayScreen. Any other mode
    /// loads nothing.
    /// </summary>
    public void LoadGameOverScreen(string pScreenName)
	{
		switch (GameManager._instance._GameMode)
		{
			case eGameMode.Arcade:
            {
				LoadNewScreen( "QuickPlayGameplay", pScreenName, MainScreenManager);
                break;
            }
			case eGameMode.PlayWinCash:
			{
				LoadNewScreen( "AIModeGamePlayScreen", pScreenName, MainScreenManager);
				break;
			}
			case eGameMode.Play1On1:
			{
				LoadNewScreen( "AIModeGamePlayScreen", pScreenName, MainScreenManager);
				break;
			}
			case eGameMode.PlayWithFriends:
			{
				LoadNewScreen( "OnlineModeGamePlayScreen", pScreenName, MainScreenManager);
				break;
			}
		}
	}
    /// <summary>
    /// Passes null as the source and the name as the target on the first popup manager;
    /// DestroyCurrentScreen uses the reverse argument order.
    /// </summary>
    public void LoadPopupScreen(string pScreenName)
    {
        LoadNewScreen(null ,pScreenName, PopUpScreenManager);
    }

	public void DestroyCurrentScreen(string pScreenName)
	{
		LoadNewScreen(pScreenName, null ,PopUpScreenManager);
	}
	
	public void LoadLevelUpScreen()
	{
		LoadNewScreen(null ,"LevelUp", PopUpScreenManager);
	}
	
	public void LoadTextPopups()
	{
		// Every text popup uses the same fixed screen name; no text is passed here.
		LoadNewScreen(null, "Popup" ,Instance.PopUpScreenManager);
	}
	
	public void LoadOpponentLeftInfoScreen()
	{
        Debug.Log("Load Opponet Left info screen");
	}

	/// <summary>
	/// True puts OpponentLeftInfo in the source slot, as DestroyCurrentScreen does, and false puts
	/// it in the target slot, as LoadPopupScreen does; both use the second popup manager.
	/// </summary>
	public void LoadOpponentNetConnectionStatus(bool pIsConnectionAvilable)
	{
		if(pIsConnectionAvilable)
		{
        LoadNewScreen("OpponentLeftInfo", null, _PopUpScreenManager2);
		}
		else
		{
             LoadNewScreen(null ,"OpponentLeftInfo", _PopUpScreenManager2);
		}
	}
	
	public void LoadPlayerDisconnectdScreen()
	{
		// Uses the second popup manager, the same one as the opponent info popup.
		LoadNewScreen(null, "DisconnectFromGame"  , _PopUpScreenManager2);
	}
}

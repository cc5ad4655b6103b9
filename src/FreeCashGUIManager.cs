using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Globalization;

/// <summary>
/// Class to manage all Free Cash/Loyality Gui
/// </summary>
public class FreeCashGUIManager : GuiItemsManagerExtended 
{
	/// <summary>
	/// Reference to our Player Image
	/// </summary>
    [SerializeField]private Image _PlayerImage;

	/// <summary>
	/// Reference to our Player Name Text
	/// </summary>
    [SerializeField]private Text _PlayerNameText;

	/// <summary>
	/// Reference to our Player Coin Text
	/// </summary>
    [SerializeField]private Text _CoinsText;

	/// <summary>
	/// Reference to our Rank Progress Bar
	/// </summary>
    [SerializeField]private Image _RankFillImg;

	/// <summary>
	/// Reference to our Level No Text
	/// </summary>
    [SerializeField]private Text _LevelNoText;

	/// <summary>
	/// Reference to our Messages Text
	/// </summary>
    [SerializeField]private Text _MessagesText;

	/// <summary>
	/// Reference to our Messages Background Image
	/// </summary>
	[SerializeField]private Image _MessagesBG;

	/// <summary>
	/// Reference to our Free Coin Collect Button 
	/// </summary>
	[SerializeField]private GameObject _CollectButton;

	/// <summary>
	/// Reference to our Timer Object holding rest sub Ui for timer
	/// </summary>
	[SerializeField]private GameObject _TimerObject;

	/// <summary>
	/// Reference to our Timer Text
	/// </summary>
	[SerializeField]private Text _TimerText;

	/// <summary>
	/// Reference to our Free Coin Button
	/// </summary>
	[SerializeField]private Button _FreeCoins;

	/// <summary>
	/// Reference to our Free Cash Normal Coin sprite
	/// </summary>
	[SerializeField]private Sprite _NormalCoins;

	/// <summary>
	/// Reference to our Free Cash Gold Coin Sprite
	/// </summary>
	[SerializeField]private Sprite _GoldCoins;

	/// <summary>
	/// Reference to our Coun Disable Color
	/// </summary>
	[SerializeField]private Color _DisableColor;

	/// <summary>
	/// Reference to our Coin Animation Refrence For Free Coins
	/// </summary>
	[SerializeField]private GameObject CoinForAnimation;

	/// <summary>
	/// Reference to our Coin Animation To Show/add On Add Succes Of Video
	/// </summary>
	[SerializeField]private GameObject CoinForAnimationVideoAdd;

	/// <summary>
	/// Reference To our  Free Cash Disable layer
	/// </summary>
	[SerializeField]GameObject FreeCoinsDisableLayer;

	/// <summary>
	/// Reference to our hourly bonus button
	/// </summary>
	[SerializeField]private Button mHourlyBonusBtn;

	/// <summary>
	/// Reference to our Video Ads Button
	/// </summary>
	[SerializeField]private Button mVideoAdsBtn;

	/// <summary>
	/// Reference to our Earn More Coin Button
	/// </summary>
	[SerializeField]private Button mEarnMoreCoinBtn;

	/// <summary>
	/// Reference to our Earn More Sufflules Button
	/// </summary>
	[SerializeField]private Button mEarnMoreSuffleBtn;

	/// <summary>
	/// Reference to our Earn More Rebettals Button
	/// </summary>
	[SerializeField]private Button mEarnMoreRebuttalBtn;
	/// <summary>
	/// Stores total Remaining Hour
	/// </summary>
    private int mRemainingHours;

	/// <summary>
	/// Stores total Remaining Minutes
	/// </summary>
    private int mRemainingMinutes;

	/// <summary>
	/// Stores total Remaining Seconds
	/// </summary>
    private int mRemainingSeconds;

	/// <summary>
	/// Stores Current Gui Name
	/// </summary>
    string CurrentGUIName;

    public GameObject[] _CoinsType;
    public GameObject _GoGetchip;
    public GameObject _SettingBtn;

	/// <summary>
	/// Stores If Our Hourly Gift is Availbale
	/// </summary>
	private bool mHourlyGiftAvailable=false;

	/// <summary>
	/// Monobehaviout function called at very start to initilize data
	/// </summary>
    private void Start()
    {
		BeginEntry (null);

		mVideoAdsBtn.gameObject.SetActive (true);
		CurrentGUIName = transform.name;
		UIHandler.Instance.FreeCashUIManagerRef= this;
		InitilizeData ();

        if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
        {

            DisableMessages();
        }
        _MessagesText.text = GameManager._instance._PlayerProfilerHandlerRef.MessagesCount + string.Empty;

        if (TimeRemaining().Equals(0))
        {
            _TimerText.text = string.Empty;
            if (!mHourlyGiftAvailable)
            {
                OnTimerCompleteActions();
            }

        }
        else
        {
            FreeCoinsDisableLayer.SetActive(true);
            _CollectButton.SetActive(false);
            _FreeCoins.interactable = false;
            _CollectButton.SetActive(false);
            _TimerObject.SetActive(true);

        }
        Custom();
    }
    private void Custom()
    {

        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                break;
            case eEXTERNAL_Build_Type.Premium:
                break;
            case eEXTERNAL_Build_Type.Custom:
                for (int i = 0; i < _CoinsType.Length; i++)
                {
                    _CoinsType[i].SetActive(false);
                }
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false;
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                for (int i = 0; i < _CoinsType.Length; i++)
                {
                    _CoinsType[i].SetActive(false);
                }
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false;
                break;
        }
    }
	/// <summary>
	/// Function to update player infor like Player Name ,Coin Image etc..
	/// </summary>
    private void InitilizeData()
    {
        PlayerProfilerHandler player = GameManager._instance._PlayerProfilerHandlerRef;

        _PlayerImage.sprite = player.PlayerImage;
        _PlayerNameText.text = player.PlayerName;
        _CoinsText.text = player.PlayerTotalCoinsInText;
        _RankFillImg.fillAmount = player.GetCurrentProgression;
        _LevelNoText.text = player.PlayerLevelNo + string.Empty;

    }

	/// <summary>
	/// MONO BEHAVIOUR function Used to Update Timer
	/// </summary>
    private void Update()
    {
        int remainingSeconds = TimeRemaining();

        if (remainingSeconds.Equals(0))
        {
            _TimerText.text = string.Empty;
            if (!mHourlyGiftAvailable)
            {
                OnTimerCompleteActions();
            }

        }
        else
        {
            TimeSpan timeSpan = TimeSpan.FromSeconds(remainingSeconds);
            string timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", 
                timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);

            _TimerText.text = timeText;
        }


		CheckBackButtonStatus ();
    }

	/// <summary>
	/// Returns TIme Remaining for next reward
	/// </summary>
    private int TimeRemaining()
    {
        int remainingSeconds = 0;

        string lastSpinTime = PlayerPrefs.GetString("HourlyBonusLastActivateDate");
        if (lastSpinTime.Equals(string.Empty) || lastSpinTime.Equals(null))
        {

        }
        else
        {
            DateTime lastspin = Convert.ToDateTime(lastSpinTime, CultureInfo.InvariantCulture);
            DateTime currentTime = System.DateTime.Now;
            TimeSpan timespanbet = currentTime.Subtract(lastspin);
            remainingSeconds = 3600 - (int)timespanbet.TotalSeconds;
            if (remainingSeconds <= 0)
            {
                remainingSeconds = 0;
            }
        }

        return remainingSeconds;
    }

	/// <summary>
	/// Function to Disable Messages for BG and Text when there are no messages
	/// </summary>
	private void DisableMessages()
	{
		_MessagesBG.color = _DisableColor;
		_MessagesText.color = _DisableColor;
	}

	/// <summary>
	/// Called when Any UIElement On the Scene Is Clicked
	/// </summary>
	/// <param name="pItem">Object Of Class Which Is Clicked</param>
	public override void OnSelectedEvent(GUIItem pItem) 
	{
		//Return will be AnimationStarts
		if (mbAnimating) 
		{
			return;
		}
		SoundManager.Instance.PlaySFX ("ButtonClick");

        switch (pItem.name) //Switch Case on Selected UI
		{
            case "FreeCoins":
                GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(250);
                GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += 250;
				OnGiftCollected ();
				SoundManager.Instance.PlaySFX ("Coins Added");
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.GoogleAnalyticsEvent, "Free Gifts_HourlyBonous_Claimed");
                ExternalInterfaceHandler.Instance.SendNotification(1, 3600, "Hourly Gift Availaible!!!", "Claim Free 250 Coins Now", new Color32(255, 68, 68, 255));
                break;
            case "BackBut":
                BackButtonActions();
                break;
            case "ProfileButton":

				LoadNewScreen (CurrentGUIName, "PlayerProfile", _ScreenManager);

                break;
            case "MessageBut":
                if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
                    return;
				LoadNewScreen (CurrentGUIName, "MessagesScreen", _ScreenManager);

                break;
            case "AddCoinsBut":

				switch (UIHandler.Instance.SubScreenSource) 
				{
				case eSubScreenScreenSource.ShopTablePurchaseOutOfCoins:

					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					UIHandler.Instance.SelectedShopTabID = 4;
					UIHandler.Instance._ShopScreenRef.InitilizeData();
					LoadNewScreen (transform.name, "ShopCoinScreen",UIHandler.Instance.PopUpScreenManager, _ScreenManager);
					GameManager._instance._IsPopUpActivated=false;

					break;
						
				case eSubScreenScreenSource.ShopReButtalOutOfCoins:

					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					UIHandler.Instance.SelectedShopTabID = 4;
					UIHandler.Instance._ShopScreenRef.InitilizeData();
					LoadNewScreen (transform.name, "ShopCoinScreen",UIHandler.Instance.PopUpScreenManager, _ScreenManager);
					GameManager._instance._IsPopUpActivated=false;

					break;

				case eSubScreenScreenSource.ShopShuffleOutOfCoins:

					UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
					UIHandler.Instance.SelectedShopTabID = 4;
					UIHandler.Instance._ShopScreenRef.InitilizeData();
					LoadNewScreen (transform.name, "ShopCoinScreen",UIHandler.Instance.PopUpScreenManager, _ScreenManager);
					GameManager._instance._IsPopUpActivated=false;

					break;

				default:

					UIHandler.Instance.SelectedShopTabID = 4;
					LoadNewScreen (CurrentGUIName, "ShopScreen", _ScreenManager);
					GameManager._instance._IsPopUpActivated=false;
					break;
				}

                break;
            case "WatchVideo":
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Video_Ads,"1",VideoCallback);
                break;
			case "MoreCoins":
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShowOfferWall,"1",OfferWallCallBack);
                break;
			case "MoreShuffles":
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShowOfferWall,"2",OfferWallCallBack);
                break;
			case "MoreRebuttals":
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShowOfferWall,"3",OfferWallCallBack);
                break;
            default: break;

		}
	}
	
	private void VideoCallback(eEXTERNAL_REQ_TYPE reqType,string requestedId,string receivedStatus)
	{
		if (reqType != eEXTERNAL_REQ_TYPE.Show_Video_Ads) 
		{
			return;
		}
		if (receivedStatus == "true") 
		{
			switch (requestedId) 
			{
			case "1":
				GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(500);
				GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += 500;
				SoundManager.Instance.PlaySFX ("Coins Added");
				OnVideoAddSuccess ();
				break;
			}
		}
	}
	private void OfferWallCallBack(eEXTERNAL_REQ_TYPE reqType,string requestedId,string receivedStatus)
	{
		string[] currency = receivedStatus.Split(new char[]{'_'});
		
		if (reqType != eEXTERNAL_REQ_TYPE.ShowOfferWall) 
		{
			return;
		}
		if (currency[0] == "true") 
		{
			switch (requestedId) 
			{
			case "1":
				GameManager._instance._PlayerProfilerHandlerRef.UpdateTotalEarnings(int.Parse(currency[1]));
				GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins += int.Parse(currency[1]);
				_CoinsText.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;
				break;
			case "2":
				GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount += int.Parse(currency[1]);
				PlayerPrefs.SetInt("JShufflCount", GameManager._instance._PlayerProfilerHandlerRef.PlayerShuffleCount);
				break;
			case "3":
				GameManager._instance._PlayerProfilerHandlerRef.PlayerRebuttalCount += int.Parse(currency[1]);
				break;
			}
			SoundManager.Instance.PlaySFX ("Purchase Succesful");
		}
	}
	
	/// <summary>
	/// Called When Gift Collected, Then Process for Coins Etc
	/// </summary>
	private void OnGiftCollected()
	{
		FreeCoinsDisableLayer.SetActive (true);
		_CollectButton.SetActive (false);
		_TimerObject.SetActive (true);
		_FreeCoins.interactable = false;
		mHourlyGiftAvailable=false;
		PlayCoinAnimations(CoinForAnimation);

        PlayerPrefs.SetString("HourlyBonusLastActivateDate", Convert.ToString(DateTime.Now, CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }
	
	/// <summary>
	/// Called On Video Reward
	/// </summary>
	private void OnVideoAddSuccess()
	{
		PlayCoinAnimations (CoinForAnimationVideoAdd);
	}
	
	/// <summary>
	/// Plays the coin animations.
	/// </summary>
	/// <param name="pRefObject">P reference object refrence go game object</param>
	private void PlayCoinAnimations(GameObject pRefObject)
	{
		
		for (int i = 0; i < 10; i++)
		{			
			StartCoroutine (InstantiateCoins (pRefObject, i * 0.08f));		
		}
		Invoke ("UpdateCoinsText", 1.25f);
	}
	
	//To Instantiate Coins
	/// <summary>
	/// Instantiates Animation Object
	/// </summary>
	/// <returns>The instantiate.</returns>
	/// <param name="pRefObject">P reference object.</param>
	/// <param name="time">Time.</param>
	IEnumerator InstantiateCoins (GameObject pRefObject, float time)
	{
		yield return new WaitForSeconds (time);
		GameObject go = Instantiate (pRefObject);
		go.transform.parent = pRefObject.transform.parent.parent.parent.parent.parent;
		go.transform.position = pRefObject.transform.position;
		go.transform.localScale = pRefObject.transform.localScale;
		go.SetActive (true);
    }
	
	/// <summary>
	/// Called When BackButton Is Presssed
	/// </summary>
	public override void OnBackButtonPressed() 
	{ 
		BackButtonActions ();
	}
	
	private void BackButtonActions()
	{
		switch (UIHandler.Instance.SubScreenSource) 
		{
		case eSubScreenScreenSource.MainMenu:
			
			LoadNewScreen (CurrentGUIName, "MainMenu2", UIHandler.Instance.MainScreenManager, _ScreenManager);
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
			
			break;
			
		case eSubScreenScreenSource.Challenges:
			
			LoadNewScreen (CurrentGUIName, "Challenges", UIHandler.Instance.MainScreenManager, _ScreenManager);
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
			
			break;
			
		case eSubScreenScreenSource.GameOver:
			
			LoadNewScreen (CurrentGUIName, "GameOverScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
			
			break;
			
		case eSubScreenScreenSource.Play1On1:
			
			LoadNewScreen (CurrentGUIName, "Play1On1Screen", UIHandler.Instance.MainScreenManager, _ScreenManager);
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
			
			break;
			
		case eSubScreenScreenSource.Settings:
			
			LoadNewScreen (CurrentGUIName, "SettingsScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
			
			break;
			
		case eSubScreenScreenSource.Shop:
			
			LoadNewScreen (CurrentGUIName, "ShopScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
			
			break;
			
		case eSubScreenScreenSource.PrePlay:
			
			LoadNewScreen (CurrentGUIName, "PrePlayPopup", UIHandler.Instance.MainScreenManager, _ScreenManager);
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
			
			break;
			
			
		case eSubScreenScreenSource.OneOn1OutOfCoins:
			
			LoadNewScreen (transform.name, "Play1On1Screen",UIHandler.Instance.MainScreenManager, _ScreenManager);
			GameManager._instance._IsPopUpActivated=false;
			
			break;
			
		case eSubScreenScreenSource.ChallengeOutOfCoins:
			
			LoadNewScreen (transform.name, "Challenges", UIHandler.Instance.MainScreenManager, _ScreenManager);
			GameManager._instance._IsPopUpActivated=false;
			
			break;
			
		case eSubScreenScreenSource.ShopTablePurchaseOutOfCoins:

			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
			LoadNewScreen (transform.name, "ShopTablesScreen",UIHandler.Instance.PopUpScreenManager, _ScreenManager);
			GameManager._instance._IsPopUpActivated=false;
			
			break;
			
		case eSubScreenScreenSource.ShopReButtalOutOfCoins:
			
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
			LoadNewScreen (transform.name, "ShopRebuttalScreen",UIHandler.Instance.PopUpScreenManager, _ScreenManager);
			GameManager._instance._IsPopUpActivated=false;
			
			break;
			
			
		case eSubScreenScreenSource.ShopShuffleOutOfCoins:
			
			UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.MainMenu;
			LoadNewScreen (transform.name, "ShopShuffleScreen",UIHandler.Instance.PopUpScreenManager, _ScreenManager);
			GameManager._instance._IsPopUpActivated=false;
			
			break;
			
		default: break;
		}
	}
	
	private void OnTimerCompleteActions()
	{
		_TimerObject.SetActive (false);
		FreeCoinsDisableLayer.SetActive (false);
		_CollectButton.SetActive (true);
		_FreeCoins.interactable = true;
		mHourlyGiftAvailable=true;
	}
	
	private void UpdateCoinsText()
	{
		_CoinsText.text = GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoinsInText;
	}

	/// <summary>
	/// Mono behaviour function, called when object disabled in screen management
	/// </summary>
	private void OnDisable()
	{
		UIHandler.Instance.FreeCashUIManagerRef = null;
	}        
}

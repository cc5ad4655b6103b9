/*
 * Drives the settings screen. Start fills in the player's profile, sound sliders, sign-in,
 * control-mode and mic controls, hides features the build type does not offer, and polls the mic
 * state every half second. Button clicks arrive through OnSelectedEvent by GameObject name. Each
 * one opens another screen, sends a request to ExternalInterfaceHandler whose callback updates the
 * matching controls, or flips a stored setting. Back returns to whichever screen
 * UIHandler.SettingScreenSource names.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsGUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private Image _PlayerImage;
    [SerializeField]
    private Text _PlayerNameText;
    [SerializeField]
    private Text _CoinsText;
    [SerializeField]
    private Image _RankFillImg;
    [SerializeField]
    private Text _LevelNoText;
    [SerializeField]
    private Text _LoginText;
    [SerializeField]
    private Text LanguageText;
    [SerializeField]
    private Sprite _OnImage;
    [SerializeField]
    private Sprite _OffImage;
    [SerializeField]
    private Slider _SfxSlider;
    [SerializeField]
    private Slider _MusicSlider;
    [SerializeField]
    private string[] _Languages;
    [SerializeField]
    private Color _DisableColor;

    public GameObject _SignIn;
    public GameObject _SignOut;
    public GameObject _MicStates;
    public GameObject _GooglePlayStates;
    public GameObject _CreditStates;
    public GameObject _GoGetchip;
    public GameObject _SettingBtn;

    [SerializeField]
    private GameObject _HardButton;
    [SerializeField]
    private GameObject _EasyButton;
    [SerializeField]
    private GameObject _GoogleSignInObj;
    [SerializeField]
    private GameObject _MicroPhoneObj;

    [SerializeField]
    private Button _MicOnButton;
    [SerializeField]
    private Button _MicOffButton;

    /// <summary>
    /// 0 or 1, toggled by OnGooglePlayLogin; it starts at 0 for each instance, so the first toggle
    /// gives 1.
    /// </summary>
    private int mAccountId;
    void Start()
    {
        BeginEntry(null);
        // Sliders start at the volumes SoundManager holds; the slider change handlers write later
        // moves back.
        _SfxSlider.value = SoundManager.Instance.GetSfxVolume();
        _MusicSlider.value = SoundManager.Instance.GetBGVolume();
       
        _GoogleSignInObj.SetActive(true);
        // Reads the mic state immediately and then every 0.5 s; MicCallBack also refreshes it
        // right after a request.
        InvokeRepeating("SetMicStatus",0f, 0.5f);

        // When already logged in this way, the toggle turns mAccountId from 0 to 1, which keeps
        // the state LoginFromFB and labels the button LOGOUT.
        if (GameManager._instance._PlayerLoginState == ePlayerLoginState.LoginFromFB)
        {
            OnGooglePlayLogin();
        }
        
        InitilizeData();

        // Sign-in and sign-out controls start from the platform's current signed-in state;
        // GooglePlus keeps them in step after requests.
        if (ExternalInterfaceHandler.Instance.IsUserSignedIn)
        {

            _SignOut.SetActive(true);
            _SignIn.SetActive(false);
        }
        else
        {

            _SignIn.SetActive(true);
            _SignOut.SetActive(false);
        }

        // The visible button is the one whose click switches mode: ControlMode true shows Easy,
        // and clicking Easy sets it false and shows Hard.
        if (GameManager._instance._PlayerProfilerHandlerRef.ControlMode)
        {

            _EasyButton.SetActive(true);
            _HardButton.SetActive(false);
        }
        else
        {

            _HardButton.SetActive(true);
            _EasyButton.SetActive(false);
        }
        Custom();
    }
    /// <summary>
    /// Free builds hide only the Google Play row and Premium hides nothing. Both Custom builds hide
    /// mic, Google Play, credits and the chip link, and stop the settings button image from taking
    /// raycasts.
    /// </summary>
    private void Custom()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            case eEXTERNAL_Build_Type.Free:
                _GooglePlayStates.SetActive(false);
                break;
            case eEXTERNAL_Build_Type.Premium:
                
                break;
            case eEXTERNAL_Build_Type.Custom:
                _MicStates.SetActive(false);
                _GooglePlayStates.SetActive(false);
                _CreditStates.SetActive(false);
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget=false;
                break;
            case eEXTERNAL_Build_Type.CustomWithQuit:
                _MicStates.SetActive(false);
                _GooglePlayStates.SetActive(false);
                _CreditStates.SetActive(false);
                _GoGetchip.SetActive(false);
                _SettingBtn.GetComponent<Image>().raycastTarget = false;
                break;
        }
    }
    private void InitilizeData()
    {
        PlayerProfilerHandler PPRef = GameManager._instance._PlayerProfilerHandlerRef;
        _PlayerImage.sprite = PPRef.PlayerImage;
        _PlayerNameText.text = PPRef.PlayerName;
        _CoinsText.text = PPRef.PlayerTotalCoinsInText;
        _RankFillImg.fillAmount = PPRef.GetCurrentProgression;
        _LevelNoText.text = PPRef.PlayerLevelNo + string.Empty;
    }
    /// <summary>
    /// The mic-on button is shown when the mic is off and vice versa, so the visible button always
    /// requests the opposite state.
    /// </summary>
    private void SetMicStatus()
    {
        Debug.Log("MicStatus--" + ExternalInterfaceHandler.Instance.IsMicOn);
        if (ExternalInterfaceHandler.Instance.IsMicOn)
        {
            _MicOnButton.gameObject.SetActive(false);
            _MicOffButton.gameObject.SetActive(true);
        }
        else
        {
            _MicOnButton.gameObject.SetActive(true);
            _MicOffButton.gameObject.SetActive(false);
        }
    }
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;
        SoundManager.Instance.PlaySFX("ButtonClick", 1f);
        switch (pItem.name)
        {
            case "BackBut":
                BackButtonActions();
                break;
            case "ProfileButton":
                // Each sub-screen route records Settings as SubScreenSource before loading it on
                // the sub-main screen manager.
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Settings;
                LoadNewScreen(transform.name, "PlayerProfile", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "MessageBut":
                // With no messages, the click sound still plays but no screen opens.
                if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
                    return;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Settings;
                LoadNewScreen(transform.name, "MessagesScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "FreeCoinsBut":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Settings;
                LoadNewScreen(transform.name, "FreeCashScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "AddCoinsBut":
                // Selects shop tab 4 before opening the shop; ShopBut leaves SelectedShopTabID at
                // whatever it was.
                UIHandler.Instance.SelectedShopTabID = 4;
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Settings;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "ShopBut":
                UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.Settings;
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.SubMainScreenManager, _ScreenManager);
                break;
            case "GameInfoBut":
                LoadNewScreen(null, "Credits", UIHandler.Instance.PopUpScreenManager2);
                break;
            case "FBLoginButton":
                OnGooglePlayLogin();
                break;
            case "GooglePlayLogin":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.SignIn, string.Empty, GooglePlus);
                break;
            case "GooglePlayLogOut":
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.SignOut, string.Empty, GooglePlus);
                break;
            case "CAEasyBtn":
                _HardButton.SetActive(true);
                _EasyButton.SetActive(false);
                GameManager._instance._PlayerProfilerHandlerRef.ControlMode = false;
                break;
            case "CAHardBtn":
                _EasyButton.SetActive(true);
                _HardButton.SetActive(false);
                GameManager._instance._PlayerProfilerHandlerRef.ControlMode = true;
                break;
            case "MicroPhoneOff":
                // MicroPhoneOff sends "0" and MicroPhoneOn sends "1"; MicCallBack ignores the
                // reply's fields and re-reads IsMicOn.
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.MicStatus,"0",MicCallBack);
                
                break;
            case "MicroPhoneOn":
                
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.MicStatus, "1", MicCallBack);
                break;
            case "PrivacyPolicyInfoBut":
                // Opens the privacy policy page outside the game.
                Application.OpenURL("http://studio.example/privacy-policy/");
                break;
            default:
                break;
        }
    }
    private void MicCallBack(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
        SetMicStatus();
    }
    /// <summary>
    /// A "true" status swaps the sign-in and sign-out controls for the request type. Any other
    /// status leaves them, and requests other than sign-in or sign-out only print a message.
    /// </summary>
    public void GooglePlus(eEXTERNAL_REQ_TYPE reqType, string requestedId,string receivedStatus)
    {
        switch (reqType)
        {
            case eEXTERNAL_REQ_TYPE.SignIn:
                if (receivedStatus == "true")
                {
                    Debug.Log("sign in requestedId" + requestedId);
                    _SignIn.SetActive(false);
                    _SignOut.SetActive(true);
                }
                break;
            case eEXTERNAL_REQ_TYPE.SignOut:
                if (receivedStatus == "true")
                {
                    Debug.Log("sign out requestedId" + requestedId);
                    _SignOut.SetActive(false);
                    _SignIn.SetActive(true);
                }
                break;
            default:
                print("Invalid String");
                break;
        }
    }


    public void OnChangeOfSfxSlider()
    {
        SoundManager.Instance.SetSfxVolume(_SfxSlider.value);
    }
    public void OnChnageOfMusicSlider()
    {
        SoundManager.Instance.SetBGVolume(_MusicSlider.value);
    }
    /// <summary>
    /// An id of 0 picks the off sprite; any other value picks the on sprite.
    /// </summary>
    private void ChangeButtonTexture(Image pImage, int pId)
    {
        if (pId.Equals(0))
        {
            pImage.sprite = _OffImage;
        }
        else
            pImage.sprite = _OnImage;
    }
    private void OnGooglePlayLogin()
    {
        // 1 - mAccountId flips 0 to 1 and 1 to 0; 0 means guest with a LOGIN label, 1 means logged
        // in with LOGOUT.
        mAccountId = 1 - mAccountId;
        if (mAccountId.Equals(0))
        {
            _LoginText.text = "LOGIN";
            GameManager._instance._PlayerLoginState = ePlayerLoginState.AsGuest;
        }
        else
        {
            _LoginText.text = "LOGOUT";
            GameManager._instance._PlayerLoginState = ePlayerLoginState.LoginFromFB;
        }
    }
    public override void OnBackButtonPressed()
    {
        BackButtonActions();
    }
    private void BackButtonActions()
    {
        Debug.Log("Back btton is working");
        // Returns to the screen that opened Settings; a source not listed here leaves the screen
        // open.
        switch (UIHandler.Instance.SettingScreenSource)
        {
            case eSettingScreenSource.MainMenu:
                LoadNewScreen(transform.name, "MainMenu", _ScreenManager);
                break;
            case eSettingScreenSource.Play1On1:
                LoadNewScreen(transform.name, "Play1On1Screen", _ScreenManager);
                break;
            case eSettingScreenSource.GameOver:
                LoadNewScreen(transform.name, "GameOverScreen", _ScreenManager);
                break;
            case eSettingScreenSource.FreeCoins:
                LoadNewScreen(transform.name, "FreeCashScreen", _ScreenManager);
                break;
            case eSettingScreenSource.Challenges:
                LoadNewScreen(transform.name, "Challenges", _ScreenManager);
                break;
            default:
                break;
        }
    }
    void OnApplicationPause(bool pIsPause)
    {
        
    }

}

/*
 * Shows the player's profile summary and message count, and routes this screen's buttons to other
 * screens. The message badge and count are tinted with _DisableColor when there are no messages.
 * Back navigation, from the button or the back key, goes to the screen named by
 * UIHandler.SubScreenSource on the main screen manager, then resets that source to None.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagesUIManager : GuiItemsManagerExtended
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
    private Text _MessagesText;
    [SerializeField]
    private Image _MessagesBG;
    [SerializeField]
    private Color _DisableColor;

    private void Start()
    {
        BeginEntry(null);
        InitilizeData();

        // A zero or negative count only changes the colours. The count text is still written just
        // after.
        if (GameManager._instance._PlayerProfilerHandlerRef.MessagesCount <= 0)
        {
            DisableMessages();
        }

        _MessagesText.text = GameManager._instance._PlayerProfilerHandlerRef.MessagesCount + string.Empty;
    }

    void InitilizeData()
    {
        PlayerProfilerHandler _PlayerProfilerHandlerRef = GameManager._instance._PlayerProfilerHandlerRef;
        _PlayerImage.sprite = _PlayerProfilerHandlerRef.PlayerImage;
        _PlayerNameText.text = _PlayerProfilerHandlerRef.PlayerName;
        _CoinsText.text = _PlayerProfilerHandlerRef.PlayerTotalCoinsInText;

        // Image fillAmount uses the 0 to 1 range, so the progression value is shown as a fraction
        // of the bar.
        _RankFillImg.fillAmount = _PlayerProfilerHandlerRef.GetCurrentProgression;
        _LevelNoText.text = _PlayerProfilerHandlerRef.PlayerLevelNo + string.Empty;
    }

    public override void OnBackButtonPressed()
    {
        OnBackActions();
    }

    void DisableMessages()
    {
        _MessagesBG.color = _DisableColor;
        _MessagesText.color = _DisableColor;
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        // Button presses are ignored while a screen transition is animating.
        if (mbAnimating == true) { return; }
        SoundManager.Instance.PlaySFX("ButtonClick", 1f);
        switch (pItem.name)
        {
            case "ProfileButton":
                LoadNewScreen(transform.name, "PlayerProfile", _ScreenManager);
                break;
            case "FreeCoinsBut":
                LoadNewScreen(transform.name, "FreeCashScreen", _ScreenManager);
                break;
            case "AddCoinsBut":
                // Tab 4 is selected before the shop screen opens.
                UIHandler.Instance.SelectedShopTabID = 4;
                LoadNewScreen(transform.name, "ShopScreen", _ScreenManager);
                break;
            case "BackBut":
                OnBackActions();
                break;

        }

    }

    /// <summary>
    /// Each known source loads its screen through UIHandler.MainScreenManager. Any source not
    /// listed, such as None, loads nothing but is still reset below.
    /// </summary>
    void OnBackActions()
    {
        switch (UIHandler.Instance.SubScreenSource)
        {
            case eSubScreenScreenSource.MainMenu:
                LoadNewScreen(transform.name, "MainMenu", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.Challenges:
                LoadNewScreen(transform.name, "Challenges", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.GameOver:
                LoadNewScreen(transform.name, "GameOverScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.Play1On1:
                LoadNewScreen(transform.name, "Play1On1Screen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.Settings:
                LoadNewScreen(transform.name, "SettingsScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.Shop:
                LoadNewScreen(transform.name, "ShopScreen", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
            case eSubScreenScreenSource.PrePlay:
                LoadNewScreen(transform.name, "PrePlayPopup", UIHandler.Instance.MainScreenManager, _ScreenManager);
                break;
        }
        // Reset after every back action, so a later back press does not reuse a stale source.
        UIHandler.Instance.SubScreenSource = eSubScreenScreenSource.None;
    }

}

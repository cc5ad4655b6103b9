/*
 * Drives the opponent search screen. It fades in, shows the player's own details, and then follows
 * one of two paths. In one path, a 1-in-10 roll times out with an opponent-not-found message. In
 * the other, after a random delay, DisableBackButton hides the back button and slows the scroller.
 * The scroller then calls SetOpponentDetails, which starts LoadOpponentDetails 1.25 s later. That
 * fills the opponent's labels, animates both bets into the pot, and 3 s later
 * LoadMatchDetailsScreen deducts the bet and opens the screen for the current game mode.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OpponentSelectionUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private Sprite[] _AiAnimationSprites;
    /// <summary>
    /// Timeout for the not-found path and the upper bound for the random search delay. For example,
    /// 10 gives a delay between 4 and 9 seconds.
    /// </summary>
    [SerializeField]
    private float _TimeLimitToFindFriend;

    //player 1 ui
    [SerializeField]
    private Image _Player1Img;
    [SerializeField]
    private Text _Player1Name;
    [SerializeField]
    private Text _Pl1LevelText;

    [SerializeField]
    private Text _P1BetText;

    //Player2 ui
    [SerializeField]
    private Image _Player2Img;
    [SerializeField]
    private Text _Player2Name;
    [SerializeField]
    private Text _Pl2LevelText;
    [SerializeField]
    private Text _Player2BetText;
    [SerializeField]
    private Text TotalBetText;

    [SerializeField]
    private Sprite _DefaultImg;
    [SerializeField]
    private GameObject _BackButton;


    //likely Objects
    [SerializeField]
    private OpponentSelectionScroller scrollerRef;
    [SerializeField]
    private Text _OpponentNotFoundText;
    [SerializeField]
    private GameObject _OpponentObject;
    [SerializeField]
    private CanvasGroup _canvasGruoup;
    public GameObject _P2LevelBG;

    /// <summary>
    /// Seconds until the back button is hidden and the scroller slows; the hiding happens one
    /// second before this value.
    /// </summary>
    private float mDelayToLoadOpponent;
    private bool mIsAmimateSprites;
    private bool mIsBackButtonDisable;
    /// <summary>
    /// Counts 1 up to the sprite array's length, then wraps back to 1.
    /// </summary>
    private int mSpriteIndex;

    [SerializeField]
    private GameObject CoinForAnimationP1, CoinForAnimationP2, PlayersParent;

    private float mDecrementFactor;
    private float mPlayer1BetCoins, mPlayer2BetCoins, mTotalBetCoins;
    private long actualBetAmount;
    private bool isStart;

    private void Awake()
    {
        StartCoroutine(SetAlpha());
    }

    /// <summary>
    /// Same 0.025-per-pass fade as the match screen, but nothing follows when alpha reaches 1.
    /// </summary>
    System.Collections.IEnumerator SetAlpha()
    {
        yield return new WaitForSeconds(0.01f);
        if (_canvasGruoup.alpha >= 1)
        {
            StopCoroutine(SetAlpha());
        }
        else
        {
            _canvasGruoup.alpha += 0.025f;
            StartCoroutine(SetAlpha());
        }
    }

    void Start()
    {
        BeginEntry(null);
        mIsAmimateSprites = true;
        InitilizeData();

        // Random.Range with ints excludes the maximum, so the result is 0 to 9 and 5 comes up one
        // time in ten.
        if(Random.Range(0,10)==5)
        {
            mDelayToLoadOpponent = _TimeLimitToFindFriend * 2f;
            Invoke("OpponentNotFound", _TimeLimitToFindFriend);
        }
        else
        {
            mDelayToLoadOpponent = UnityEngine.Random.Range(4f, _TimeLimitToFindFriend - 1f);
            // With friends, opponent details are requested immediately, with no delay.
            if (GameManager._instance._GameMode == eGameMode.PlayWithFriends)
            {
                StartCoroutine("LoadOpponentDetails", 0);
            }
            // For example, a delay of 6.5 hides the back button and slows the scroller at 5.5 s.
            StartCoroutine("DisableBackButton", mDelayToLoadOpponent - 1f);
        }
        // Started by name so that SetOpponentDetails can stop it by name; StopCoroutine(string)
        // only stops coroutines started that way.
        StartCoroutine("StartAIAnimation", 0.1f);
    }

    void InitilizeData()
    {
        PlayerProfilerHandler _PlayerProfilerHandlerRef = GameManager._instance._PlayerProfilerHandlerRef;
        _Player1Img.sprite = _PlayerProfilerHandlerRef.PlayerImage;
        _Player1Name.text = _PlayerProfilerHandlerRef.PlayerName;

        _Pl1LevelText.text = _PlayerProfilerHandlerRef.PlayerLevelNo + string.Empty;
    }

    IEnumerator StartAIAnimation(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        if (mIsAmimateSprites)
        {
            if (mSpriteIndex.Equals(_AiAnimationSprites.Length))
            {
                mSpriteIndex = 0;
            }
            mSpriteIndex++;
            StartCoroutine("StartAIAnimation", 0.1f);
        }
    }

    IEnumerator DisableBackButton(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        if (GameManager._instance._GameMode == eGameMode.Play1On1)
        {
            GameManager._instance._AIControllerRef.SetOnlineOpponentName();
        }
        scrollerRef.DecreaseSpeed();
        _BackButton.SetActive(false);
        mIsBackButtonDisable = true;
    }

    /// <summary>
    /// Called by the scroller once it settles. _Player2Img is replaced by the reel's chosen Image,
    /// so the sprite assigned later lands on that reel image.
    /// </summary>
    public void SetOpponentDetails(Image img)
    {
        _Player2Img = img;
        StopCoroutine("StartAIAnimation");
        StartCoroutine("LoadOpponentDetails", 1.25f);
    }

    IEnumerator LoadOpponentDetails(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        GameManager _GameManager = GameManager._instance;
        // Only PlayWinCash and Play1On1 fill in the opponent's details. Any other mode just logs a
        // message.
        if (_GameManager._GameMode == eGameMode.PlayWinCash || _GameManager._GameMode == eGameMode.Play1On1)
        {
            mIsAmimateSprites = false;
            _OpponentObject.SetActive(true);
            _P2LevelBG.SetActive(true);

            int levelNo = _GameManager._PlayerProfilerHandlerRef.PlayerLevelNo;
            // The int overload returns -2 to 3, so the opponent's level is within two below or
            // three above the player's. The result is clamped to at least 1, so level 2 minus 2
            // becomes 1.
            levelNo += Random.Range(-2, 4);
            if (levelNo < 1)
            {
                levelNo = 1;
            }
            UIHandler.Instance.OpponentLevelNo = levelNo;
            // Stops the pending timeout from firing after an opponent has been shown.
            CancelInvoke("OpponentNotFound");
            _Player2Img.sprite = _GameManager._AIControllerRef.GetCurrentAIImage;
            if (_GameManager._GameMode == eGameMode.Play1On1)
            {
                _Player2Name.text = _GameManager._AIControllerRef.GetOnlineOpponentName();
            }
            else
            {
                _Player2Name.text = _GameManager._AIControllerRef.GetCurrentAIName;
            }

            _P1BetText.text = UIHandler.Instance.CurrentBetAmount + string.Empty;
            _Pl2LevelText.text = levelNo + string.Empty;
            _Player2BetText.text = UIHandler.Instance.CurrentBetAmount + string.Empty;
            TotalBetText.text = (UIHandler.Instance.CurrentBetAmount * 2L) + string.Empty;
            PlayCoinAnimations();

            // Gives the coin animation about 3 s to play before the screen changes.
            Invoke("LoadMatchDetailsScreen", 3f);
        }
        else
        {
            Debug.Log("Online Multiplayer Actions");

        }
    }

    void PlayCoinAnimations()
    {
        SoundManager.Instance.PlaySFX("Coins Added", 0.5f);
        actualBetAmount = UIHandler.Instance.CurrentBetAmount;
        mPlayer1BetCoins = actualBetAmount;
        mPlayer2BetCoins = actualBetAmount;

        // A zero bet still plays the sound, but it shows 100 as the total and skips the drain.
        if (actualBetAmount.Equals(0L))
        {
            TotalBetText.text = 100 + string.Empty;
            return;
        }

        // Same 70-frame drain as the match screen. For example, a bet of 700 moves 10 per frame
        // from each side.
        mDecrementFactor = actualBetAmount / 70f;
        isStart = true;
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(InstantiateCoins(i * 0.08f));
        }
    }

    System.Collections.IEnumerator InstantiateCoins(float time)
    {
        yield return new WaitForSeconds(time);

        GameObject go = Instantiate(CoinForAnimationP1);
        GameObject go1 = Instantiate(CoinForAnimationP2);
        go.transform.parent = PlayersParent.transform;
        go1.transform.parent = PlayersParent.transform;
        go.transform.localPosition = CoinForAnimationP1.transform.localPosition;
        go1.transform.localPosition = CoinForAnimationP2.transform.localPosition;
        go.transform.localScale = CoinForAnimationP1.transform.localScale;
        go1.transform.localScale = CoinForAnimationP2.transform.localScale;
        go.SetActive(true);
        go1.SetActive(true);
    }

    void Update()
    {
        if (isStart)
        {
            mPlayer1BetCoins -= mDecrementFactor;
            mPlayer2BetCoins -= mDecrementFactor;
            mTotalBetCoins += (mDecrementFactor * 2);
            // Truncates to two decimals through a long cast into a double.
            double temp = (long)(mTotalBetCoins * 100f) / 100f;
            TotalBetText.text = temp + string.Empty;
            temp = (long)(mPlayer1BetCoins * 100f) / 100f;
            _P1BetText.text = (temp) + string.Empty;
            temp = (long)(mPlayer2BetCoins * 100f) / 100f;
            _Player2BetText.text = (temp) + string.Empty;
            if (mPlayer1BetCoins <= 0)
            {
                isStart = false;
                TotalBetText.text = ((actualBetAmount * 2L)) + string.Empty;
                _P1BetText.text = "0";
                _Player2BetText.text = "0";
            }
        }

        CheckBackButtonStatus();
    }

    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating == true) { return; }
        SoundManager.Instance.PlaySFX("ButtonClick", 1f);
        // Any item whose name contains BackBut returns to the 1-on-1 screen.
        if (pItem.name.Contains("BackBut"))
        {
            mIsAmimateSprites = false;
            LoadNewScreen(transform.name, "Play1On1Screen", _ScreenManager);
        }
     }

    /// <summary>
    /// Shows the not-found text and returns to the 1-on-1 screen after 2 s.
    /// </summary>
    void OpponentNotFound()
    {
        _OpponentNotFoundText.gameObject.SetActive(true);
        StartCoroutine("OpponentNotFoundActions", 2f);
    }

    IEnumerator OpponentNotFoundActions(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        LoadNewScreen(transform.name, "Play1On1Screen", _ScreenManager);
    }

    void LoadMatchDetailsScreen()
    {
        GameManager _gameManager = GameManager._instance;
        // The bet is deducted before the switch, so it happens for every mode, including modes
        // with no case below.
        _gameManager._PlayerProfilerHandlerRef.PlayerTotalCoins -= UIHandler.Instance.CurrentBetAmount;

        switch (_gameManager._GameMode)
        {
            case eGameMode.PlayWinCash:
                CancelInvoke("OpponentNotFound");
                UIHandler.Instance.GamePlayType = eGameplayScreenType.OfflineMultiplayer;
                LoadNewScreen(transform.name, "MatchDetailsScreen", _ScreenManager);
                break;
            case eGameMode.Play1On1:
                CancelInvoke("OpponentNotFound");
                // Play1On1 goes straight to the Loading screen and does not set a gameplay type.
                LoadNewScreen(transform.name, "Loading", _ScreenManager);
                break;
            case eGameMode.PlayWithFriends:
                mIsAmimateSprites = false;
                CancelInvoke("OpponentNotFound");
                UIHandler.Instance.GamePlayType = eGameplayScreenType.OnlineMultiplayer;
                LoadNewScreen(transform.name, "MatchDetailsScreen", _ScreenManager);
                break;
        }
    }

    public override void OnBackButtonPressed()
    {
        // Once the search has committed to an opponent, the back key is ignored.
        if (mIsBackButtonDisable) { return; }
        mIsAmimateSprites = false;
        LoadNewScreen(transform.name, "Play1On1Screen", _ScreenManager);
    }
}

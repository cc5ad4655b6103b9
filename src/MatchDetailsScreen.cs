/*
 * Fades the screen's canvas group in, then shows the player's and opponent's details and drains
 * both bets into a shared pot before moving on to gameplay. Awake starts the fade. Once alpha
 * reaches 1, the fade calls PlayCoinAnimations. That method reads the bet from UIHandler, sets the
 * per-frame drain amount, spawns staggered coin copies and schedules LoadGamePlayScreen. While
 * isStart is set, Update counts the three bet labels down and up each frame. Start separately
 * fills the names, images and levels from GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchDetailsScreen : GuiItemsManagerExtended
{
    [SerializeField]
    private Image _PlayerImg;
    [SerializeField]
    private Text _PlayerName;
    [SerializeField]
    private Text _PlayerLevelNo;
    [SerializeField]
    private Text _PlayerBetText;

    [SerializeField]
    private Image _OpponentImg;
    [SerializeField]
    private Text _OpponentName;
    [SerializeField]
    private Text _OpponentLevelNo;
    [SerializeField]
    private Text _OpponentBetText;

    [SerializeField]
    private Text _TotalBetText;
    [SerializeField]
    private CanvasGroup _canvasGruoup;

    [SerializeField]
    private GameObject CoinForAnimationP1, CoinForAnimationP2, PlayersParent;

    /// <summary>
    /// Amount moved from each player's bet to the total on every frame. It is set to the bet
    /// divided by 70, so the drain takes about 70 frames. For example, a bet of 700 moves 10 per
    /// frame from each side, and the total reaches 1400.
    /// </summary>
    private float mDecrementFactor;
    private float mPlayer1BetCoins, mPlayer2BetCoins, mTotalBetCoins;
    private long actualBetAmount;
    private bool isStart;

    private void Awake()
    {
        StartCoroutine(SetAlpha());
    }

    /// <summary>
    /// Each pass waits 0.01 s, adds 0.025 to alpha and starts a fresh copy of itself, so going from
    /// 0 to 1 takes about 40 passes.
    /// </summary>
    System.Collections.IEnumerator SetAlpha()
    {
        yield return new WaitForSeconds(0.01f);
        if (_canvasGruoup.alpha >= 1)
        {
            StopCoroutine(SetAlpha());
            PlayCoinAnimations();
        }
        else
        {
            _canvasGruoup.alpha += 0.025f;
            StartCoroutine(SetAlpha());
        }
    }

    void PlayCoinAnimations()
    {
        actualBetAmount = UIHandler.Instance.CurrentBetAmount;

        mPlayer1BetCoins = actualBetAmount;
        mPlayer2BetCoins = actualBetAmount;

        // A zero bet skips the sound and the coin animation, shows 100 as the total and loads
        // gameplay after 1 s instead of 3 s.
        if (actualBetAmount.Equals(0L))
        {
            _TotalBetText.text = 100 + string.Empty;
            Invoke("LoadGamePlayScreen", 1.0f);
            return;
        }

        SoundManager.Instance.PlaySFX("Coins Added", 0.5f);
        mDecrementFactor = actualBetAmount / 70f;
        isStart = true;
        // Spawns ten coin pairs 0.08 s apart, the last one at 0.72 s, well before the 3 s screen
        // change.
        for (int i = 0; i < 10; i++)
        {
            StartCoroutine(InstantiateCoins(i * 0.08f));
        }
        Invoke("LoadGamePlayScreen", 3f);
    }

    System.Collections.IEnumerator InstantiateCoins(float time)
    {
        yield return new WaitForSeconds(time);

        // Each copy is parented under PlayersParent, given its template's local position and
        // scale, and then activated.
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
            // Truncates to two decimals through an int cast. For example, 12.3456 becomes 1234 and
            // then 12.34.
            float temp = (int)(mTotalBetCoins * 100f) / 100f;
            _TotalBetText.text = temp + string.Empty;
            temp = (int)(mPlayer1BetCoins * 100f) / 100f;
            _PlayerBetText.text = temp + string.Empty;
            temp = (int)(mPlayer2BetCoins * 100f) / 100f;
            _OpponentBetText.text = temp + string.Empty;
            // Both bets fall by the same step, so checking player 1 is enough. The labels then
            // snap to exact values so the float accumulation does not show.
            if (mPlayer1BetCoins <= 0)
            {
                isStart = false;
                _TotalBetText.text = ((actualBetAmount * 2L)) + string.Empty;
                _PlayerBetText.text = "0";
                _OpponentBetText.text = "0";
            }
        }

        CheckBackButtonStatus();
    }

    // Use this for initialization
    void Start()
    {
        // BeginEntry runs before the labels are filled.
        BeginEntry(null);
        InitilizeData();
    }

    void InitilizeData()
    {
        PlayerProfilerHandler _PlayerProfilerHandlerRef = GameManager._instance._PlayerProfilerHandlerRef;

        _PlayerImg.sprite = _PlayerProfilerHandlerRef.PlayerImage;
        _PlayerName.text = _PlayerProfilerHandlerRef.PlayerName;
        _PlayerLevelNo.text = _PlayerProfilerHandlerRef.PlayerLevelNo + string.Empty;

        GameManager _GameManager = GameManager._instance;
        _OpponentImg.sprite = _GameManager._AIControllerRef.GetCurrentAIImage;
        _OpponentName.text = _GameManager._AIControllerRef.GetCurrentAIName;
        int opponentLevelNo = _GameManager._AIControllerRef.GetAILevelNo;
        _OpponentLevelNo.text = string.Empty + opponentLevelNo;
        // Stores the opponent's level on UIHandler as well as showing it.
        UIHandler.Instance.OpponentLevelNo = opponentLevelNo;
        _OpponentLevelNo.text = string.Empty + opponentLevelNo;
    }


    /// <summary>
    /// Offline multiplayer deducts the bet from the player's coins and then loads the Loading
    /// screen. Online only logs a message, and any other type does nothing.
    /// </summary>
    void LoadGamePlayScreen()
    {
        switch (UIHandler.Instance.GamePlayType)
        {
            case eGameplayScreenType.OfflineMultiplayer:
                GameManager._instance._PlayerProfilerHandlerRef.PlayerTotalCoins -= UIHandler.Instance.CurrentBetAmount;
                LoadNewScreen(transform.name, "Loading", _ScreenManager);
                break;
            case eGameplayScreenType.OnlineMultiplayer:
                Debug.Log("Load Online Gameplay Screen ");
                break;
        }
    }

}

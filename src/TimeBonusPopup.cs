/*
 * Plays a coin sound and shows a +5 or -10% label, waits one second, then moves the object toward
 * _EndPos at 0.75 world units per second. On arrival, and only while the game is running, it
 * either adds 5 to the quick-play time or lowers shake and the current player's beer meter by 2
 * each. It then destroys itself, and it is also destroyed as soon as the game is over.
 */
using UnityEngine;

public class TimeBonusPopup : GuiItemsManagerExtended
{
    public Vector3 _EndPos;
    public GUIText _Text;

    private GameManager mGameManager;
    private bool IsScaling;

    /*Reference Here */
    private Transform mLocalTransform;
    private GUIText mText;
    private float mFontSize;
    public bool isTimePowerup = false;
    void Start()
    {
        mLocalTransform = transform;
        mGameManager = GameManager._instance;
        mText = GetComponent<GUIText>();
        if(isTimePowerup)
        {
            _Text.text = "+5";
        }
        else
        {
            _Text.text = "-10%";
        }
        SoundManager.Instance.PlaySFX("Coin Collect", 1.0f);
        // Update moves the object only once IsScaling is set, so the popup holds its start
        // position for this one second.
        Invoke("TextScaling", 1.0f);
    }

    void TextScaling()
    {
        IsScaling = true;
    }

    void Update()
    {
        if (mGameManager._GameState == eGameState.eGameOver)
        {
            Destroy(gameObject);
        }
        if (IsScaling)
        {
            mLocalTransform.position = Vector3.MoveTowards(mLocalTransform.position, _EndPos, 0.75f * Time.deltaTime);

        }
        if (mLocalTransform.position.Equals(_EndPos)) 
        {
			if(GameManager._instance._GameState == eGameState.eRunning)
            {
            if (isTimePowerup) 
                {
                    UIHandler.Instance._QuickPlayUIManagerRef.UpdateTime(5);
                }
             else
                {
                    GameManager._instance._HandShakeRef.DecreaseShake(2);
                    GameManager._instance._ArcadeBeerMeterControllerRef.DecreaseBeerMeter(GameManager._instance._PlayersDataRef.GetCurrentPlayerID, 2);
                }
            }
            
            Destroy(gameObject);
        }

    }
}

/*
 * Drives beer-level progress bars. Callers raise or lower a level stored in the shared player data
 * by a fixed step, and Update then eases the chosen bar's fill toward that level at a constant
 * rate. Start registers this component with GameManager according to game mode and derives the
 * step from _BeerRange, so Start must run before either change method. _MovingAxis doubles as the
 * animation switch: X_Axis animates only a bar's fill, Y_Axis also moves _TopOfBeerMeter, and None
 * idles. When an animation ends, CheckBeerLevel reports a full arcade bar to GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Selects which branch of Update runs each frame; None leaves every bar where it is.
/// </summary>
public enum eMovingAxis
{
    X_Axis,
    Y_Axis,
    None
}
public class BeerMeterController : MonoBehaviour
{
    /// <summary>
    /// Number of increases that take a bar from 0 to 1: with 10, each increase adds 0.1. A value of
    /// 0 gives an infinite step under float division.
    /// </summary>
    public int _BeerRange;
    public eMovingAxis _MovingAxis;
    public Image _ArcadeBeerProgresBar;
    public Image _P1BeerProgressBar;
    public Image _P2BeerProgressBar;
    public GameObject _TopOfBeerMeter;

    /// <summary>
    /// Divides the step for decreases: with a step of 0.1 and a factor of 2, each decrease removes
    /// 0.05.
    /// </summary>
    [SerializeField] private float _IDecreaseFactor;
    
    
    /// <summary>
    /// Bar that Update animates; the increase and decrease methods point it at player 1's or player
    /// 2's bar.
    /// </summary>
    private Image mCurrentMeter;
    private float mfShakeSpeed;
    private float mChangingSpeed;
    private float mArcadeTargetFillValue;
    private float mMultiPlayerAdjustFactor;
    private float mP1TargetVale;
    private float mP2TargetValue;
    /// <summary>
    /// Fill level the X_Axis branch moves mCurrentMeter toward, copied from BeerCurrentLevel after
    /// each change.
    /// </summary>
    private float mTargteFillAmount;
    /// <summary>
    /// Resting local Y of _TopOfBeerMeter, captured in arcade mode only; it is the zero-fill
    /// position and OnRestart puts the marker back there.
    /// </summary>
    private float mTopOfBeerMeterInitYPos;
    private bool mIsArcadeMode;
    private GameManager gameManagerRef;
    private Vector3 UpdatedPos;

    void Start()
    {
        // Registers by mode so GameManager can reach this controller: arcade keeps the marker's
        // start position, PlayWithFriends uses the online slot, and every other mode uses the
        // multiplayer slot.
        gameManagerRef = GameManager._instance;
        if(gameManagerRef._GameMode == eGameMode.Arcade)
        {
            mTopOfBeerMeterInitYPos = _TopOfBeerMeter.transform.localPosition.y;
            mIsArcadeMode = true;
        }
        else if(gameManagerRef._GameMode == eGameMode.PlayWithFriends)
        {
            gameManagerRef._OnlineMultiPlayerBeerMeterControllerRef = this;
        }
        else
        {
            gameManagerRef._MultiPlayerBeerMeterControllerRef = this;
        }
        // Fill units per second, so a one-step change of 0.1 takes one second to animate.
        mChangingSpeed = 0.1f;
        mMultiPlayerAdjustFactor = 1.0f / _BeerRange;
    }


    private void Update()
    {
        if( _MovingAxis == eMovingAxis.Y_Axis )
        {
            // MoveTowards never overshoots, so the fill lands exactly on the target and the
            // equality check below can succeed.
            mCurrentMeter.fillAmount = Mathf.MoveTowards(mCurrentMeter.fillAmount, mArcadeTargetFillValue, mChangingSpeed * Time.deltaTime);

            UpdatedPos.x = _TopOfBeerMeter.transform.localPosition.x;
            // Marker Y runs from its start at fill 0 to start minus 1.55 times start at fill 1;
            // with a start of -2, fill 0.5 gives -2 + 2 × 0.5 × 1.55 = -0.45.
            UpdatedPos.y = mTopOfBeerMeterInitYPos + -mTopOfBeerMeterInitYPos * mCurrentMeter.fillAmount *1.55f;
            UpdatedPos.z = _TopOfBeerMeter.transform.localPosition.z;

            _TopOfBeerMeter.transform.localPosition = UpdatedPos;

            // Reaching the target, or a full bar, ends the animation and lets CheckBeerLevel
            // react.
            if (mCurrentMeter.fillAmount.Equals(mArcadeTargetFillValue)|| mCurrentMeter.fillAmount.Equals(1.0f))
            {
                UIHandler.Instance._ArcadeBeerParticleCameraRef.IsChangeCameraRect = false;
                _MovingAxis = eMovingAxis.None;
                CheckBeerLevel();
            }

            // A fill at either end also hides the marker.
            if(mCurrentMeter.fillAmount>=1 || mCurrentMeter.fillAmount <= 0 )
            { 
                _MovingAxis = eMovingAxis.None;
                CheckBeerLevel();
                _TopOfBeerMeter.SetActive(false);
            }
        }
        else if( _MovingAxis == eMovingAxis.X_Axis )
        {
            // Same constant-rate approach as the Y branch, without moving the marker.
            mCurrentMeter.fillAmount = Mathf.MoveTowards(mCurrentMeter.fillAmount, mTargteFillAmount, mChangingSpeed * Time.deltaTime);

            // Exact float equality works because MoveTowards returns the target itself on the
            // final step; the 1.0 check ends the animation when the target is above 1, since
            // Image.fillAmount is clamped to 0..1 and never reaches it.
            if( mCurrentMeter.fillAmount.Equals(mTargteFillAmount) || mCurrentMeter.fillAmount.Equals(1.0f) )
            {
                _MovingAxis = eMovingAxis.None;
                CheckBeerLevel();
                UIHandler.Instance._Player1BeerParticleCameraRef.IsChangeCameraRect = false;
                UIHandler.Instance._Player2BeerParticleCameraRef.IsChangeCameraRect = false;
            }

        }

    }


    /// <summary>
    /// Adds one step to BeerCurrentLevel, points mCurrentMeter at the matching bar, strengthens the
    /// hand shake and starts the X_Axis animation. pPlayerID 0 selects player 1 and any other value
    /// selects player 2; arcade mode ignores it.
    /// </summary>
    public void IncreaseBeerMeter(int pPlayerID)
    {
        // Every branch reads and writes BeerCurrentLevel on this one _PlayersDataRef object.
        var pCurrentPlayerDara = gameManagerRef._PlayersDataRef;
        if(mIsArcadeMode)
        {
            UIHandler.Instance._ArcadeBeerParticleCameraRef.IsChangeCameraRect = true;
            pCurrentPlayerDara.BeerCurrentLevel += mMultiPlayerAdjustFactor;
            mP1TargetVale = pCurrentPlayerDara.BeerCurrentLevel;
            mCurrentMeter = _P1BeerProgressBar;
            mTargteFillAmount = mP1TargetVale;
            gameManagerRef._HandShakeRef.IncreaseShake();
            _MovingAxis = eMovingAxis.X_Axis;
        }
        else
        {
            if (pPlayerID.Equals(0))
            {
                UIHandler.Instance._Player1BeerParticleCameraRef.IsChangeCameraRect = true;
                pCurrentPlayerDara.BeerCurrentLevel += mMultiPlayerAdjustFactor;
                mP1TargetVale = pCurrentPlayerDara.BeerCurrentLevel;
                mCurrentMeter = _P1BeerProgressBar;
                mTargteFillAmount = mP1TargetVale;
                gameManagerRef._HandShakeRef.IncreaseShake();
            }
            else
            {
                pCurrentPlayerDara.BeerCurrentLevel += mMultiPlayerAdjustFactor;
                UIHandler.Instance._Player2BeerParticleCameraRef.IsChangeCameraRect = true;
                mP2TargetValue = pCurrentPlayerDara.BeerCurrentLevel;
                mCurrentMeter = _P2BeerProgressBar;
                mTargteFillAmount = mP2TargetValue;
                gameManagerRef._HandShakeRef.IncreaseShake();
            }
            _MovingAxis = eMovingAxis.X_Axis;
        }
    }

    /// <summary>
    /// Removes step / _IDecreaseFactor from the level, weakens the hand shake and animates the bar
    /// down. Arcade mode gates on the bar's visible fill, other modes on BeerCurrentLevel, so a
    /// level at or below 0 is left unchanged.
    /// </summary>
    public void DecreaseBeerMeter(int pPlayerID, int pDecreaseAmount)
    {
        var pCurrentPlayerDara = gameManagerRef._PlayersDataRef;
        if(mIsArcadeMode)
        {
            if(_P1BeerProgressBar.fillAmount > 0)
            {
                UIHandler.Instance._Player1BeerParticleCameraRef.IsChangeCameraRect = true;
                pCurrentPlayerDara.BeerCurrentLevel -= mMultiPlayerAdjustFactor /_IDecreaseFactor;
                mP1TargetVale = pCurrentPlayerDara.BeerCurrentLevel;
                mCurrentMeter = _P1BeerProgressBar;
                mTargteFillAmount = mP1TargetVale;
                gameManagerRef._HandShakeRef.DecreaseShake(1);
                _MovingAxis = eMovingAxis.X_Axis;
            }
        }
        else
        {
            if (pPlayerID.Equals(0))
            {
                // A level just above 0 can still drop below it here; the bar itself stops at 0
                // because fillAmount is clamped.
                if (pCurrentPlayerDara.BeerCurrentLevel > 0)
                {
                    UIHandler.Instance._Player1BeerParticleCameraRef.IsChangeCameraRect = true;
                    pCurrentPlayerDara.BeerCurrentLevel -= mMultiPlayerAdjustFactor / _IDecreaseFactor;
                    mP1TargetVale = pCurrentPlayerDara.BeerCurrentLevel;
                    mCurrentMeter = _P1BeerProgressBar;
                    mTargteFillAmount = mP1TargetVale;
                    gameManagerRef._HandShakeRef.DecreaseShake(1);
                    _MovingAxis = eMovingAxis.X_Axis;
                }
            }
            else
            {
                if (pCurrentPlayerDara.BeerCurrentLevel > 0)
                {
                    UIHandler.Instance._Player2BeerParticleCameraRef.IsChangeCameraRect = true;
                    pCurrentPlayerDara.BeerCurrentLevel -= mMultiPlayerAdjustFactor / _IDecreaseFactor;
                    mP2TargetValue = pCurrentPlayerDara.BeerCurrentLevel;
                    mCurrentMeter = _P2BeerProgressBar;
                    mTargteFillAmount = mP2TargetValue;
                    gameManagerRef._HandShakeRef.DecreaseShake(1);
                    _MovingAxis = eMovingAxis.X_Axis;
                }
            }

        }
    }


    /// <summary>
    /// On a full arcade bar, records the Sloshed game-over type, empties the bar, then calls
    /// OnLevelComplete before OnReviveRequest. In every mode it clears _MovingAxis.
    /// </summary>
    private void CheckBeerLevel()
    {
        if(mIsArcadeMode)
        {
            if (mCurrentMeter.fillAmount >= 1.0f)
            {
                gameManagerRef.QuickPlayGameOverType = eQuickPlayGameOverType.Sloshed;
                mCurrentMeter.fillAmount = 0.0f;
                gameManagerRef.OnLevelComplete(); 
                GameManager._instance.OnReviveRequest();
            }

        }

        _MovingAxis = eMovingAxis.None;
    }

    /// <summary>
    /// Empties the bars for the current mode, hides the arcade marker and moves it back to its
    /// start, zeroes every target and stops animation; BeerCurrentLevel in the player data is not
    /// changed here.
    /// </summary>
    public void OnRestart()
    {
        if (mIsArcadeMode)
        {
            _TopOfBeerMeter.SetActive(false);
            _TopOfBeerMeter.transform.localPosition = new Vector3(_TopOfBeerMeter.transform.localPosition.x, mTopOfBeerMeterInitYPos, _TopOfBeerMeter.transform.localPosition.z);
            _ArcadeBeerProgresBar.fillAmount = 0.0f;
        }
        else
        {
            _P1BeerProgressBar.fillAmount = 0.0f;
            _P2BeerProgressBar.fillAmount = 0.0f;
        }

        mArcadeTargetFillValue = 0.0f;
        mP1TargetVale = 0.0f;
        mP2TargetValue = 0.0f;
        mTargteFillAmount = 0.0f;
        _MovingAxis = eMovingAxis.None;
    }
    
}

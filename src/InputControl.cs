/*
 * Runs the player's swipe-to-throw of a ball toward cups, AI throws and the camera moves that
 * follow them. ActivateControl spawns a ball and sets the Idle state. Update then starts a swipe
 * when a touch near the ball hits the control plane and tracks the drag in Hold. A release or an
 * over-long drag calls MouseUpActions, which either moves to Throw or returns to Idle. In Throw,
 * GetVelocity checks for a cup near a predicted landing point, then either animates the ball along
 * a curve or applies a force through FlickObject. LateUpdate moves the camera, and state is shared
 * through GameManager._instance and fields from FlickHandler.
 */
using UnityEngine;
using GalriRel;
using System.Collections.Generic;

public class InputControl : FlickHandler
{
    /// <summary>
    /// Set in Awake, so the instance that woke last is the one other scripts reach.
    /// </summary>
    public static InputControl _instance = null;

    [SerializeField]
    private AnimationCurve _AnimationCurveDirY;
    public GameObject _PlayerBall;
    public GameObject _HitCup;
    public GameObject _FingerSwipeParticle;
    public Transform _HandRef;
    public Transform _tFlickObject;
    public Transform _tCrossHair;
    public Transform _tTargetPos;
    public Transform _tAIFlickObj;
    public Transform _TableRef;
    public Transform _TopCamera;

    /// <summary>
    /// The paired Flick and Normal values are not read directly; IntialSettings copies one set into
    /// mfMaxCoutLim, mfMinCoutLim and mfDirCorrectioFactor according to the play control.
    /// </summary>
    public float _DirCorrectionFactorFlick;
    public float _DirCorrectionFactorNormal;
    public float _FlickSensitiviey;
    public float _NormalSensitivity;
    public float _fMaxNorCutOffLim;
    public float _fMinNorCutOffLim;
    public float _fMaxFlickCutOffLim;
    public float _fMinFlickCutOffLim;
    /// <summary>
    /// Fraction of the way from the predicted landing point to the found cup used in
    /// GetNearObjects; 0 keeps the predicted point, 1 lands on the cup's position.
    /// </summary>
    public float _CorrectionFactor;
    /// <summary>
    /// Cleared in ActivateControl and set when a throw is launched by ApplyVelocity, a scripted hit
    /// or ActivateAIControl.
    /// </summary>
    public bool _flag;

    public PhysicMaterial _BallMaterial;
    public MultiPlayerGamePlayManager _MultiPlayerGamePlayRef;
    public eCameraMovement CameraMovement = eCameraMovement.None;
    public eStepShotCamMovement _StepShotCamMovement = eStepShotCamMovement.None;
    public Camera UserCam;
    public Color _HandEnableColor;
    public Color _HandDisableColor;

    private GameObject FingerSwipeParticleRef;
    private GameObject mPlayer;

    private Vector3 mCurrentMousePos;
    private Vector3 mArrowPos;
    private Vector3 mForce;
    private Vector3 tFlickDir;
    private Vector3 tNormal;

    private Vector3 velocity;
    private Vector3 mNearObjPos;
    private Vector3 mPos;
    private Vector3 mInitialPos;
    private Vector3 mv3CamInitialPos;
    private Vector3 mTouchPlaceInitialPos;
    private Vector3 mUserCamInitialEulerAngles;
    private Vector3 mv3BallThrowPos;
    private Vector3 mOffSet = Vector3.zero;
    private Vector3 StartPos, EndPos;

    private float mCameraMovingSpeed = 1.5f;
    private float mSpeed;
    /// <summary>
    /// Swipe length, compressed in MouseUpActions and then scaled into a force strength in
    /// GetVelocity.
    /// </summary>
    private float mfTouchPosDiff;
    private float mfMaxCoutLim;
    private float mfMinCoutLim;
    private float mfDirCorrectioFactor;
    /// <summary>
    /// Progress of the scripted flight, 0 at StartPos and clamped to 1 at EndPos.
    /// </summary>
    private float mfTime;
    /// <summary>
    /// With 2, a scripted flight lasts 0.5 s of scaled time, which is 0.625 s of real time at the
    /// timeScale of 0.8 set in ActivateControl.
    /// </summary>
    private float mfBallSpeed = 2f;

    [SerializeField]
    private float mfHeightY = 1f;
    /// <summary>
    /// When true, ActivateInputController launches the stored AI shot at once instead of after a
    /// delay; it is cleared after each call.
    /// </summary>
    private bool mIsAIDirectShot;
    private bool mFlag;
    private bool mIsReachedMaxDistance;
    private bool mIsMoveCam;
    private bool mIsOnLineMultiplayerStarted;
    private bool mbIsBallMove;
    private bool mIsAIHit;
    private MeshRenderer mHandRenderrer;
    /// <summary>
    /// Reused for every probe and cleared at the start of GetNearObjects.
    /// </summary>
    private List<GameObject> NearbyObjects = new List<GameObject>();

    void Start()
    {
        mHandRenderrer = _HandRef.GetComponent<MeshRenderer>();
        mUserCamInitialEulerAngles = UserCam.transform.eulerAngles;
        // Disabling the script stops Update and LateUpdate until InitInputState(Idle) or
        // ScriptStatus turns it back on.
        this.enabled = false;
    }

    /// <summary>
    /// Must run before a swipe is judged, because the Hold state and MouseUpActions read the limits
    /// it copies.
    /// </summary>
    public void IntialSettings()
    {
        if (GameManager._instance._PlayControl == PlayControl.eFlickControl)
        {
            _tCrossHair.gameObject.SetActive(false);

            mfMaxCoutLim = _fMaxFlickCutOffLim;
            mfMinCoutLim = _fMinFlickCutOffLim;
            mfDirCorrectioFactor = _DirCorrectionFactorFlick;
        }
        else
        {
            _tCrossHair.gameObject.SetActive(true);

            mfMaxCoutLim = _fMaxNorCutOffLim;
            mfMinCoutLim = _fMinNorCutOffLim;
            mfDirCorrectioFactor = _DirCorrectionFactorNormal;
        }
    }

    /// <summary>
    /// Only None, Idle and Hold change anything beyond the stored state; Throw and Relax are acted
    /// on by Update on the next frame.
    /// </summary>
    public override void InitInputState(geInputState state)
    {
        meInputState = state;

        switch (state)
        {
            case geInputState.None:
                if (mControlPlane != null)
                {
                    // Hiding the plane means raycasts against _ControlPlaneLayer can no longer
                    // start a swipe.
                    mControlPlane.gameObject.SetActive(false);
                }
                break;
            case geInputState.Idle:
                if (mFlickObject)
                {
                    mFlickObject.GetComponent<Renderer>().enabled = false;
                }

                if (mControlPlane != null)
                {
                    mControlPlane.gameObject.SetActive(true);
                }
                // Re-enables Update, which Start switched off.
                this.enabled = true;
                break;
            case geInputState.Hold:
                {
                    // A held ball gets a bounciness of 0.8 on the shared material, so the change
                    // reaches every collider using it.
                    _BallMaterial.bounciness = 0.8f;
                }
                break;
            default:
                break;
        }
    }

    void Awake()
    {
        _instance = this;
        // Awake runs before Start, so the camera's home position is recorded before any camera
        // move can change it.
        mv3CamInitialPos = UserCam.transform.position;
        Init();
    }

    /// <summary>
    /// Sets up a new player turn: it resets the progress bar, spawns the ball at _tFlickObject,
    /// enters Idle and sends the camera home. It does nothing while the game is in the background.
    /// </summary>
    public void ActivateControl()
    {
        if (GameManager._instance.isGameinBackground)
        {
            return;
        }
        if(GameManager._instance._GameMode==eGameMode.Arcade)
        {
            if (!GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
            {
                GameManager._instance._PowerupsRef.SetPowerups();
                if (UIHandler.Instance._QuickPlayUIManagerRef!=null)
                {
                    UIHandler.Instance._QuickPlayUIManagerRef.SetForceProgressBarValue(0);
                }
            }
            else
            {
                if (UIHandler.Instance._TutorialGamePlayUIManager != null)
                {
                    UIHandler.Instance._TutorialGamePlayUIManager.SetForceProgressBarValue(0);
                }
            }
        }
        // Slows all scaled time, including the scripted flight and delayed Invoke calls, to 0.8.
        Time.timeScale = 0.8f;
        mPlayer = null;
        // Must be set before EnableHand, which shows the player's ball rather than the AI's only
        // on the player's turn.
        GameManager._instance._TurnToMakeThrow = eTurnToMakeThrow.Player;
        EnableHand();
        mPlayer = Instantiate(_PlayerBall);
        mPlayer.transform.position = _tFlickObject.transform.position;
        ActivateUserControl(mPlayer.transform, UserCam.transform, _tTargetPos.position);
        InitInputState(geInputState.Idle);
        ResetCamera();
        _flag = false;
        if (UIHandler.Instance._MultiPlayerGamePlayRef != null)
        {
            UIHandler.Instance._MultiPlayerGamePlayRef.OpponentShuffleStatus(false);
        }
    }

    public void DestroyCurrentBall(bool pChangeInputState)
    {
        Destroy(mPlayer);
        if (pChangeInputState)
        {
            InitInputState(geInputState.None);
        }
    }

    /// <summary>
    /// Unclamped linear interpolation; Update keeps pTime at or below 1. For example, start
    /// (0,0,0), end (2,0,4) and time 0.5 give (1,0,2).
    /// </summary>
    private Vector3 GetPos(Vector3 pStart, Vector3 pEnd, float pTime)
    {
        return pStart + (pEnd - pStart) * pTime;
    }

    /// <summary>
    /// Starts a scripted flight from wherever the flick object is now. If there is none, a ball is
    /// spawned by GetOtherPlayerObject. Passing false stops a flight where it is.
    /// </summary>
    public void SetBallMovement(bool pState, Vector3 pEndPos)
    {
        if (GameManager._instance.isGameinBackground)
        {
            return;
        }
        mbIsBallMove = pState;
        if (mbIsBallMove)
        {
            if (mFlickObject)
            {
                StartPos = mFlickObject.transform.position;
            }
            else
            {
                mFlickObject = GetOtherPlayerObject().transform;
                StartPos = mFlickObject.transform.position;
            }
            EndPos = pEndPos;
            mfTime = 0;
        }
    }

    void Update()
    {
        // The flight step runs before the game-state and input checks, so a ball already in flight
        // finishes even when input is off.
        if (mbIsBallMove)
        {
            mfTime += Time.deltaTime * mfBallSpeed;

            if (mfTime > 1)
            {
                mfTime = 1;
                mbIsBallMove = false;
            }

            Vector3 ballposition = GetPos(StartPos, EndPos, mfTime);
            // Height replaces the interpolated y, so the ball ends at StartPos.y plus mfHeightY
            // times the curve's value at 1, not at EndPos.y.
            ballposition.y = StartPos.y + mfHeightY * _AnimationCurveDirY.Evaluate(mfTime);
            if (mFlickObject)
            {
                mFlickObject.transform.position = ballposition;
            }
        }
        if (GameManager._instance._GameState != eGameState.eRunning)
        {
            return;
        }
        if (GameManager._instance.InputControlState == eInputControlState.Deactivate)
        {
            return;
        }
        switch (meInputState)
        {
            case geInputState.None:
                break;
            case geInputState.Idle:
                {
                    if (GameManager._instance._bIsLeavePopupActived)
                    {
                        return;
                    }
                    // Detecting MouseDown.
                    if (Input.GetMouseButtonDown(0) && !GameManager._instance._IsPopUpActivated)
                    {

                        // If user clicked on upperpart of the screen return.
                        if (Input.mousePosition.y > Screen.height / 1.3f)
                        {
                            return;
                        }

                        if (FingerSwipeParticleRef != null)
                        {
                            Destroy(FingerSwipeParticleRef);
                        }

                        _tCrossHair.position = mControlPlane.position;

                        Vector3 tFlickObjScreenPos = mUserCamera.GetComponent<Camera>().WorldToScreenPoint(_tFlickObject.position);
                        Vector3 tActualTouchPos = Input.mousePosition;

                        mRay = mUserCamera.GetComponent<Camera>().ScreenPointToRay(tActualTouchPos);

                        if (Physics.Raycast(mRay, out hit, Mathf.Infinity, _ControlPlaneLayer))
                        {
                            Vector3 tTouchedPos = mUserCamera.GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition);

                            // A swipe starts only within 180 pixels of the ball at 720 pixels of
                            // height, scaled with screen height: 360 pixels on a 1440-pixel-tall
                            // screen.
                            if (Vector3.Distance(tActualTouchPos, tFlickObjScreenPos) < (180 * (Screen.height / 720.0f)))
                            {
                                // Start, end and last-frame points all begin at the touch, so the
                                // swipe starts with zero length.
                                mv3StartPoint = hit.point;
                                mv3BallThrowPos = mv3StartPoint;
                                mv3EndPoint = mv3StartPoint;

                                if (!GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
                                {
                                    GameManager._instance._PlayerProfilerHandlerRef.NoOfThrowInSession++;
                                }

                                // Moves the crosshair 70% of the way from the touch toward where
                                // it stood and keeps the other 30% as mOffSet.
                                mOffSet = _tCrossHair.position - mv3StartPoint;
                                _tCrossHair.position = mv3StartPoint + mOffSet * 0.7f;
                                mOffSet = mOffSet * 0.3f;

                                mIsReachedMaxDistance = false;
                                GameManager._instance._TurnToMakeThrow = eTurnToMakeThrow.Player;

                                FingerSwipeParticleRef = Instantiate(_FingerSwipeParticle);
                                FingerSwipeParticleRef.transform.position = mv3StartPoint;
                                InitInputState(geInputState.Hold);
                            }
                        }
                    }
                }
                break;

            case geInputState.Hold:
                {
                    if (Input.GetMouseButton(0))
                    {
                        // Uses Camera.main here, while the Idle state uses mUserCamera.
                        mRay = Camera.main.ScreenPointToRay(Input.mousePosition);

                        if (Physics.Raycast(mRay, out hit, Mathf.Infinity, _ControlPlaneLayer))
                        {
                            // The end point overshoots the finger by 10%: a hit 1 unit from the
                            // start gives an end point 1.1 units away.
                            mv3EndPoint = mv3StartPoint + 1.10f * (hit.point - mv3StartPoint);
                            FingerSwipeParticleRef.transform.position = hit.point;
                            _tCrossHair.position = mv3EndPoint;
                            if (GameManager._instance._PlayControl != PlayControl.eNormalControl)
                            {
                                if (mv3EndPoint.y > mv3StartPoint.y)
                                {
                                    // In flick control only, ForceFactorial is the swipe length as
                                    // a fraction of the max cut-off, and only upward swipes update
                                    // it.
                                    ForceFactorial = (mv3EndPoint - mv3StartPoint).magnitude / mfMaxCoutLim;
                                }
                            }
                        }
                    }
                    // Runs every frame in Hold, even without a touch, so the progress bar always
                    // shows the current swipe length.
                    switch (GameManager._instance._GameMode)
                    {
                        case eGameMode.Arcade:
                            {
                                if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
                                {
                                    UIHandler.Instance._TutorialGamePlayUIManager.SetForceProgressBarValue((mv3EndPoint - mv3StartPoint).magnitude);
                                }
                                else
                                {
                                    UIHandler.Instance._QuickPlayUIManagerRef.SetForceProgressBarValue((mv3EndPoint - mv3StartPoint).magnitude);

                                }
                            }
                            break;
                        case eGameMode.PlayWinCash:
                        case eGameMode.Play1On1:
                            {
                                UIHandler.Instance._MultiPlayerGamePlayRef.SetForceProgressBarValue((mv3EndPoint - mv3StartPoint).magnitude);
                            }
                            break;
                        case eGameMode.PlayWithFriends:
                            break;
                        default:
                            break;
                    }
                    // Releases automatically once the end point is at a height of 8 or more and
                    // has moved neither up nor right since the previous frame.
                    if (mv3EndPoint.y >= 8 && (mv3EndPoint.y - mv3BallThrowPos.y) <= 0 && (mv3EndPoint.x - mv3BallThrowPos.x) <= 0)
                    {
                        mIsReachedMaxDistance = true;
                        MouseUpActions();
                    }
                    // Keeps this frame's end point for the comparison on the next frame.
                    mv3BallThrowPos = mv3EndPoint;
                    // A swipe longer than 1.5 times the max cut-off releases at once; the flag
                    // keeps a button-up on the same frame from releasing again.
                    if ((mv3EndPoint - mv3StartPoint).magnitude > mfMaxCoutLim * 1.5f)
                    {
                        mIsReachedMaxDistance = true;
                        MouseUpActions();
                    }
                    if (Input.GetMouseButtonUp(0) && !mIsReachedMaxDistance)
                    {
                        MouseUpActions();

                    }
                }
                break;
            case geInputState.Throw:
                {
                    // Once the throw starts, the cup-rearrange and reset-pattern buttons are
                    // switched off.
                    switch (GameManager._instance._GameMode)
                    {
                        case eGameMode.Arcade:
                            {
                                if (!GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
                                {
                                    UIHandler.Instance._QuickPlayUIManagerRef.SetRearrangeCupsButtonStatus(false);
                                }
                            }
                            break;
                        case eGameMode.PlayWinCash:
                        case eGameMode.Play1On1:
                            {
                                UIHandler.Instance._MultiPlayerGamePlayRef.DisableResetPatternsButton();
                            }
                            break;
                        case eGameMode.PlayWithFriends:
                            break;
                        default:
                            break;
                    }
                    if (mPlayer != null)
                    {
                        mPlayer.transform.name = "SelectedBall";
                        mFlickObject.GetComponent<Renderer>().enabled = true;
                        // tNormal starts as the camera's right vector, and GetVelocity then
                        // rotates it.
                        tNormal = mUserCamera.right;
                        GetVelocity();
                    }
                    // Gives the swipe trail 0.25 s to fade before it is removed.
                    Destroy(FingerSwipeParticleRef, 0.25f);
                    InitInputState(geInputState.Relax);
                }                
                break;

            case geInputState.Relax:
                {
                    // Relax lasts one frame: it drops to None, stops the multiplayer timers and
                    // hides the tutorial.
                    InitInputState(geInputState.None);
                    StopPlayerTimers();
                    if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
                    {
                        if (UIHandler.Instance._TutorialGamePlayUIManager)
                        {
                            UIHandler.Instance._TutorialGamePlayUIManager.DisableTutorial();
                        }
                    }
                }
                break;
        }
    }

    void LateUpdate()
    {
        if (GameManager._instance._GameState == eGameState.eRunning)
        {
            switch (CameraMovement)
            {
                case eCameraMovement.Forward:
                    {
                        if (mPlayer)
                        {
                            // Eases toward the ball each frame until the camera's z reaches -9.8,
                            // then stops the forward move.
                            if (UserCam.transform.position.z < -9.8f)
                            {
                                UserCam.transform.position = GetCameraPos(UserCam.transform.position, mPlayer.transform.position, 1.25f);
                            }
                            else
                            {
                                CameraMovement = eCameraMovement.None;
                            }
                        }
                    }
                    break;

                case eCameraMovement.Reverse:
                    {
                        // MoveTowards returns the target exactly once it is within one step, so
                        // the equality check below ends the move at 4 units per second.
                        UserCam.transform.position = Vector3.MoveTowards(UserCam.transform.position, mv3CamInitialPos, 4 * Time.deltaTime);
                        if (UserCam.transform.position.Equals(mv3CamInitialPos))
                        {
                            if (GameManager._instance.isPreviousBounceShot)
                            {
                                GameManager._instance.isPreviousBounceShot = false;
                            }
                            CameraMovement = eCameraMovement.None;
                            // The tutorial overlay comes back only once the camera is home again.
                            if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
                            {
                                if (UIHandler.Instance._TutorialGamePlayUIManager)
                                {
                                    UIHandler.Instance._TutorialGamePlayUIManager.EnableTutorial();

                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            switch (_StepShotCamMovement)
            {
                case eStepShotCamMovement.Forward:
                    {
                        // Position and Euler angles each ease toward the top camera, one component
                        // at a time.
                        UserCam.transform.position = GetCameraPos(UserCam.transform.position, _TopCamera.position, 1.75f);
                        UserCam.transform.eulerAngles = GetCameraPos(UserCam.transform.eulerAngles, _TopCamera.eulerAngles, 1.75f);
                        if (UserCam.transform.position.Equals(_TopCamera.position))
                        {
                            _StepShotCamMovement = eStepShotCamMovement.None;
                        }
                    }
                    break;
                case eStepShotCamMovement.Reverse:
                    {
                        UserCam.transform.position = Vector3.MoveTowards(UserCam.transform.position, mv3CamInitialPos, 2 * Time.deltaTime);
                        // Angles move at 33 degrees per second and position at 2 units per second.
                        // The angles are then snapped to their starting values when the position
                        // arrives.
                        UserCam.transform.eulerAngles = Vector3.MoveTowards(UserCam.transform.eulerAngles, mUserCamInitialEulerAngles, 33f * Time.deltaTime);
                        if (CameraMovement != eCameraMovement.None)
                        {
                            // The step-shot return takes over the camera by cancelling any
                            // ordinary camera move.
                            CameraMovement = eCameraMovement.None;
                        }
                        if (UserCam.transform.position.Equals(mv3CamInitialPos))
                        {
                            _StepShotCamMovement= eStepShotCamMovement.None;
                            UserCam.transform.eulerAngles = mUserCamInitialEulerAngles;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only the two multiplayer modes have timers to stop.
    /// </summary>
    private void StopPlayerTimers()
    {
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.PlayWinCash:
            case eGameMode.Play1On1:
                {
                    UIHandler.Instance._MultiPlayerGamePlayRef.StopTimer();
                }
                break;
            case eGameMode.PlayWithFriends:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves a fraction speed × multiplier × deltaTime of the remaining gap. At 50 fps with
    /// multiplier 1.25, that is 1.5 × 1.25 × 0.02 = 3.75% per frame, so the move slows as it nears
    /// the target.
    /// </summary>
    Vector3 GetCameraPos(Vector3 pStart, Vector3 pEnd, float pSpeedMultiplier)
    {
        float cameraSpeedWS = mCameraMovingSpeed * pSpeedMultiplier * Time.deltaTime;

        return pStart + (pEnd - pStart) * cameraSpeedWS;
    }

    /// <summary>
    /// While a step-shot camera move is running it stays in charge and the ordinary move is
    /// cleared. Otherwise the camera starts its reverse move home. Both paths reset the control
    /// plane.
    /// </summary>
    private void ResetCamera()
    {
        if (_StepShotCamMovement != eStepShotCamMovement.None)
        {
            CameraMovement = eCameraMovement.None;
            RestControlPlane();
        }
        else
        {
            CameraMovement = eCameraMovement.Reverse;
            RestControlPlane();
        }
    }

    /// <summary>
    /// Accepts only upward swipes longer than the min cut-off; anything else goes back to Idle and
    /// keeps the ball.
    /// </summary>
    private void MouseUpActions()
    {
        mfTouchPosDiff = (mv3EndPoint - mv3StartPoint).magnitude;

        if (mv3EndPoint.y > mv3StartPoint.y && (mv3EndPoint - mv3StartPoint).magnitude > mfMinCoutLim)
        {

            // Very long swipes are clamped to the max cut-off, and beyond 0.32 only 40% of the
            // excess counts. For example, 0.82 becomes 0.32 + 0.5 × 0.4 = 0.52.
            if (mfTouchPosDiff > mfMaxCoutLim * 1.5f)
            {
                mfTouchPosDiff = mfMaxCoutLim;
            }
            else if (mfTouchPosDiff > 0.32f)
            {
                mfTouchPosDiff = 0.32f + (mfTouchPosDiff - 0.32f) * 0.4f;
            }
            // The sign of this triple product decides which side of the plane's right axis the
            // swipe direction falls on: one side throws and the other returns to Idle.
            if (Vector3.Dot(Vector3.Cross((mv3EndPoint - mv3StartPoint).normalized, mControlPlane.right), -mControlPlane.forward) > 0)
            {
                InitInputState(geInputState.Throw);
            }
            else
            {
                InitInputState(geInputState.Idle);
            }
            // In both accepted cases the ball is queued for removal and control activation is
            // reported, even when the state goes back to Idle.
            CustomDestroy(mPlayer.gameObject);
            GameManager._instance.setControlActivationStatus(true);
        }
        else
        {
            InitInputState(geInputState.Idle);
        }
    }

    private void CustomDestroy(GameObject obj)
    {
        if (obj != null)
        {
            // The 2-second delay lets the thrown ball fly and land before it is removed.
            Destroy(obj.gameObject, 2f);
        }
    }

    public void OnInputControlReset()
    {
        if (mPlayer)
        {
            Destroy(mPlayer);
        }
        InitInputState(geInputState.None);
    }

    public void DisableHand()
    {
        _HandRef.gameObject.SetActive(false);
        GameManager._instance._ISHandEnabled = false;
    }

    /// <summary>
    /// The hand object stays active on both turns. On the AI's turn only its renderer is hidden,
    /// the AI ball replaces the player's and the camera is reset.
    /// </summary>
    public void EnableHand()
    {
        GameManager._instance._ISHandEnabled = true;
        if (GameManager._instance._TurnToMakeThrow == eTurnToMakeThrow.Player)
        {
            _HandRef.gameObject.SetActive(true);
            mHandRenderrer.enabled = true;
            _tAIFlickObj.gameObject.SetActive(false);
            _tFlickObject.gameObject.SetActive(true);
        }
        else
        {
            _HandRef.gameObject.SetActive(true);
            mHandRenderrer.enabled = false;
            _tFlickObject.gameObject.SetActive(false);
            _tAIFlickObj.gameObject.SetActive(true);
            ResetCamera();
        }
    }

    public void DisableAIBall()
    {
        _tAIFlickObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns the swipe into a launch force and a predicted landing point, then hands them to
    /// GetNearObjects.
    /// </summary>
    private void GetVelocity()
    {
        tFlickDir = (mv3EndPoint - mv3StartPoint);

        Vector3 mUpVec = mUserCamera.up;

        // Bends the swipe toward the camera's up axis by the correction factor for the current
        // play control.
        tFlickDir = Maths.VectorCorrection(tFlickDir, mUpVec, mUserCamera.forward, mfDirCorrectioFactor);

        float mCorrectionAngle = Vector3.Angle(mUserCamera.up, tFlickDir);

        // The sign of this product says on which side of camera up the swipe points, which sets
        // the direction of tNormal's rotation; a swipe exactly along up leaves tNormal unrotated.
        if (Vector3.Dot(mUserCamera.forward, Vector3.Cross(tFlickDir, mUserCamera.up)) > 0)
        {
            tNormal = Quaternion.AngleAxis(mCorrectionAngle, -mUserCamera.forward) * tNormal;
        }
        else if (Vector3.Dot(mUserCamera.forward, Vector3.Cross(tFlickDir, mUserCamera.up)) < 0)
        {
            tNormal = Quaternion.AngleAxis(mCorrectionAngle, mUserCamera.forward) * tNormal;
        }

        // Reads the _PlayerBall template's position, not the spawned ball's.
        mv3FlickObjPos = _PlayerBall.transform.position;
        // Both vectors tilt about the camera's right axis by the angle between camera up and the
        // ball-to-target line.
        tNormal = Quaternion.AngleAxis(Vector3.Angle(mv3TargetObjPos - mv3FlickObjPos, mUserCamera.up), mUserCamera.right) * tNormal;
        tFlickDir = Quaternion.AngleAxis(Vector3.Angle(mv3TargetObjPos - mv3FlickObjPos, mUserCamera.up), mUserCamera.right) * tFlickDir;

        float fAngle = Vector3.Angle(Vector3.up, mv3TargetObjPos - mv3FlickObjPos);
        // If the ball-to-target line is 80 degrees from world up, the plane angle is 10 degrees.
        mfPlaneAngle = 90 - fAngle;

        velocity = Projectile.InclinedPlaneVelocity(tFlickDir, tNormal, mfPlaneAngle, mfProjectileAngle, Vector3.Distance(mv3TargetObjPos, mv3FlickObjPos), Mathf.Abs(Physics.gravity.y));

        // Scales the compressed swipe by 5.25 and the sensitivity, with a floor of 3. For example,
        // 0.52 × 5.25 × 1 = 2.73 is raised to 3.
        mfTouchPosDiff *= 5.25f * _FlickSensitiviey;

        if (mfTouchPosDiff <= 3)
        {
            mfTouchPosDiff = 3f;
        }

        // Only the direction of the computed velocity is kept; the swipe alone sets the force's
        // size.
        mForce = mfTouchPosDiff * velocity.normalized;

        // fVel equals the force size and fDist is the fall time from the ball's height above the
        // table. Their product, shifted by -11.1, is the predicted z. For example, a height of
        // 0.49 gives a time of 0.316, and a force of 3 gives z = -11.1 + 0.949 = -10.15.
        float fVel = Mathf.Sqrt(mForce.x * mForce.x + mForce.y * mForce.y + mForce.z * mForce.z);
        float fDist = Mathf.Sqrt(2 * (mFlickObject.transform.position.y - _TableRef.position.y) / 9.8f);
        float fOffSetZ = fVel * fDist;
        fOffSetZ = -11.1f + fOffSetZ;

        // The predicted x scales with the sideways part of the direction, and the height is fixed
        // at 1.9.
        Vector3 v3CenterPos = new Vector3(2.1f * velocity.normalized.x, 1.9f, fOffSetZ);

        GetNearObjects(v3CenterPos, 0.06f);
    }

    void GetNearObjects(Vector3 pCenter, float pRadius)
    {
        if (GameManager._instance.isGameinBackground)
        {
            return;
        }
        bool isInTutorial = GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus;
        if (isInTutorial)
        {
            // The tutorial probes with three times the radius: 0.18 instead of 0.06.
            pRadius *= 3f;
        }
        NearbyObjects.Clear();
        Collider[] colliders = Physics.OverlapSphere(pCenter, pRadius);
        foreach (Collider collider in colliders)
        {
            // Only colliders whose name contains "Sphere" count as cup targets.
            if (collider.name.Contains("Sphere"))
            {
                NearbyObjects.Add(collider.gameObject);
            }
        }
        if (NearbyObjects.Count > 0)
        {
            // Takes the first collider returned, which is not necessarily the nearest.
            mNearObjPos = NearbyObjects[0].transform.position;
            // The distance below equals (1 − _CorrectionFactor) times the cup's distance from the
            // probe center. For example, with a factor of 0.5, a cup 0.05 away leaves 0.025, which
            // is under the normal threshold and counts as a hit.
            mPos = pCenter + _CorrectionFactor * (mNearObjPos - pCenter);

            float fDist = Vector3.Distance(mNearObjPos, mPos);
            float valueToCheck = 0;
            if(isInTutorial)
            {
                valueToCheck = 1f;
            }
            else
            {
                valueToCheck = 0.03163891f;
            }
            // A hit turns into a scripted flight only on the player's turn; otherwise the ball is
            // thrown with physics.
            if (fDist <= valueToCheck && GameManager._instance._TurnToMakeThrow == eTurnToMakeThrow.Player)
            {
                _HitCup = NearbyObjects[0];
                DisableHand();

                _flag = true;
                if (isInTutorial)
                {
                    // In the tutorial the ball flies straight to the cup; otherwise it flies to
                    // the corrected point.
                    SetBallMovement(true, NearbyObjects[0].transform.position);
                }
                else
                {
                    SetBallMovement(true, mPos);

                }
                // The camera follows only when the current player ID is 0.
                if (GameManager._instance._PlayersDataRef.GetCurrentPlayerID == 0)
                {
                    CameraMovement = eCameraMovement.Forward;
                }

            }
            else
            {
                ApplyVelocity(mFlickObject, mForce);
            }
        }
        else
        {
            ApplyVelocity(mFlickObject, mForce);
        }
    }

    /// <summary>
    /// Stores the end point and hit flag before any early return, so DelayToActivateAI can replay
    /// the shot later. Nothing is spawned once the player has won.
    /// </summary>
    public void ActivateAIControl(Vector3 pEndPoint, bool pIsHit)
    {
        if (GameManager._instance.isGameinBackground)
        {
            return;
        }
        mv3EndPoint = pEndPoint;
        mIsAIHit = pIsHit;
        if (GameManager._instance._GameState == eGameState.ePlayerWin)
        {
            return;
        }
        if (pIsHit)
        {
            // A hit spawns the ball at the AI spot and animates it straight to pEndPoint.
            mPlayer = Instantiate(_PlayerBall);
            mPlayer.transform.position = _tAIFlickObj.position;
            ActivateUserControl(mPlayer.transform, UserCam.transform, _tTargetPos.position);

            mPlayer.transform.name = "SelectedBall";
            mFlickObject.GetComponent<Renderer>().enabled = true;
            tNormal = mUserCamera.right;
            mPos = pEndPoint;
            DisableHand();
            SetBallMovement(true, mPos);
            InitInputState(geInputState.None);
            UIHandler.Instance._MultiPlayerGamePlayRef.StopTimer();
        }
        else
        {
            GameManager._instance.setControlActivationStatus(true);

            mPlayer = Instantiate(_PlayerBall);

            mPlayer.transform.position = _tAIFlickObj.position;
            ActivateUserControl(mPlayer.transform, UserCam.transform, _tTargetPos.position);
            // A miss runs the normal release test on the stored end point against whatever
            // mv3StartPoint holds.
            MouseUpActions();

        }
        _flag = true;
    }

    /// <summary>
    /// Spawns a ball at the AI spot in the two multiplayer modes and at the player spot otherwise,
    /// and hides the AI ball in both cases.
    /// </summary>
    public GameObject GetOtherPlayerObject()
    {
        GameObject playerInstance = Instantiate(_PlayerBall);
        DisableAIBall();
        if (GameManager._instance._GameMode == eGameMode.PlayWinCash || GameManager._instance._GameMode == eGameMode.Play1On1)
        {
            playerInstance.transform.position = _tAIFlickObj.transform.position;
        }
        else
        {
            playerInstance.transform.position = _tFlickObject.transform.position;
        }
        return playerInstance;
    }
    private void ApplyVelocity(Transform pFlickObj, Vector3 pForce)
    {
        if (GameManager._instance.isGameinBackground)
        {
            return;
        }
        switch (GameManager._instance._TurnToMakeThrow)
        {
            case eTurnToMakeThrow.AI:
                // On the AI's turn the z of the force is negated, so the ball travels the other
                // way along the table.
                FlickObject(pFlickObj, new Vector3(pForce.x, pForce.y, -pForce.z));
                break;
            case eTurnToMakeThrow.Player:
                FlickObject(pFlickObj, pForce);
                CameraMovement = eCameraMovement.Forward;
                break;
        }
        // Set, and the hand hidden, even when the turn is neither AI nor Player and no force was
        // applied.
        _flag = true;
        DisableHand();
    }

    private void ApplyAIVelocity()
    {
        DisableHand();
        SetBallMovement(true, mPos);
        InitInputState(geInputState.None);
        UIHandler.Instance._MultiPlayerGamePlayRef.StopTimer();
    }

    /// <summary>
    /// Launches a pending AI shot at once when mIsAIDirectShot is set; otherwise it waits 1 s of
    /// scaled time, which is 1.25 s at a timeScale of 0.8.
    /// </summary>
    public void ActivateInputController()
    {
        GameManager._instance._bIsLeavePopupActived = false;
        if (mIsAIDirectShot)
        {
            ApplyAIVelocity();
        }
        else
        {
            // Invoke finds the method by its name, so renaming DelayToActivateAI breaks this call.
            Invoke("DelayToActivateAI", 1f);
        }
        mIsAIDirectShot = false;
    }

    public void OnGameRestart()
    {
        if (mPlayer)
        {
            Destroy(mPlayer);
        }
        // Moves mUserCamera, not UserCam, back to the recorded home position.
        mUserCamera.transform.position = mv3CamInitialPos;
        CameraMovement = eCameraMovement.None;        
    }

    public void ResetUserCameraPos()
    {
        UserCam.transform.position = mv3CamInitialPos;
        Quaternion rotation = Quaternion.identity;
        rotation.eulerAngles = new Vector3(20, 0, 0);
        // Snaps to a fixed 20-degree pitch rather than the rotation recorded in Start.
        UserCam.transform.eulerAngles = rotation.eulerAngles;
        CameraMovement = eCameraMovement.None;
        _StepShotCamMovement = eStepShotCamMovement.None;
    }

    void DelayToActivateAI()
    {
        if (GameManager._instance.isGameinBackground)
        {
            return;
        }
        ActivateAIControl(mv3EndPoint, mIsAIHit);
    }

    public void ScriptStatus(bool pStatus)
    {
        this.enabled = pStatus;
    }

    public void ResetCameraPos()
    {
        ResetCamera();
    }
}

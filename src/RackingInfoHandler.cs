/*
 * Routes racking-progress updates to the slider that matches the game mode and side. Sliders must
 * first be registered through the two Initilize methods. StepUp advances the local player's slider
 * and OpponentRackingStepUp the opponent's. ResetRackingInfo resets both sides or, in overtime,
 * moves them to the overtime position.
 */
using UnityEngine;

public class RackingInfoHandler : MonoBehaviour {

    private RakingInfoSlider _AIModeSlider;
    private RakingInfoSlider _ONlineModeSlider;

    private RakingInfoSlider _OpponentAIModeSlider;
    private RakingInfoSlider _OpponentONlineModeSlider;

    private RakingInfoSlider _ArcadeSlider;

    /// <summary>
    /// Set by an arcade reset so that the next arcade StepUp is skipped once instead of advancing
    /// the fresh slider.
    /// </summary>
    private bool isArcadeReset;
    #region Public Functions

    /// <summary>
    /// Sets Reference for Sliders
    /// </summary>
    /// <param name="RackingInfoSlidersRef"></param>
    public void InitilizeSliders(RakingInfoSlider[] RackingInfoSlidersRef)
    {
        // Expects at least four entries, ordered player AI, player online, opponent AI, opponent
        // online. A null entry leaves the earlier reference in place.
        if(RackingInfoSlidersRef[0] != null)
        {
            _AIModeSlider = RackingInfoSlidersRef[0];
        }

        if (RackingInfoSlidersRef[1] != null)
        {
            _ONlineModeSlider = RackingInfoSlidersRef[1];
        }

        if (RackingInfoSlidersRef[2] != null)
        {
            _OpponentAIModeSlider = RackingInfoSlidersRef[2];
        }

        if (RackingInfoSlidersRef[3] != null)
        {
            _OpponentONlineModeSlider = RackingInfoSlidersRef[3];
        }
    }

    public void InitilizeArcadeSlider(RakingInfoSlider mArcadeSlider)
    {
        _ArcadeSlider = mArcadeSlider;
    }

    public void StepUp()
    {
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.Arcade:
                // Clears the flag and returns, so only one step is skipped after each reset.
                if (isArcadeReset)
                {
                    isArcadeReset = false;
                    return;
                }
                _ArcadeSlider.StepUpBG();
                break;
            // PlayWinCash and Play1On1 share the AI slider, and PlayWithFriends uses the online
            // one.
            case eGameMode.PlayWinCash:
                _AIModeSlider.StepUpBG();
                break;
            case eGameMode.Play1On1:
                _AIModeSlider.StepUpBG();
                break;
            case eGameMode.PlayWithFriends:
                _ONlineModeSlider.StepUpBG();
                break;
        }
    }
    public void OpponentRackingStepUp()
    {
        // Arcade has no case here, so calls in that mode change nothing.
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.PlayWinCash:
                _OpponentAIModeSlider.StepUpBG();
                break;
            case eGameMode.Play1On1:
                _OpponentAIModeSlider.StepUpBG();
                break;
            case eGameMode.PlayWithFriends:
                _OpponentONlineModeSlider.StepUpBG();
                break;
        }
    }

    public void ResetRackingInfo()
    {
        switch (GameManager._instance._GameMode)
        {
            case eGameMode.Arcade:
                    isArcadeReset = true;
                    _ArcadeSlider.ResetBG();
                break;
            case eGameMode.PlayWinCash:
                // In overtime, both sliders move to the overtime position instead of being reset.
                if(GameManager._instance._GameRunningType == eGameRunningType.OverTime)
                {
                    _AIModeSlider.SetPositionForOverTimeMode();
                    _OpponentAIModeSlider.SetPositionForOverTimeMode();
                }
                else
                {
                    _AIModeSlider.ResetBG();
                    _OpponentAIModeSlider.ResetBG();
                }
                break;
            case eGameMode.Play1On1:
                if (GameManager._instance._GameRunningType == eGameRunningType.OverTime)
                {
                    _AIModeSlider.SetPositionForOverTimeMode();
                    _OpponentAIModeSlider.SetPositionForOverTimeMode();
                }
                else
                {
                    _AIModeSlider.ResetBG();
                    _OpponentAIModeSlider.ResetBG();
                }
                break;
            case eGameMode.PlayWithFriends:
                if (GameManager._instance._GameRunningType == eGameRunningType.OverTime)
                {
                    _ONlineModeSlider.SetPositionForOverTimeMode();
                    _OpponentONlineModeSlider.SetPositionForOverTimeMode();
                }
                else
                {
                    _ONlineModeSlider.ResetBG();
                    _OpponentONlineModeSlider.ResetBG();
                }
                break;
        }
    }
    #endregion
}

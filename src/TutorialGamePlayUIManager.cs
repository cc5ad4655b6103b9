/*
 * Drives a guided practice round: ChangeControl is a step machine that spawns cups at the
 * inspector positions, switches which swipe hint is shown and re-enables input, and OnCupHit runs
 * the next step one second after each hit. Start registers this manager with UIHandler, runs the
 * first step after 0.1 s and changes the info text after 3 s. Other code uses the public methods
 * to drive the force bar, show or hide the shuffle prompts and toggle the current swipe hint.
 * After four cleared cups, or when Skip is pressed, it resets the camera, clears the tutorial flag
 * and switches to the quick-play screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialGamePlayUIManager : GuiItemsManagerExtended
{
    [SerializeField]
    private GameObject _Hand;

    [SerializeField]
    private GameObject _HandPres;

    [SerializeField]
    private GameObject _RearrangeCupsButton;

    [SerializeField]
    private GameObject _SliderGlowBg;

    [SerializeField]
    private GameObject _SliderGreenBG;

    [SerializeField]
    private Image _ForceProgressBar;

    [SerializeField]
    private GameObject LowIndicator;

    [SerializeField]
    private GameObject MaxIndicator;

    [SerializeField]
    private Text _InfoText;

    [SerializeField]
    private GameObject StrightSwipe;

    [SerializeField]
    private GameObject leftSwipe;

    [SerializeField]
    private GameObject rightSwipe;

    [SerializeField]
    private GameObject _ArrowLow;

    [SerializeField]
    private GameObject _ArrowHigh;


    public GameObject Cup;
    int totalClearedCups;

    /// <summary>
    /// Needs at least four entries: index 0 for the front cup, 1 for the back cup, 2 and 3 for the
    /// two edge cups.
    /// </summary>
    [SerializeField]
    Vector3[] Positions;

    enum eCupPos
    {
        None,
        Front,
        Back,
        Edges
    };

    eCupPos CupPos = eCupPos.None;

    /// <summary>
    /// Current swipe hint: 0 straight, 1 left, 2 right; set by ChangeControl and read by
    /// EnableTutorial and DisableTutorial.
    /// </summary>
    int handID;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Tutorial GamePlay");
        Invoke("ChangeText", 3);

        UIHandler.Instance._TutorialGamePlayUIManager = this;

        // The hand is shown only while the profile's tutorial flag is still true.
        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
        {
            _Hand.SetActive(true);
        }

        Invoke("ChangeControl", 0.1f);
    }

    void ChangeText()
    {
        _InfoText.text = "SWIPE UPTO THE GREEN MARK";
    }

    /// <summary> used to handle on item click events </summary>
    /// <param name="pItem">item to perform the action</param>
    public override void OnSelectedEvent(GUIItem pItem)
    {
        if (mbAnimating)
            return;

        SoundManager.Instance.PlaySFX("ButtonClick");

        switch (pItem.name)
        {
            case ("RearrangeBut"):
                _RearrangeCupsButton.gameObject.SetActive(false);
                _SliderGlowBg.SetActive(false);
                _SliderGreenBG.SetActive(false);

                // Clearing the flag here means later ActivateShuffle calls no longer show the
                // press hint.
                if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
                {
                    _HandPres.SetActive(false);
                    GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus = false;
                }
                break;
            case ("SkipButton"):
                SkipTutorial();
                break;
            default:
                break;
        }
    }

    public void SetForceProgressBarValue(float pValue)
    {
        // Unity clamps fillAmount to 0..1, so the bar is full from about 0.53 upward; e.g. 0.4
        // gives 0.75.
        _ForceProgressBar.fillAmount = pValue * 1.875f;
    }

    public void ActivateShuffle(bool pStatus)
    {
        // The slider highlights and the rearrange button are shown or hidden together; the press
        // hint follows only while the tutorial flag is true.
        _SliderGlowBg.SetActive(pStatus);
        _SliderGreenBG.SetActive(pStatus);
        _RearrangeCupsButton.gameObject.SetActive(pStatus);

        if (GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus)
        {
            _HandPres.SetActive(pStatus);
        }
    }

    public void DisableTutorial()
    {
        // Only the Image component is toggled, so the hint object stays active and EnableTutorial
        // can show it again.
        switch (handID)
        {
            case 0:
                StrightSwipe.GetComponent<Image>().enabled = false;
                break;
            case 1:
                leftSwipe.GetComponent<Image>().enabled = false;
                break;
            case 2:
                rightSwipe.GetComponent<Image>().enabled = false;
                break;
            default:
                break;
        }
    }

    public void EnableTutorial()
    {
        switch (handID)
        {
            case 0:
                StrightSwipe.GetComponent<Image>().enabled = true;
                break;
            case 1:
                leftSwipe.GetComponent<Image>().enabled = true;
                break;
            case 2:
                rightSwipe.GetComponent<Image>().enabled = true;
                break;
            default:
                break;
        }
    }

    public void OnCupHit()
    {
        Invoke("ChangeControl", 1f);
    }

    void ChangeControl()
    {
        GameObject newCup = null;

        // Trace: None spawns one cup; the first hit moves to Front (count 1) and spawns the back
        // cup; the second to Back (2), spawning both edge cups; the third to Edges (3, input
        // re-enabled); the fourth stays in Edges and reaches 4, which ends the tutorial.
        switch (CupPos)
        {
            case (eCupPos.None):
                handID = 0;
                StrightSwipe.SetActive(true);

                newCup = Instantiate(Cup);
                newCup.transform.position = Positions[0];
                CupPos = eCupPos.Front;
                GameManager._instance.GetInputControlRef.ActivateControl();
                LowIndicator.SetActive(true);
                break;
            case (eCupPos.Front):
                _ArrowLow.SetActive(false);
                _ArrowHigh.SetActive(true);
                totalClearedCups++;
                newCup = Instantiate(Cup);
                newCup.transform.position = Positions[1];
                CupPos = eCupPos.Back;
                LowIndicator.SetActive(false);
                MaxIndicator.SetActive(true);
                GameManager._instance.GetInputControlRef.ActivateControl();
                break;
            case (eCupPos.Back):
                handID = 1;
                StrightSwipe.SetActive(false);
                leftSwipe.SetActive(true);
                totalClearedCups++;

                // Both edge cups are spawned in this one step, so Edges is entered twice before
                // the count reaches 4.
                newCup = Instantiate(Cup);
                newCup.transform.position = Positions[2];

                newCup = Instantiate(Cup);
                newCup.transform.position = Positions[3];
                CupPos = eCupPos.Edges;
                GameManager._instance.GetInputControlRef.ActivateControl();
                break;
            case (eCupPos.Edges):
                handID = 2;
                totalClearedCups++;
                leftSwipe.SetActive(false);
                rightSwipe.SetActive(true);

                if (totalClearedCups >= 4)
                {
                    SkipTutorial();
                }
                else
                {
                    GameManager._instance.GetInputControlRef.ActivateControl();
                }
                break;
            default:
                break;
        }
    }

    void SkipTutorial()
    {
        // Camera reset and flag clear happen before the screen switch and GamePlayInit.
        GameManager._instance.GetInputControlRef.ResetCameraPos();
        GameManager._instance._PlayerProfilerHandlerRef.PlayerTutorialStatus = false;
        LoadNewScreen(transform.name, "QuickPlayGameplay", _ScreenManager);
        GameManager._instance.GamePlayInit();
    }
}

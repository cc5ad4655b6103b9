/*
 * Plays a one-shot glow sweep on a UI element, restarted each time the object is enabled. OnEnable
 * puts the RectTransform back at the position taken in Awake and starts the slide. Update moves it
 * toward End_Pos; once it reaches End_Pos on x, a Top glow fades its Image alpha to zero while any
 * other type ends at once. Both paths call MainMenuRef.EffectCompleted and deactivate the object,
 * so the next enable replays the effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlowAnimation : MonoBehaviour
{
    private enum eGlow_Type
    {
        None,
        Top,
        Middle
    }
    [SerializeField]
    private float Speed;
    [SerializeField]
    private float FadeSpeed;
    [SerializeField]
    private eGlow_Type Glow_type;
    [SerializeField]
    private Vector3 Start_Pos;
    [SerializeField]
    private Vector3 End_Pos;
    [SerializeField]
    private bool isStartFading;
    [SerializeField]
    private MainMenuUIManager MainMenuRef;
    public bool isStartAnimation;
    private RectTransform mRectTransform;
    private Color mColor;
    private Image ThisImage;
    private void Awake()
    {
        mRectTransform = GetComponent<RectTransform>();
        // Awake runs before the first OnEnable, so the serialized Start_Pos is replaced by where
        // the element sits in the layout.
        Start_Pos = mRectTransform.localPosition;
    }
    void Update()
    {
        if (isStartAnimation)
        {
            // Speed is a step in local units per frame, not scaled by deltaTime.
            mRectTransform.localPosition = Vector3.MoveTowards(mRectTransform.localPosition, End_Pos, Speed);
            // Only x is tested, so if End_Pos.x is at or left of the start, the sweep ends on its
            // first frame.
            if (mRectTransform.localPosition.x >= End_Pos.x)
            {
                isStartAnimation = false;
                if (Glow_type.Equals(eGlow_Type.Top))
                {
                    mColor = ThisImage.color;
                    isStartFading = true;
                }
                else
                {
                    MainMenuRef.EffectCompleted();
                    gameObject.SetActive(false);
                }
            }

        }
        else if (isStartFading)
        {
            mColor.a = Mathf.MoveTowards(mColor.a, 0f, FadeSpeed * Time.deltaTime);
            ThisImage.color = mColor;
            if (mColor.a.Equals(0f))
            {
                isStartFading = false;
                MainMenuRef.EffectCompleted();
                gameObject.SetActive(false);
            }
        }
    }
    private void OnEnable()
    {
        mRectTransform.localPosition = Start_Pos;
        isStartAnimation = true;
        if (Glow_type.Equals(eGlow_Type.Top))
        {
            ThisImage = GetComponent<Image>();
            ThisImage.color = new Color(ThisImage.color.r, ThisImage.color.g, ThisImage.color.b, 1f);
        }
    }

}

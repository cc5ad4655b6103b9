/*
 * Pulses an Image's alpha while the object is enabled. Time advances by _Speed per second, and the
 * curve's value at that time is added to the alpha read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBGGlowEffect : MonoBehaviour
{
    [SerializeField]
    private float _Speed;
    [SerializeField]
    private AnimationCurve _Curve;
    private Image CurrentImage;
    private Color Imagecolor;
    private Color InitialColor;
    private float mfTime;
    private bool mIsStartGlow;
    void Awake()
    {
        mIsStartGlow = true;
        CurrentImage = GetComponent<Image>();
        Imagecolor = CurrentImage.color;
        InitialColor = Imagecolor; 
    }
    void Update()
    {
        if (mIsStartGlow)
        {
            mfTime += Time.deltaTime * _Speed;
            // mfTime is never reset, so re-enabling continues the curve from where it stopped; the
            // curve's wrap mode decides the values past its last key.
            Imagecolor.a = InitialColor.a + 1f * _Curve.Evaluate(mfTime);
            GetComponent<Image>().color = Imagecolor;
        }
       
    }
    private void OnEnable()
    {
       
        mIsStartGlow = true;
    }
    private void OnDisable()
    {
        mIsStartGlow = false;
    }
}

/*
 * While the attached Outline is enabled, advances a timer by speed each frame and sets the
 * outline's alpha to its starting alpha plus the curve's value at that time.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutLineEffect : MonoBehaviour {

	[SerializeField]
	private float _Speed;
	[SerializeField]
	private AnimationCurve _Curve;
	private float mfTime;
	private Outline border;
	private Color Outlinecolor;
	private Color InitialColor;

	// Use this for initialization
	void Start () 
	{
		border = GetComponent<Outline> ();
		InitialColor = border.effectColor;
		Outlinecolor = InitialColor;
	}

	// Update is called once per frame
	void Update () 
	{
		if (border.enabled) {
			// The timer keeps its value while the outline is disabled, so the curve resumes where
			// it stopped.
			mfTime += Time.deltaTime * _Speed;
			Outlinecolor.a = InitialColor.a+1f * _Curve.Evaluate (mfTime);
			border.effectColor = Outlinecolor;
		}
	}

}

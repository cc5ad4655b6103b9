using UnityEngine;

public enum eAnimationState
{
	Animate,
	Pause,
}

public static class AnimationStateController
{
	public static eAnimationState _eState;
	//This is to speedup/slowDown animations
	public static float _TimeScale = 1f;
}

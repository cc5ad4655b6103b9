/*
 * Sizes this object in Start from the main camera's vertical field of view and the screen's aspect
 * ratio, then scrolls its main texture horizontally each frame by elapsed time.
 */
using UnityEngine;

public class OffsetAnimator : MonoBehaviour 
{
	Renderer rend;
	[SerializeField]
	private float scrollSpeed = 0.8f;

	public OffsetAnimator()
	{

	}

void Start () 
{
	float distance = 0.008f*Mathf.Tan(0.5f*Camera.main.fieldOfView*(float)System.Math.PI/180.0f);
	float scale = distance*UnityEngine.Screen.width/UnityEngine.Screen.height;
	transform.localScale = new Vector3(scale,distance*0.82f,1.0f);

    rend = GetComponent<Renderer>();
}

void Update () 
{
	 // The offset grows without bound, and only its fractional part shows when the texture wraps.
	 float offset = Time.time * scrollSpeed;
	 rend.material.SetTextureOffset ("_MainTex", new Vector2(offset, 0));
}

}

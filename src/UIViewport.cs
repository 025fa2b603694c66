/*
 * Each frame, fits this camera's viewport to the screen rectangle spanned by two world-space
 * corner transforms as seen from a source camera, and sets its orthographic size to fullSize times
 * the rectangle's height fraction.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if(sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if(topLeft != null && bottomRight != null)
		{
			Vector3 tlp = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 brp = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Viewport rects are normalized with the origin at bottom left, so bottomRight
			// supplies y: corners at screen y 600 and 200 on an 800-pixel screen give y 0.25 and
			// height 0.5.
			Rect r = new Rect(tlp.x/Screen.width, brp.y/Screen.height, 
				(brp.x-tlp.x)/Screen.width, 
				(tlp.y-brp.y)/Screen.height);

			// Take the scaling into account
			float scalable = fullSize * r.height;
			
			// Update the properties of the camera
			if(r != mCam.rect) mCam.rect = r;
			if(mCam.orthographicSize != scalable) mCam.orthographicSize = scalable;
		}
	}
}

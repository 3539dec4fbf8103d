using UnityEngine;

/// <summary>
/// A touch button: a touch that begins and ends on its collider reports the click to the
/// handler's OnClick(csButton). While Rotate is set the button keeps turning.
/// </summary>
public class csButton : MonoBehaviour
{
	public int				buttonID;
	public csMobileHelper	handler;
	public bool				Rotate = false;
	public float			fRPS = 0.5f;		// turns per second while Rotate
	private int				fingerID = -1;

	void Update()
	{
		if (Rotate)
			transform.Rotate(Vector3.up, 360f * fRPS * Time.deltaTime);
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began && IsTouched(touch.position))
			{
				fingerID = touch.fingerId;
			}
			else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == fingerID)
			{
				fingerID = -1;
				if (touch.phase == TouchPhase.Ended && handler && IsTouched(touch.position))
					handler.OnClick(this);
			}
		}
	}
	// the nearest collider under the point, through any camera, is this one
	private bool IsTouched(Vector2 posScreen)
	{
		RaycastHit rh;
		foreach (Camera c in Camera.allCameras)
		{
			if (Physics.Raycast(c.ScreenPointToRay(posScreen), out rh, Mathf.Infinity) && rh.collider == collider)
				return true;
		}
		return false;
	}
}

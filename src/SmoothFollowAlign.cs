using UnityEngine;

/// <summary>
/// Camera follow: eases the camera to a spot behind and above its target and keeps it looking at
/// the target.
/// </summary>
public class SmoothFollowAlign : MonoBehaviour
{
	public Transform	target;
	public float		distance = 10f;
	public float		height = 5f;
	public float		damping = 3f;

	void LateUpdate()
	{
		if (!target)
			return;
		Vector3 dst = target.position - target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, dst, Time.deltaTime * damping);
		transform.LookAt(target.position);
	}
}

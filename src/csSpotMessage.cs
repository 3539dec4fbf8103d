using UnityEngine;

/// <summary>
/// A short message shown in front of the main camera for some seconds, with its sound.
/// </summary>
public class csSpotMessage : MonoBehaviour
{
	private float	tLeft;

	public static csSpotMessage Create(csAlarmMessage msg, float tShow)
	{
		GameObject go = new GameObject("SpotMessage");
		if (Camera.main)
		{
			go.transform.parent = Camera.main.transform;
			go.transform.localPosition = new Vector3(0, 2, 6);
		}
		go.AddComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		go.AddComponent<csMsText>().UpdateText(msg.strMessage);
		if (msg.clip != null)
			csSimpleSpotSound.Create(msg.clip);
		csSpotMessage spot = go.AddComponent<csSpotMessage>();
		spot.tLeft = tShow;
		return spot;
	}
	void Update()
	{
		tLeft -= Time.deltaTime;
		if (tLeft < 0)
			Destroy(gameObject);
	}
}

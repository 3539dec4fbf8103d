using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A vertical list of line objects under this transform, laid out top down and scrolled by
/// dragging a touch.
/// </summary>
public class csScrollView1 : MonoBehaviour
{
	public float			fViewHeight = 5f;		// visible height of the list
	private List<Transform>	lines = new List<Transform>();
	private List<float>		heights = new List<float>();
	private float			fScroll = 0;
	private float			fTotal = 0;
	private bool			bDirty = false;

	public GameObject GetLineObject(int nIndex)
	{
		return nIndex < lines.Count ? lines[nIndex].gameObject : null;
	}
	// a line added again keeps its place
	public void AddLine(Transform line, float fHeight)
	{
		int n = lines.IndexOf(line);
		if (n < 0)
		{
			line.parent = transform;
			lines.Add(line);
			heights.Add(fHeight);
		}
		else
			heights[n] = fHeight;
	}
	public void SetDirty()
	{
		bDirty = true;
	}
	void Update()
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Moved)
			{
				fScroll = Mathf.Clamp(fScroll + touch.deltaPosition.y * fViewHeight / Screen.height, 0, Mathf.Max(0, fTotal - fViewHeight));
				bDirty = true;
			}
		}
		if (!bDirty)
			return;
		bDirty = false;
		fTotal = 0;
		for (int i = 0; i < lines.Count; i++)
		{
			lines[i].localPosition = new Vector3(0, fScroll - fTotal, 0);
			fTotal += heights[i];
		}
	}
}

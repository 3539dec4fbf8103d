using UnityEngine;

/// <summary>
/// Base of the game's behaviours: the click, drop and dialog hooks that buttons and dialogs call on
/// their handler, and helpers for texts, animations and GUI placement.
/// </summary>
public class csMobileHelper : MonoBehaviour
{
	// matching types, in the order of their texts from csText.Type.OPT_TYPEMATCHING_MOVE
	public enum TypeMatching
	{
		MOVE_DEST,		// computer only
		MATCH_ELO,		// user or computer, by rating
		MATCH_SIM,		// user only
	};
	public static bool			bMusic = true;
	public static bool			bEffect = true;
	public const float			DefaultScreenHeight = 640f;	// GUI height that SetGUIMatrix scales to the screen

	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	// from csButton
	public virtual void OnClick(csButton button)
	{
	}
	// from csSimpleButton: true when the click was taken
	public virtual bool OnClick(int idButton, object param)
	{
		return false;
	}
	public virtual bool isDraggable(int idButton, object param)
	{
		return true;
	}
	public virtual bool OnDrop(int idButton, object param)
	{
		return false;
	}
	public virtual void OnDropCancel(int idButton, object param)
	{
	}
	// from csDialog: true closes the dialog
	public virtual bool OnDlgReturn(csDialog dialog)
	{
		return true;
	}

	public static void setText(Transform t, string strText)
	{
		t.GetComponent<TextMesh>().text = strText;
	}
	// plays the clip of the root object's animation forward, or backward from its end
	public static Animation ShowAnimation(string strRoot, string strClip, bool bForward)
	{
		GameObject go = GameObject.Find(strRoot);
		if (go == null)
			return null;
		Animation anim = go.animation;
		anim[strClip].speed = bForward ? 1 : -1;
		anim[strClip].time = bForward ? 0 : anim[strClip].length;
		anim.Play(strClip);
		return anim;
	}
	public static void SetGUIMatrix()
	{
		float f = Screen.height / DefaultScreenHeight;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(f, f, 1));
	}
	// the point at world depth z seen by the camera at x, y (screen fractions from the centre)
	public static Vector3 FindUIPosition(Camera cam, float x, float y, float z)
	{
		Ray r = cam.ScreenPointToRay(new Vector3(Screen.width * (0.5f + x), Screen.height * (0.5f + y), 0));
		return r.GetPoint((z - r.origin.z) / r.direction.z);
	}
}

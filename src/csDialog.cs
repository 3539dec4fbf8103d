using UnityEngine;

/// <summary>
/// A dialog of a message and buttons. The pressed button's index (or -1 when its timer runs out)
/// goes to the handler's OnDlgReturn, and the dialog closes when that returns true.
/// </summary>
public class csDialog : csMobileHelper
{
	public int				nDlgID;
	public int				nResult = -1;
	public int				nParam = 0;
	public csTextFile		asp;
	public csMobileHelper	handler;
	private csMsText		msMessage;
	private string			strMessage;
	private int				nTimer = 0;		// > 0 seconds until timeout, -1 counts up
	private float			tStart;

	// texts: the message, then one text per button; the message shows the timer as {0} seconds and {1} minutes
	public static GameObject Create(int id, object[] texts, csMobileHelper handler, Vector3 position, bool bOK, int nTimer)
	{
		GameObject go = new GameObject("Dialog");
		go.transform.position = position;
		csDialog dlg = go.AddComponent<csDialog>();
		dlg.nDlgID = id;
		dlg.handler = handler;
		dlg.nTimer = nTimer;
		dlg.tStart = Time.time;
		dlg.strMessage = (string)texts[0];
		dlg.msMessage = AddText(go.transform, "Message", new Vector3(0, 1, 0), dlg.strMessage);

		string[] buttons = new string[texts.Length - 1 + (bOK ? 1 : 0)];
		for (int i = 1; i < texts.Length; i++)
			buttons[i - 1] = (string)texts[i];
		if (bOK)
			buttons[buttons.Length - 1] = csText.get(csText.Type.OK);
		for (int i = 0; i < buttons.Length; i++)
		{
			csMsText ms = AddText(go.transform, "Button" + i, new Vector3((i - (buttons.Length - 1) / 2f) * 2.5f, -1, 0), buttons[i]);
			ms.gameObject.AddComponent<BoxCollider>().size = new Vector3(2.2f, 0.8f, 0.2f);
			csButton btn = ms.gameObject.AddComponent<csButton>();
			btn.buttonID = i;
			btn.handler = dlg;
		}
		dlg.Update();
		return go;
	}
	private static csMsText AddText(Transform parent, string strName, Vector3 pos, string strText)
	{
		GameObject go = new GameObject(strName);
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		go.AddComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		csMsText ms = go.AddComponent<csMsText>();
		ms.UpdateText(strText);
		return ms;
	}

	public override void Update()
	{
		if (nTimer == 0 || msMessage == null)
			return;
		float t = Time.time - tStart;
		if (nTimer > 0)
		{
			t = nTimer - t;
			if (t < 0)
			{
				Expire();
				return;
			}
		}
		int n = (int)t;
		msMessage.UpdateText(string.Format(strMessage, n % 60, n / 60));
	}
	public override void OnClick(csButton button)
	{
		nResult = button.buttonID;
		Return();
	}
	// ends the dialog as timed out
	public void Expire()
	{
		nTimer = 0;
		nResult = -1;
		Return();
	}
	private void Return()
	{
		if (handler == null || handler.OnDlgReturn(this))
			Destroy(gameObject);
	}
}

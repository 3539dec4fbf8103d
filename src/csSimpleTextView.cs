using UnityEngine;

/// <summary>
/// A text screen whose buttons report their id through the callback set by setCallBack.
/// </summary>
public class csSimpleTextView : csMobileHelper
{
	private static OnEventResult	cbResult = null;

	public static void setCallBack(OnEventResult cb)
	{
		cbResult = cb;
	}
	public override void OnClick(csButton button)
	{
		OnClick(button.buttonID, button);
	}
	public override bool OnClick(int idButton, object param)
	{
		if (cbResult != null)
			cbResult(idButton, null);
		return true;
	}
}

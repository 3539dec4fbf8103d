using UnityEngine;

/// <summary>
/// A text on a TextMesh that follows the language: with idText set it shows that text of csText
/// and shows it again when the locale changes. It can be tinted and faded in or out.
/// </summary>
public class csMsText : MonoBehaviour
{
	public csText.Type	idText = csText.Type.NONE;
	private TextMesh	tm;
	private float		fAlpha = 1;
	private float		fTarget = 1;
	private float		fSpeed = 0;			// alpha per second while fading
	private float		tFadeOut = 0;		// fade out after the fade in, in seconds

	void Awake()
	{
		tm = GetComponent<TextMesh>();
	}
	void Start()
	{
		OnLocaleChanged();
	}
	public void OnLocaleChanged()
	{
		if (idText != csText.Type.NONE)
			UpdateText(csText.get(idText));
	}
	// shows the text, fading it in over tFadeIn and then out over tFadeOut seconds when given
	public void UpdateText(string strText, float tFadeIn = 0, float tFadeOut = 0)
	{
		tm.text = strText;
		this.tFadeOut = tFadeOut;
		if (tFadeIn > 0)
		{
			fAlpha = 0;
			DoFadeEffect(true, tFadeIn);
		}
		else if (tFadeOut > 0)
			DoFadeEffect(false, tFadeOut);
	}
	public void SetColor(Color c)
	{
		c.a = fAlpha;
		tm.color = c;
	}
	public void DoFadeEffect(bool bIn, float tTime)
	{
		fTarget = bIn ? 1 : 0;
		fSpeed = 1 / tTime;
	}
	void Update()
	{
		if (fSpeed == 0)
			return;
		fAlpha = Mathf.Clamp01(fAlpha + (fTarget > fAlpha ? fSpeed : -fSpeed) * Time.deltaTime);
		SetColor(tm.color);
		if (fAlpha != fTarget)
			return;
		fSpeed = 0;
		if (fTarget == 1 && tFadeOut > 0)
			DoFadeEffect(false, tFadeOut);
		tFadeOut = 0;
	}
}

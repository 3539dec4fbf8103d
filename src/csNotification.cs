using UnityEngine;
using System;

/// <summary>
/// Handler of a result code (the id of the button pressed), with the csTextFile page it came
/// from, if any.
/// </summary>
public delegate	Boolean		OnEventResult(int nResult, csTextFile src);
public delegate	void		OnTextMessage(int RID, byte[] raw);

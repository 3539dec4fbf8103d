using UnityEngine;
using System;

/// <summary>
/// Returns a Boolean result code handler for a csTextFile source.
/// </summary>
public delegate	Boolean		OnEventResult(int nResult, csTextFile src);
public delegate	void		OnTextMessage(int RID, byte[] raw);

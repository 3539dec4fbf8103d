using UnityEngine;

/// <summary>
/// A popup attached to a line of a list (csRanker.popup).
/// </summary>
public class csSimplePopup : MonoBehaviour
{
}

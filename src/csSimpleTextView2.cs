/// <summary>
/// The terms screen: a csSimpleTextView sharing its callback.
/// </summary>
public class csSimpleTextView2 : csSimpleTextView
{
}

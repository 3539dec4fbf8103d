// Stand-in for the SimpleJSON parser's entry point: JSON text into a tree of JSONNode.
namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string strJSON)
		{
			int i = 0;
			return JSONNode.ParseValue(strJSON, ref i);
		}
	}
}

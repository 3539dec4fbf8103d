using System;
using System.Text;

/*
 The server's answer to a page, as lines each ending in '\n':
	#<key> <arg> <arg> ...		a numbered scene: its key, then integer arguments separated by spaces
	# <arg> <arg> ...			a row: a scene without a number; the rows after a numbered scene belong to it
	any other line				a text line of the scene or row above it
 A text line that starts with '#' or '\' is written with one '\' before it, which the reader drops.
 Example (a log-in answer):
	#1 1 0 3
	#2 101 1000 0 0 0 0 3 0 0 -1 0 0
	Guest
	kr
	#31
	# 101 1000
	Guest
	kr
	http://...
*/
public class csTextFile
{
	private string[]	lines;
	private string[]	args = new string[0];
	private int			nHead = -1;		// header line of the current scene or row
	private int			nLine = 0;		// next line to read

	public csTextFile( string strText )
	{
		strText = strText.Replace("\r", string.Empty);
		lines = (strText.EndsWith("\n") ? strText.Substring(0, strText.Length - 1) : strText).Split('\n');
	}

	private bool IsHead( int i )
	{
		return lines[i].StartsWith("#");
	}
	private bool IsRow( int i )
	{
		return lines[i].Length == 1 || lines[i][1] == ' ';
	}
	private void Open( int i )
	{
		nHead = i;
		nLine = i + 1;
		string[] a = lines[i].Substring(1).Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
		int n = IsRow(i) ? 0 : 1;		// a numbered scene's key is not an argument
		args = new string[a.Length - n];
		Array.Copy(a, n, args, 0, args.Length);
	}

	// finds a numbered scene from the top
	public bool readScene( int key )
	{
		string strKey = key.ToString();
		for (int i = 0 ; i < lines.Length ; i++)
		{
			if (IsHead(i) && !IsRow(i) && lines[i].Substring(1).Split(' ')[0] == strKey)
			{
				Open(i);
				return true;
			}
		}
		return false;
	}
	// moves to the next row; false at the next numbered scene or the end
	public bool readNextScene()
	{
		int i = nLine;
		while (i < lines.Length && !IsHead(i))
			i++;
		if (i >= lines.Length || !IsRow(i))
			return false;
		Open(i);
		return true;
	}
	public int getIntArg( int i )
	{
		return i < args.Length ? int.Parse(args[i]) : 0;
	}
	public long getLongArg( int i )
	{
		return i < args.Length ? long.Parse(args[i]) : 0;
	}
	// next text line of the current scene or row, null after its last
	public string readNextLine()
	{
		if (nLine >= lines.Length || IsHead(nLine))
			return null;
		string s = lines[nLine++];
		return s.StartsWith("\\") ? s.Substring(1) : s;
	}
	public string readWholeSceneText()
	{
		StringBuilder sb = new StringBuilder();
		nLine = nHead + 1;
		string s;
		while ((s = readNextLine()) != null)
		{
			if (sb.Length > 0)
				sb.Append('\n');
			sb.Append(s);
		}
		return sb.ToString();
	}
	public override string ToString()
	{
		return string.Join("\n", lines);
	}

	public static string StringToBase64URLSafe( string s )
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(s ?? string.Empty)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}
}

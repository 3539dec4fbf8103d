using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The host's typed commands, one per line: tap NAME (or tap N: the top card of board position N),
/// drag FROM TO, type TEXT, wait SECONDS, look, parts, quit. Touches go through the game's own raycasts; look prints what the screen would show.
/// </summary>
public static class Commands
{
	public const float FrameTime = 1f / 30;
	public static bool bRealTime = true;	// frames paced to the clock

	// runs the command and returns what it prints
	public static string Run(string strLine)
	{
		string[] args = strLine.Trim().Split(new char[] { ' ' }, 2);
		string arg = args.Length > 1 ? args[1].Trim() : string.Empty;
		switch (args[0])
		{
		case "":
			return string.Empty;
		case "tap":
			return Tap(arg);
		case "drag":
			string[] ft = arg.Split(' ');
			int from, to;
			if (ft.Length == 2 && int.TryParse(ft[0], out from) && int.TryParse(ft[1], out to))
				return Drag(from, to);
			return "drag FROM TO: board positions 0-14\n";
		case "type":
			Host.Type(arg);
			Wait(0.3f);
			return string.Empty;
		case "wait":
			float t;
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out t))
				return "wait SECONDS\n";
			Wait(t);
			return string.Empty;
		case "look":
			return Look();
		case "parts":
			return Parts();
		case "quit":
			Application.Quit();
			return string.Empty;
		}
		return "commands: tap NAME (or board position), drag FROM TO, type TEXT, wait SECONDS, look, parts, quit\n";
	}

	// frames for that long (at least one)
	public static void Wait(float seconds)
	{
		for (int n = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); n > 0 && Application.isPlaying; n--)
		{
			Host.Frame(FrameTime);
			if (bRealTime)
				Thread.Sleep((int)(FrameTime * 1000));
		}
	}

	// a touch at the object's collider as the main camera shows it (or the camera that shows it in
	// front); on the board a number names the top card of that position
	static string Tap(string strName)
	{
		int n;
		GameObject go = Find(strName);
		if (csBoard.theBoard && int.TryParse(strName, out n) && n >= 0 && n < csBoard.theBoard.cards.Length && csBoard.theBoard.GetCardOnTop(n))
			go = csBoard.theBoard.GetCardOnTop(n).gameObject;
		if (go == null)
			return "tap: no " + strName + "\n";
		Vector3 pos = go.collider ? go.collider.bounds.center : go.transform.position;
		Camera cam = Camera.allCameras.OrderBy(c => c != Camera.main).FirstOrDefault(c => Hits(c, c.WorldToScreenPoint(pos)) == go.collider) ?? Camera.main;
		Vector3 screen = cam.WorldToScreenPoint(pos);
		Collider hit = Hits(cam, screen);
		string s = string.Format("tap {0} at ({1:0}, {2:0}){3}\n", Path(go), screen.x, screen.y, hit && hit == go.collider ? string.Empty : " which touches " + (hit ? Path(hit.gameObject) : "nothing"));
		Host.Tap(screen);
		Wait(0.3f);
		return s;
	}
	static Collider Hits(Camera cam, Vector3 screen)
	{
		RaycastHit rh;
		return screen.z > 0 && Physics.Raycast(cam.ScreenPointToRay(screen), out rh) ? rh.collider : null;
	}

	// the top card of position from, dragged by a touch to where position to lies
	static string Drag(int from, int to)
	{
		csBoard board = csBoard.theBoard;
		if (!board)
			return "drag: not on the board\n";
		if (from < 0 || from >= board.cards.Length || to < 0 || to >= board.cards.Length)
			return "drag: board positions are 0-14\n";
		csCard cs = board.GetCardOnTop(from);
		if (!cs)
			return "drag: no card at " + from + "\n";
		Camera cam = cs.myCam ? cs.myCam : Camera.main;
		Vector3 a = cam.WorldToScreenPoint(cs.collider.bounds.center);
		Vector3 b = cam.WorldToScreenPoint(board.transform.TransformPoint(board.GetCardPosition(to)));
		Host.Touch(a, TouchPhase.Began);
		Host.Touch(b, TouchPhase.Moved);
		Host.Touch(b, TouchPhase.Ended);
		Wait(1f);
		return string.Format("drag {0} from {1} to {2}: now at {3}\n", csRuleSpeed.GetTypeName(cs.nType), from, to, cs.position);
	}

	static string Look()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("level {0} {1}\n", Application.loadedLevel, Application.loadedLevelName);
		GameObject[] all = Host.Objects.Where(go => go.activeInHierarchy).ToArray();
		csDialog[] dialogs = all.Select(go => go.GetComponent<csDialog>()).Where(d => d).ToArray();
		foreach (GameObject go in all.Where(go => !InDialog(go, dialogs)))
			AppendText(sb, "  ", go);
		GameObject[] found = all.Where(go => IsButton(go) && !InDialog(go, dialogs)).ToArray();
		string[] buttons = found.Select(go => found.Count(o => o.name == go.name) > 1 ? Path(go) : go.name).ToArray();
		if (buttons.Length > 0)
			sb.AppendLine("  buttons: " + string.Join(", ", buttons));
		foreach (csDialog dlg in dialogs)
		{
			sb.AppendLine("  dialog " + Path(dlg.gameObject) + ":");
			foreach (Transform t in dlg.GetComponentsInChildren<Transform>().Where(t => t != dlg.transform))
				AppendText(sb, IsButton(t.gameObject) ? "    button " : "    ", t.gameObject);
		}
		if (TouchScreenKeyboard.visible)
			sb.AppendLine("  keyboard open");
		if (csGame.theGame && csGame.theGame.IsWaiting())
			sb.AppendLine("  waiting");
		// what sounds (a voice message)
		foreach (AudioSource a in all.Select(go => go.GetComponent<AudioSource>()).Where(a => a && a.clip && a.isPlaying))
			sb.AppendFormat("  playing {0}: {1}\n", Path(a.gameObject), a.clip.name);
		if (csBoard.theBoard)
			LookBoard(sb, csBoard.theBoard);
		return sb.ToString();
	}
	static void AppendText(StringBuilder sb, string strIndent, GameObject go)
	{
		TextMesh tm = go.GetComponent<TextMesh>();
		if (tm && !string.IsNullOrEmpty(tm.text) && tm.color.a > 0)
			sb.AppendFormat("{0}{1}: {2}\n", strIndent, Path(go), tm.text.Replace("\n", " | "));
		else if (strIndent.EndsWith("button "))
			sb.AppendLine(strIndent + Path(go));
	}
	// the piles: hands 0-4 and 10-14, floor 5 and 6, decks 7 and 8; a face down top card is not shown;
	// (help) a help mark on the top card, (hand) a hand on the deck; then the camera and the motions
	static void LookBoard(StringBuilder sb, csBoard board)
	{
		sb.AppendLine("  board (position: cards, top):");
		int[][] rows = { new int[] { 0, 1, 2, 3, 4 }, new int[] { 7, 5, 6, 8 }, new int[] { 10, 11, 12, 13, 14 } };
		foreach (int[] row in rows)
		{
			sb.Append("   ");
			foreach (int i in row)
			{
				csCard top = board.GetCardOnTop(i);
				sb.AppendFormat(" {0}: {1} {2}{3}{4}{5} |", i, board.cards[i].Count, !top ? "-" : top.IsFaceUp() ? csRuleSpeed.GetTypeName(top.nType) : "##", board.IsMyHand(i, true) && i != 5 && i != 6 && i != 7 && i != 8 ? " (mine)" : string.Empty,
					top && (top.focusFlip.activeSelf || top.focusLine.activeSelf) ? " (help)" : string.Empty,
					(i == 7 || i == 8) && (i == 7 ^ board.bUpsideDown ? board.myHand : board.yourHand).activeSelf ? " (hand)" : string.Empty);
			}
			sb.AppendLine();
		}
		csCamera view = Camera.main ? Camera.main.GetComponent<csCamera>() : null;
		SmoothFollowAlign follow = view ? view.GetComponent<SmoothFollowAlign>() : null;
		if (view)
			sb.AppendFormat("  camera: {0} view, follow {1}\n", view.bTopView ? "top" : "side", follow && follow.enabled ? "on" : "off");
		string[] moving = Host.Objects.Where(go => go.activeInHierarchy && go.GetComponent<csSimpleMotion>() && go.GetComponent<csSimpleMotion>().bOn).Select(Path).ToArray();
		if (moving.Length > 0)
			sb.AppendLine("  in motion: " + string.Join(", ", moving));
	}
	static bool IsButton(GameObject go)
	{
		csButton b = go.GetComponent<csButton>();
		csSimpleButton sb = go.GetComponent<csSimpleButton>();
		return go.collider && ((b && b.enabled) || (sb && sb.enabled && !(sb is csCard)));
	}
	static bool InDialog(GameObject go, csDialog[] dialogs)
	{
		return dialogs.Any(d => go.transform.IsChildOf(d.transform));
	}

	// an active object by name or path (the end of its path), one that can be touched first
	static GameObject Find(string strName)
	{
		GameObject[] found = Host.Objects.Where(go => go.activeInHierarchy && (Path(go) == strName || Path(go).EndsWith("/" + strName))).ToArray();
		return found.FirstOrDefault(go => go.collider) ?? found.FirstOrDefault();
	}
	static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}

	// SimpleRotate turns an object over a few frames and jsDrawGizmo marks each child
	static string Parts()
	{
		StringBuilder sb = new StringBuilder();
		GameObject go = new GameObject("Parts");
		go.AddComponent<SimpleRotate>();
		go.AddComponent<jsDrawGizmo>().radius = 0.25f;
		new GameObject("Arm").transform.parent = go.transform;
		go.transform.Find("Arm").localPosition = new Vector3(2, 0, 0);
		new GameObject("Tip").transform.parent = go.transform.Find("Arm");
		go.transform.Find("Arm/Tip").localPosition = new Vector3(0, 1, 0);
		for (int i = 1; i <= 5; i++)
		{
			Host.Frame(0.2f);
			sb.AppendFormat("SimpleRotate after {0:0.0} s: localEulerAngles {1}\n", i * 0.2f, go.transform.localEulerAngles);
		}
		sb.AppendLine("jsDrawGizmo marks (Gizmos.DrawSphere):");
		System.Action<string> log = Host.Log;
		Host.Log = s => sb.AppendLine("  " + s);	// the stand-in's Gizmos report what they draw
		go.SendMessage("OnDrawGizmos");
		Host.Log = log;
		Object.Destroy(go);
		return sb.ToString();
	}
}

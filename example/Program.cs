// The start: plays Unity's part for the game. It loads the first scene and steps frames, and turns
// the commands read from standard input, one a line, into waits, button presses and touches; after
// each it prints what the screen shows. The run begins as a first install: its PlayerPrefs file is
// new and is removed at the end.
//
//   wait <seconds>                 frames for that much game time
//   press <name or path> [message] a click on the newest active object of that name (a path
//                                  "a/b" names parents too): its button sends its message to its
//                                  target; with a message, that message goes to the object itself
//   drag <tID> <tID>               touch the first cell, drag to the second, release
//   swipe <x1> <y1> <x2> <y2>      touch and drag between world positions (a swipe cuts tentacles)
//   tap <x> <y>                    touch and release at a world position
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program {

	const float Frame = 1f / 30f;

	public static void Main(string[] args) {
		Host.Quiet = true;
		Host.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "galvovex-example-" + Environment.ProcessId + ".playerprefs");
		Host.Reset();
		Scenes.Register();
		Host.LoadScene(Scenes.First);
		Host.Step(Frame);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + string.Join(" ", w));
			if (!Run(w)) Console.WriteLine("  ? wait <s> | press <name> [message] | drag <tID> <tID> | swipe <x1> <y1> <x2> <y2> | tap <x> <y>");
			Print();
		}
		File.Delete(Host.PlayerPrefsPath);
	}

	public static bool Run(string[] w) {
		float[] n = new float[w.Length];
		for (int i = 1; i < w.Length; i++) float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]);
		if (w[0] == "wait" && w.Length == 2) Host.Run(n[1], Frame);
		else if (w[0] == "press" && (w.Length == 2 || w.Length == 3)) Press(w[1], w.Length == 3 ? w[2] : null);
		else if (w[0] == "drag" && w.Length == 3) {
			LinkHole from = Hole(w[1]), to = Hole(w[2]);
			if (from != null && to != null) Touch(from.transform.position, to.transform.position, 10);
		}
		else if (w[0] == "swipe" && w.Length == 5) Touch(new Vector3(n[1], n[2], 0f), new Vector3(n[3], n[4], 0f), 10);
		else if (w[0] == "tap" && w.Length == 3) Touch(new Vector3(n[1], n[2], 0f), new Vector3(n[1], n[2], 0f), 0);
		else return false;
		return true;
	}

	// A click as NGUI's camera gives it: OnClick (or the message given) to the object, unless it
	// is a disabled button; the button's UIButtonMessage sends its message on to its target.
	public static void Press(string path, string message) {
		GameObject obj = Find(path);
		UIButton button = obj == null ? null : obj.GetComponent<UIButton>();
		if (obj == null) Console.WriteLine("  no active " + path);
		else if (button != null && !button.isEnabled) Console.WriteLine("  " + path + " is disabled");
		else obj.SendMessage(message != null ? message : "OnClick", SendMessageOptions.DontRequireReceiver);
		Host.Step(Frame);
	}

	// The newest active object whose name is the path's last part and whose parents hold the
	// path's other parts in order ("(Clone)" left out of names): "Ok", "AnchorCenter/Bubble".
	public static GameObject Find(string path) {
		string[] parts = path.Split('/');
		GameObject found = null;
		foreach (GameObject obj in Host.AllObjects) {
			if (!obj.activeInHierarchy || Name(obj.transform) != parts[parts.Length - 1]) continue;
			int i = parts.Length - 2;
			for (Transform t = obj.transform.parent; t != null && i >= 0; t = t.parent)
				if (Name(t) == parts[i]) i--;
			if (i < 0) found = obj;
		}
		return found;
	}

	static string Name(Transform t) {
		return t.name.Replace("(Clone)", "");
	}

	static GameBoard Board() {
		GameObject obj = GameObject.FindGameObjectWithTag("GameBoard");
		return obj == null ? null : obj.GetComponent<GameBoard>();
	}

	public static LinkHole Hole(string tID) {
		GameBoard board = Board();
		if (board != null)
			foreach (LinkHole hole in board.linkableList)
				if (hole != null && hole.tID.ToString() == tID) return hole;
		Console.WriteLine("  no cell " + tID);
		return null;
	}

	// Down at from, moves toward to, up at to: each a frame of its own, then two more frames.
	public static void Touch(Vector3 from, Vector3 to, int moves) {
		Host.PointerDown(OnScreen(from));
		for (int i = 1; i <= moves; i++) Host.PointerMove(OnScreen(from + (to - from) * ((float)i / moves)));
		Host.PointerUp(OnScreen(to));
		for (int i = 0; i < moves + 4; i++) Host.Step(Frame);
	}

	// Screen pixels, as Input.mousePosition gives them (z 0).
	static Vector3 OnScreen(Vector3 world) {
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector3(p.x, p.y, 0f);
	}

	// The screen: the scene and time, the popups open, the visible labels' texts and sprites'
	// names, and on the board each cell (tID:tribe:seeds) and each tentacle out (from->to:state).
	public static void Print() {
		StringBuilder labels = new StringBuilder();
		List<string> sprites = new List<string>(), popups = new List<string>();
		Dictionary<string, int> count = new Dictionary<string, int>();
		foreach (GameObject obj in Host.AllObjects) {
			if (!obj.activeInHierarchy) continue;
			if (obj.tag == "Popup_Component") popups.Add(Name(obj.transform));
			UILabel label = obj.GetComponent<UILabel>();
			if (label != null && label.text != "" && label.finalAlpha > 0f) {
				string text = label.text.Replace("\n", " / ");
				labels.Append(" ").Append(obj.name).Append("=\"").Append(text.Length > 60 ? text.Substring(0, 57) + "..." : text).Append("\"");
			}
			UISprite sprite = obj.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) && sprite.finalAlpha > 0f) {
				if (!count.ContainsKey(sprite.spriteName)) {
					count[sprite.spriteName] = 0;
					sprites.Add(sprite.spriteName);
				}
				count[sprite.spriteName]++;
			}
		}
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0} {1:0.0}s]", Application.loadedLevelName, Time.time));
		if (popups.Count > 0) Console.WriteLine("  popups: " + string.Join(" ", popups));
		if (labels.Length > 0) Console.WriteLine("  labels:" + labels);
		if (sprites.Count > 0) Console.WriteLine("  sprites: " + string.Join(" ", sprites.ConvertAll(delegate(string s) { return count[s] > 1 ? s + "x" + count[s] : s; })));
		GameBoard board = Board();
		if (board == null) return;
		StringBuilder cells = new StringBuilder(), tentacles = new StringBuilder();
		foreach (CellBase cell in board.GetAllCells()) {
			cells.Append(" ").Append(cell.tID).Append(":").Append(cell.tribe).Append(":").Append(cell.seed);
			ActiveCell active = cell as ActiveCell;
			if (active != null)
				foreach (Tentacler t in active.tentaclerList)
					if (t != null && t.state != Tentacler.State.IDLE)
						tentacles.Append(" ").Append(cell.tID).Append("->").Append(t.target == null ? "?" : t.target.tID.ToString()).Append(":").Append(t.state);
		}
		Console.WriteLine("  cells:" + cells);
		if (tentacles.Length > 0) Console.WriteLine("  tentacles:" + tentacles);
	}
}

using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as Unity would, on the example's scenes, from a fresh install, and plays the
/// example's commands.
/// </summary>
public static class World {
	public const float Frame = 1f / 30f;

	public static void Launch(bool freshInstall = true) {
		Host.Quiet = true;
		Host.PlayerPrefsPath = Path.Combine(Path.GetTempPath(), "galvovex-tests-" + System.Environment.ProcessId + ".playerprefs");
		if (freshInstall) File.Delete(Host.PlayerPrefsPath);
		Host.Reset();
		// a paid product or a network that a test set stays in that test
		Prime31.GoogleIAB.ClearPaid();
		Host.Reachability = NetworkReachability.NotReachable;
		Scenes.Register();
		Host.LoadScene(Scenes.First);
		Host.Step(Frame);
	}

	/// <summary>
	/// A fresh install, the splash, then stage selection with its first-play guide closed.
	/// </summary>
	public static void ToStageSelection() {
		Launch();
		Play("wait 12", "press Back", "press Back", "press Back", "press Later", "wait 1");
	}

	/// <summary>
	/// Stage selection, then the level as a click on it loads it, up to its start.
	/// </summary>
	public static void Open(int level) {
		ToStageSelection();
		Tagged<LevelSelection>("StageSelection").LoadLevel(level);
		Play("wait 4");
	}

	public static void Play(params string[] commands) {
		foreach (string line in commands)
			Assert.True(Program.Run(line.Split(' ')), line);
	}

	/// <summary>
	/// Steps frames until the condition holds, at most that many seconds of game time.
	/// </summary>
	public static bool Until(System.Func<bool> done, float seconds) {
		for (float t = 0f; t < seconds && !done(); t += Frame) Host.Step(Frame);
		return done();
	}

	public static CellBase Cell(int tID) {
		return (CellBase)Program.Hole(tID.ToString());
	}

	public static WindowManager Windows() {
		return Tagged<WindowManager>("WindowManager");
	}

	/// <summary>
	/// The localized text of a key as a label shows it.
	/// </summary>
	public static string Text(string key) {
		return Tagged<MyLocalization>("WindowManager").Get(key).text.Replace("\\n", "\n");
	}

	/// <summary>
	/// The message label of a dialog.
	/// </summary>
	public static string Message(string dialog) {
		return Program.Find(dialog + "/Message").GetComponent<UILabel>().text;
	}

	public static string Sprite(string path) {
		return Program.Find(path).GetComponent<UISprite>().spriteName;
	}

	public static T Tagged<T>(string tag) where T : Component {
		GameObject obj = GameObject.FindGameObjectWithTag(tag);
		return obj == null ? null : obj.GetComponent<T>();
	}
}

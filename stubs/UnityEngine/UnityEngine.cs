// Stands in for Unity's engine (UnityEngine), which cannot run here. The files of this assembly
// give the Unity 4 API that the game's scripts call, each member doing its real work, with no
// drawing and no sound: Objects.cs (the object model), Runtime.cs (call order, messages,
// coroutines, Time, Input, Screen), Math.cs, Physics.cs (colliders, raycasts, the orthographic
// camera), Assets.cs (resources, animation, audio, art), Platform.cs (Application, PlayerPrefs,
// Debug, device calls).
//
// Host is not Unity API: it is the host's part, which Unity itself plays on a device. Time moves
// only when the host steps a frame, so runs repeat exactly.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Host {
		public static int ErrorCount;
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> AndroidCalls = new List<string>();

		// Settings, kept across Reset.
		public static bool Quiet;
		public static string PlayerPrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.playerprefs");
		public static NetworkReachability Reachability = NetworkReachability.NotReachable;
		public static int ScreenWidth = 960, ScreenHeight = 640;
		public static string DeviceUniqueIdentifier = "host-device-0001";

		// While set, every new GameObject is a prefab: out of the scene, no callbacks.
		public static bool BuildingPrefabs;

		// A fresh world: every object goes (kept ones too), scene builders, timers, coroutines,
		// input and the logs are cleared, time starts at 0; PlayerPrefs are read again from the file.
		public static void Reset() {
			Runtime.Reset();
			Input.Reset();
			Random.seed = 0;
			ErrorCount = 0;
			OpenedUrls.Clear();
			AndroidCalls.Clear();
			PlayerPrefs.Unload();
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			BuildingPrefabs = false;
		}

		// The builder creates the scene's objects; Awake and OnEnable follow once it has built them all.
		public static void RegisterScene(string name, Action build) {
			Runtime.builders[name] = build;
			if (!Runtime.sceneNames.Contains(name)) Runtime.sceneNames.Add(name);
		}

		// The first scene: as Application.LoadLevel, but at once and without OnLevelWasLoaded.
		public static void LoadScene(string name) { Runtime.LoadLevel(name, false); }

		// One frame: pointer event, Start for new scripts, Update, invokes, coroutines, animations,
		// LateUpdate, then the frame's destructions and a pending level load.
		public static void Step(float deltaTime) { Runtime.Step(deltaTime); }

		// Frames of deltaTime until that much game time has passed (counted unscaled while timeScale is 0).
		public static void Run(float seconds, float deltaTime = 1f / 30f) {
			double elapsed = 0;
			while (elapsed < seconds - Runtime.Eps) {
				Step(deltaTime);
				elapsed += Runtime.timeScale > 0 ? Runtime.deltaTime : deltaTime;
			}
		}

		// Pointer events in screen pixels; each takes effect on a frame of its own.
		public static void PointerDown(Vector3 screenPos) { Queue(1, screenPos); }
		public static void PointerMove(Vector3 screenPos) { Queue(0, screenPos); }
		public static void PointerUp(Vector3 screenPos) { Queue(2, screenPos); }
		static void Queue(int kind, Vector3 pos) {
			Input.PointerEvent e = new Input.PointerEvent();
			e.kind = kind;
			e.pos = pos;
			Input.events.Enqueue(e);
		}

		public static void ApplicationPause(bool paused) { Runtime.SendToAll("OnApplicationPause", paused); }

		public static IEnumerable<GameObject> AllObjects {
			get { return Runtime.Scene().FindAll(delegate(GameObject go) { return !go.destroyed; }); }
		}
	}
}

// Stands in for Unity's engine (UnityEngine): assets and the components that show or sound them.
// Resources.Load reads text assets from the Resources folder beside the program; art and sound keep
// their state and are neither drawn nor played. Animation runs its clips on game time and sends
// their events as messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class TextAsset : Object {
		string content;

		internal TextAsset(string text) { content = text; }

		public string text { get { return content; } }
		public override string ToString() { return content; }
	}

	public static class Resources {
		static readonly Dictionary<string, TextAsset> loaded = new Dictionary<string, TextAsset>();
		static readonly string[] textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// Text assets only: the game ships no art or sound, and Unity gives null for what is not there.
		public static Object Load(string path, Type systemTypeInstance) {
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string file = Find(path);
			if (file == null) return null;
			TextAsset asset;
			if (!loaded.TryGetValue(file, out asset)) {
				asset = new TextAsset(File.ReadAllText(file));
				asset.name = Path.GetFileNameWithoutExtension(file);
				loaded[file] = asset;
			}
			return asset;
		}

		// Names are matched without regard to case, as on the devices.
		static string Find(string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length; i++) {
				if (!Directory.Exists(dir)) return null;
				string found = null;
				if (i < parts.Length - 1) {
					foreach (string d in Directory.GetDirectories(dir))
						if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { found = d; break; }
				} else {
					string[] files = Directory.GetFiles(dir);
					Array.Sort(files, StringComparer.Ordinal);
					foreach (string f in files)
						if (string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase)
							&& Array.IndexOf(textExtensions, Path.GetExtension(f).ToLowerInvariant()) >= 0) { found = f; break; }
				}
				if (found == null) return null;
				dir = found;
			}
			return dir;
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		// No sound here; a one-shot leaves the source's own clip as it is.
		public void PlayOneShot(AudioClip clip) { }
	}

	public class ParticleSystem : Component {
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}

	// State only: the controller's graph is engine data.
	public class Animator : Behaviour {
		public float speed = 1f;
		string state;
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void Play(string stateName) { state = stateName; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }

		internal override void OnEngineCloned() { parameters = new Dictionary<string, object>(parameters); }
	}

	public sealed class AnimationEvent {
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
	}

	// length is set by whoever makes the clip (in Unity it comes from the clip's curves).
	public sealed class AnimationClip : Object {
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public sealed class AnimationState {
		internal AnimationClip clipRef;
		internal string stateName;
		internal bool playing, fresh;
		internal int generation;
		public float speed = 1f;
		public float time;

		public string name { get { return stateName; } }
		public AnimationClip clip { get { return clipRef; } }
		public float length { get { return clipRef.length; } }

		internal AnimationState Copy() {
			AnimationState s = new AnimationState();
			s.clipRef = clipRef;
			s.stateName = stateName;
			s.speed = speed;
			return s;
		}
	}

	// Clips play once, forward or back by their speed, and stop at their end.
	public class Animation : Behaviour, IEnumerable {
		public AnimationClip clip;
		public bool playAutomatically = true;
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string newName) {
			states.RemoveAll(delegate(AnimationState s) { return s.stateName == newName; });
			AnimationState st = new AnimationState();
			st.clipRef = clip;
			st.stateName = newName;
			states.Add(st);
			if (string.IsNullOrEmpty(clip.name)) clip.name = newName;
		}

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in states)
					if (s.stateName == name) return s;
				return null;
			}
		}

		AnimationState DefaultState() {
			if (clip == null) return null;
			foreach (AnimationState s in states)
				if (s.clipRef == clip) return s;
			AddClip(clip, clip.name);
			return this[clip.name];
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in states)
					if (s.playing) return true;
				return false;
			}
		}
		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public bool Play() { return Play(DefaultState()); }
		public bool Play(string animation) { return Play(this[animation]); }

		// Stops the other clips; a clip already playing goes on from where it is. A clip that
		// starts at 0 with a negative speed starts from its end.
		bool Play(AnimationState s) {
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.playing) Rewind(o);
			if (!s.playing) {
				s.playing = true;
				s.fresh = true;
				s.generation++;
				if (s.speed < 0 && s.time <= 0) s.time = s.length;
			}
			return true;
		}

		public void Stop() {
			foreach (AnimationState s in states) Rewind(s);
		}
		public void Stop(string name) {
			AnimationState s = this[name];
			if (s != null) Rewind(s);
		}
		static void Rewind(AnimationState s) {
			s.playing = false;
			s.time = 0;
			s.generation++;
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states).GetEnumerator(); }

		internal override void OnEngineEnable() {
			if (playAutomatically && clip != null) Play();
		}

		internal override void OnEngineCloned() {
			states = states.ConvertAll(delegate(AnimationState s) { return s.Copy(); });
		}

		// Moves each playing clip by its speed (frozen at 0), sending as messages the events whose
		// time it crosses: (from, to] going forward, [to, from) going back, the start included on a
		// clip's first frame. At its end (or at 0 going back) the clip stops and rewinds.
		internal void Advance(float dt) {
			foreach (AnimationState s in states.ToArray()) {
				if (!s.playing || s.speed == 0 || dt == 0) continue;
				float len = s.length, from = s.time, to = from + dt * s.speed;
				bool forward = s.speed > 0, fresh = s.fresh, ends = false;
				s.fresh = false;
				if (forward && to >= len) { to = len; ends = true; }
				if (!forward && to <= 0) { to = 0; ends = true; }
				s.time = to;
				int gen = s.generation;
				List<AnimationEvent> evs = new List<AnimationEvent>(s.clipRef.events);
				evs.Sort(delegate(AnimationEvent a, AnimationEvent b) { return forward ? a.time.CompareTo(b.time) : b.time.CompareTo(a.time); });
				bool interrupted = false;
				foreach (AnimationEvent e in evs) {
					bool inside = forward ? (e.time > from || (fresh && e.time >= from)) && e.time <= to
						: (e.time < from || (fresh && e.time <= from)) && e.time >= to;
					if (!inside) continue;
					Runtime.SendAnimationEvent(gameObject, e);
					if (s.generation != gen || destroyed) { interrupted = true; break; }
				}
				if (ends && !interrupted) Rewind(s);
			}
		}
	}
}

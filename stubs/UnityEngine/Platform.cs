// Stands in for Unity's engine (UnityEngine): Application, PlayerPrefs, Debug and the device
// (SystemInfo, WWW.EscapeURL, the Android bridge). There is no device and no network: what would
// leave the program is recorded in Host's lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static string loadedLevelName { get { return Runtime.loadedLevelName; } }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Runtime.pendingLevel = name; }

		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }

		public static NetworkReachability internetReachability { get { return Host.Reachability; } }
	}

	public static class Debug {
		public static void Log(object message) {
			if (!Host.Quiet) Console.WriteLine(message);
		}
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) {
			string s = message == null ? "Null" : message.ToString();
			Host.ErrorCount++;
			Console.Error.WriteLine("Error: " + s);
		}
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { LogError(exception.ToString()); }
	}

	// Kept in a file (Host.PlayerPrefsPath): read on first use, written by Save().
	public static class PlayerPrefs {
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values == null) Load();
				return values;
			}
		}

		internal static void Unload() { values = null; }

		static void Load() {
			values = new Dictionary<string, object>();
			if (!File.Exists(Host.PlayerPrefsPath)) return;
			foreach (string line in File.ReadAllLines(Host.PlayerPrefsPath, Encoding.UTF8)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		public static void Save() {
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in Values) {
				string kind = p.Value is int ? "i" : "s";
				string v = Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(Host.PlayerPrefsPath, sb.ToString(), Encoding.UTF8);
		}

		static string Escape(string s) {
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else sb.Append(c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier { get { return Host.DeviceUniqueIdentifier; } }
	}

	public sealed class WWW {
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	// No Android device: each call is recorded in Host.AndroidCalls as "class.member(args)".
	public class AndroidJavaObject : IDisposable {
		internal string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Record(methodName, args); }
		/// <summary>
		/// Gives default(T), such as null or 0, where Unity returns what the Java method returned.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return default(T); }

		/// <summary>
		/// Reads no Java field: an AndroidJavaObject type gives a new recorder named class.field
		/// and any other type gives its default, where Unity returns the field's value.
		/// </summary>
		public T GetStatic<T>(string fieldName) {
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}

		internal void Record(string methodName, object[] args) {
			string[] s = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < s.Length; i++) s[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
			Host.AndroidCalls.Add(className + "." + methodName + "(" + string.Join(", ", s) + ")");
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// One entry of the WindowManager stack: the scene to load and the values handed to it.
/// </summary>
public class WindowData {
	public string level;
	private Hashtable values = new Hashtable();
	
	public WindowData(string level) {
		this.level = level;
	}
	
	/// <summary>
	/// A name added twice keeps the last value.
	/// </summary>
	public void Add(string name, object value) {
		values[name] = value;
	}
	
	/// <summary>
	/// Gives null for a name never added.
	/// </summary>
	public object GetValue(string name) {
		return values[name];
	}
}

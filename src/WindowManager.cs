using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Kept across scenes on the object tagged WindowManager (beside MyLocalization). Holds a stack of
/// WindowData: the scene on screen reads its entry with Peek, and going back pops entries. Each load
/// tells the status bar (UIStatus) which scene comes, and fades out (CameraFade) to that scene.
/// </summary>
public class WindowManager : MonoBehaviour {
	private List<WindowData> stack = new List<WindowData>();
	
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// The top entry, or null when the stack is empty.
	/// </summary>
	public WindowData Peek() {
		if(stack.Count == 0)
			return null;
		return stack[stack.Count - 1];
	}
	
	/// <summary>
	/// Callers often Push and LoadLevel the same data, so an entry already on top is not pushed
	/// again.
	/// </summary>
	public void Push(WindowData data) {
		if(Peek() != data)
			stack.Add(data);
	}
	
	public WindowData Pop() {
		WindowData top = Peek();
		if(top != null)
			stack.RemoveAt(stack.Count - 1);
		return top;
	}
	
	/// <summary>
	/// Pops until an entry of scene `level` is on top, or the stack is empty.
	/// </summary>
	public void RemoveBehind(string level) {
		while(stack.Count > 0 && Peek().level != level) {
			stack.RemoveAt(stack.Count - 1);
		}
	}
	
	public void LoadLevel(WindowData data) {
		Push(data);
		GameObject.FindGameObjectWithTag("UIStatus").SendMessage("HidePanel", data.level);
		GameObject.FindGameObjectWithTag("Fade").SendMessage("FadeOut", data.level);
		Application.LoadLevel(data.level);
	}
	
	/// <summary>
	/// A scene loaded by name gets an entry of its own unless one of that scene is already on
	/// top, so a level opened from it has a window to go back to.
	/// </summary>
	public void LoadLevel(string level) {
		WindowData top = Peek();
		if(top == null || top.level != level)
			stack.Add(new WindowData(level));
		GameObject.FindGameObjectWithTag("UIStatus").SendMessage("HidePanel", level);
		GameObject.FindGameObjectWithTag("Fade").SendMessage("FadeOut", level);
		Application.LoadLevel(level);
	}
}

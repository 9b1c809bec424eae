/*
 * Shows a logo, cross-fades to a title image, then switches to the stage selection scene. Start is
 * a coroutine that runs the timed fade sequence and clears ondelay at its end. An Invoke call
 * clears onloading ten seconds after Start begins. Update checks both flags every frame and, once
 * both are false, asks the object tagged "WindowManager" to load "StageSelection" on each frame
 * from then on.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	public float splashdelay;
	public float titledelay;

	public GameObject logoimage;
	public GameObject titleimage;
	public GameObject title;

	public bool onloading = true;

	bool ondelay = true;

	void Awake()
	{
		onloading = true;
		ondelay = true;
		titleimage.SetActive (false);
	}

	// Use this for initialization
	IEnumerator Start () {
		// GetString with a null default returns null only when the key is missing, so "Version" is
		// written only on the first run.
		if (PlayerPrefs.GetString ("Version", null) == null) {
			PlayerPrefs.SetString ("Version", "1.0.6");
			PlayerPrefs.Save();
		}
		// The scene change waits for whichever finishes later: these ten seconds or the fade
		// sequence. With splashdelay 2 and titledelay 3, the sequence ends after 2+0.5+0.5+3 = 6
		// s, so the switch happens at 10 s.
		Invoke ("CompleteLoading", 10f);
		yield return new WaitForSeconds(splashdelay);
		GameObject.FindGameObjectWithTag ("Fade").SendMessage ("FadeOut", "Title");
		yield return new WaitForSeconds (0.5f);
		titleimage.SetActive (true);
		title.SendMessage ("RefreshTexture");
		logoimage.SetActive (false);
		yield return new WaitForSeconds(0.5f);
		GameObject.FindGameObjectWithTag ("Fade").SendMessage ("FadeIn");
		yield return new WaitForSeconds(titledelay);
		ondelay = false;
	}

	// Update is called once per frame
	void Update () {
		if (!ondelay && !onloading)
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
	}

	void CompleteLoading()
	{
		onloading = false;
	}
}

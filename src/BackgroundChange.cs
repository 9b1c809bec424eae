/*
 * Swaps or hides the UI background texture by scene name, or loads a chapter's background from
 * Resources by chapter number.
 */
using UnityEngine;

public class BackgroundChange : MonoBehaviour {
	
	public GameObject background;
	
	string SceneName;
	public Texture bg_title;
	public GameObject title;

	public void ChangeChapter(string levelName)
	{
		// Any other scene name leaves the background as it is.
		if(levelName=="Title")
		{
			background.GetComponent<UITexture>().mainTexture=this.bg_title;
		}
		else if(levelName=="StageSelection"||levelName=="Loading")
		{
			background.SetActive(false);
		}
		else if(levelName=="Game_Type_01")
		{
				background.SetActive(true);
		}
	}
	public void ChangeChapter(int chapter)
	{
		title.SetActive(false);
		// Chapter 3, for example, loads "Image/Background/ch3_background".
		string image="Image/Background/ch"+chapter+"_background";
		background.GetComponent<UITexture>().mainTexture=(Texture)Resources.Load(image,typeof(Texture));
	}
}

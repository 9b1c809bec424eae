using UnityEngine;

/// <summary>
/// What the map gives one tutorial bubble; the fields are those of TutorialComment. comment is the
/// text key in the language files.
/// </summary>
[System.Serializable()]
public class CommentInformation
{
	public string comment = string.Empty;
	public string appearMsg = string.Empty;
	public string disappearMsg = string.Empty;
	public string subMsg = string.Empty;
	// "yes": the bubble pauses the game until it is closed
	public string pause = "no";
	public string eventMsg = string.Empty;
	public string endPause = "no";
	public Vector3 position;
	public TutorialComment.BasePosition basePosition = TutorialComment.BasePosition.CENTER;
	public string linkurl = string.Empty;

	public CommentInformation ()
	{
	}
}

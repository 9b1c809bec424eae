using UnityEngine;

/// <summary>
/// What the map gives one tutorial image: the name of its prefab (LevelLoader.tutorialPrefabs),
/// where it stands and the messages that show and hide it.
/// </summary>
[System.Serializable()]
public class TutorialInformation
{
	public string image = string.Empty;
	public string appearMsg = string.Empty;
	public string disappearMsg = string.Empty;
	public string subMsg = string.Empty;
	// local position under the TutorialManager
	public Vector3 position;

	public TutorialInformation ()
	{
	}
}

using UnityEngine;

/// <summary>
/// Runs the level-start intro. Start triggers the stage animation and one numbered animation per
/// digit object, sets the digit sprites from the level index as GameStage does, and records the
/// level as last played. When the stage reports EndStageAnimation, the title animates. When the
/// title reports EndTitleAnimation, the GameManager is told to PlayGame and this intro object
/// destroys itself.
/// </summary>
public class GameStartMessage : MonoBehaviour {

    public GameObject stage;
    public GameObject[] index;
    public GameObject title;
    public UISprite index1sp;
    public UISprite index2sp;
    public UISprite index3sp;
    private int levelIndex;
    private string index1;
    private string index2;
    private string index3;
	// Use this for initialization
	void Start () {
        stage.SendMessage("DoAni");
        for (int i = 0; i < index.Length; ++i)
        {
            // Numbering starts at 1, so the first digit object plays "GameStartIndexAnimation1".
            index[i].SendMessage("DoAni", i + 1);
        }

        WindowData winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        levelIndex = (int)winData.GetValue("iLevelIndex");
        if (levelIndex / 100 == 0)
        {
            if (levelIndex % 100 / 10 == 0)
            {
                index1 = "font3_0" + (levelIndex % 10).ToString();
                index2sp.gameObject.SetActive(false);
                index3sp.gameObject.SetActive(false);
            }
            else
            {
                index1 = "font3_0" + (levelIndex % 100 / 10).ToString();
                index2 = "font3_0" + (levelIndex % 10).ToString();
                index3sp.gameObject.SetActive(false);
            }
        }
        else if (levelIndex >= 100)
        {
            index1 = "font3_0"+ (levelIndex / 100).ToString();
            index2 = "font3_0" + ((levelIndex % 100) / 10).ToString();
            index3 = "font3_0" + (levelIndex % 10).ToString();
        }
        if(GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().GetLanguage() == "Spanish")
        {
            index1 += "_es";
            index2 += "_es";
            index3 += "_es";
        }
        index1sp.spriteName = index1;
        index2sp.spriteName = index2;
        index3sp.spriteName = index3;
        
        // Stores this level as the last one played through PreferencesManager.
        PreferencesManager.SetLastPlayLevel(levelIndex);

	}

    void EndStageAnimation()
    {
        this.title.SendMessage("DoAni");
    }

    void EndTitleAnimation() {
        // DontRequireReceiver avoids an error if the GameManager has no PlayGame handler.
        GameObject.FindGameObjectWithTag("GameManager").SendMessage("PlayGame", SendMessageOptions.DontRequireReceiver);
        Destroy(this.gameObject);
    }
}

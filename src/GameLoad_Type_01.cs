/*
 * Builds a LevelData from the map path and level index stored in the top window, and loads it in
 * Awake. Start then hands the resulting window data to the WindowManager. If loading returned
 * null, it pops two windows and loads the second one popped instead.
 */
using UnityEngine;

public class GameLoad_Type_01 : MonoBehaviour {

    private LevelData levelData;
    private WindowData winData;
	// Use this for initialization
	void Awake () {
        WindowData winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        string path = (string)winData.GetValue("sMapPath");
        int levelIndex = (int)winData.GetValue("iLevelIndex");
        levelData = new LevelData(path, levelIndex);
        // A null result marks a failed load, which Start handles.
        this.winData = levelData.LoadLevel();
	}
    void Start()
    {
        if (this.winData != null)
        {
            GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", this.winData);
        }
        else
        {
            // The first Pop drops the top window; the second returns the window to reload.
            GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
            this.winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
            GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().LoadLevel(this.winData);
        }
    }
	
}

/*
 * Shows the current level number as up to three digit sprites. Each name is "font3_0" plus a
 * digit, unused digit sprites are hidden, and "_es" is appended for Spanish. Each sprite then gets
 * its name and a pixel-perfect size.
 */
using UnityEngine;

public class GameStage : MonoBehaviour {
    public UISprite index1sp;
    public UISprite index2sp;
    public UISprite index3sp;
    private string index1;
    private string index2;
    private string index3;
	// Use this for initialization
	void Start () {
        
        
        WindowData winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        int levelIndex = (int)winData.GetValue("iLevelIndex");
        // Example: level 7 gives "font3_07" with digits two and three hidden; 42 gives "font3_04"
        // and "font3_02"; 123 shows all three.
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
            index1 = "font3_0" + (levelIndex / 100).ToString();
            index2 = "font3_0" + ((levelIndex % 100) / 10).ToString();
            index3 = "font3_0" + (levelIndex % 10).ToString();
        }
        // The language comes from the MyLocalization component on the WindowManager object.
        if (GameObject.FindGameObjectWithTag("WindowManager").GetComponent<MyLocalization>().GetLanguage() == "Spanish")
        {
            index1 += "_es";
            index2 += "_es";
            index3 += "_es";
        }
        index1sp.spriteName = index1;
        index2sp.spriteName = index2;
        index3sp.spriteName = index3;
        // Resizes each sprite to its new image, since the digit images may differ in size.
        index1sp.MakePixelPerfect();
        index2sp.MakePixelPerfect();
        index3sp.MakePixelPerfect();
	}
}

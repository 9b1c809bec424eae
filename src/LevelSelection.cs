using UnityEngine;
using System.Collections;

/*LevelSelection 씬에서 처리하는 스크립트
레벨 화면 출력
연결된 정보 별 상태로 나타냄
루트 표시
 */

public class LevelSelection : MonoBehaviour {
    public GameObject[]         languageObject; // Image
    public GameObject[]         languagelabel;  // TextMessageComponent
    public ChapterFrame[]       chapters = new ChapterFrame[7]; // 7개 화면
    
    public void Awake () {
        GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen","main_screen");
        BGMManager.instance.PlayBGM("main");

        // Checks chapters 1 to 7. If every chapter is blocked, presentChapter keeps whatever value
        // it already had.
        for (int i =1; i<8; i++) {
            if(!PreferencesManager.GetRock(i)) {
                StaticManager.presentChapter = i;   //막히지 않은 첫 chapter 를 현재 chapter 로 설정
                break; 
            }
        }	
    }
    
    public void LoadLevel(int levelIndex) { // Level 스크립트에서 's'버튼을 리시브 하며 실행
        WindowData levelInfo = new WindowData("Temp_Loading"); // 저장소 Class 을 만들고  window 정보를 리시브 함

        int chapter;
        // Converts to a 1-based chapter. Example: level 30 gives chapter 2 and the path
        // "Maps/Galvovex/c2_30".
        if(levelIndex % 15 == 0){
            chapter = levelIndex / 15;
		}else{
	        chapter = levelIndex / 15+1;
		}
        
        string maptemp="Maps/Galvovex/c"+chapter+"_"+levelIndex;
        
        levelInfo.Add("sMapPath", maptemp);

        levelInfo.Add("iLevelIndex",levelIndex);
        
        // The same levelInfo object is pushed first and then used for loading.
        GameObject.FindGameObjectWithTag("WindowManager").SendMessage("Push", levelInfo);
        GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel",levelInfo);
    }

    //ChapterFrame 클래스에서 각 window를 출력함
    IEnumerator Start () {
        for ( int i=0; i<chapters.Length; i++ ) {
            // LoadImage receives the 0-based index i, which matches the offset math in
            // ChapterFrame.
            chapters[i].SendMessage("LoadImage", i);
        }
        GameObject.FindGameObjectWithTag("UIStatus").SendMessage("HidePanel","StageSelection");
        yield return new WaitForSeconds(0.2f);
        GameObject.FindGameObjectWithTag("ServerManager").SendMessage("LocatePicture");

        yield return new WaitForSeconds(0.1f);
        // Next buttons are shown only after the two waits and the LocatePicture request.
        for(int i=0; i<chapters.Length; i++) {
        	chapters[i].SendMessage("ShowNextButton",i);
        }
    }

    void ChangeLanguage() {
        for(int i=0; i<languageObject.Length; i++){
            languageObject[i].SendMessage("RefreshTexture",SendMessageOptions.DontRequireReceiver);

        }
        for(int i=0; i<languagelabel.Length; i++){
            languagelabel[i].SendMessage("SetTextMessage",SendMessageOptions.DontRequireReceiver);
        }
    }

    void CameraPosition(float pos) {
    }
}

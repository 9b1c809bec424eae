using UnityEngine;

[System.Serializable]
public class movePanel {
	public GameObject go;			//background 화면
	public float moverate;	//background 화면 속도에 대한 배율 ex) 1:0.5:0.2, 1보다 작아야 함
}

/*LevelSelection scene의 창을 이동시킬 때 쓰는 스크립트*/
public class SpringScroll : MonoBehaviour {

    public GameObject parent;    // LevelSelection script가 연결된 LevelSelection Game object

	public float iphonerate; // iphone 시점 배율
	public float ipadrate; // ipad 시점 배율
	float rate; // 현재 시점 배율

	public movePanel[] mp;  // 배경 화면 담을 리스트
	public Camera[] resizecamera; //배경화면 카메라

	// 레벨 10 부터 102 까지의 위치
	static readonly float[] levelPositions = {
		191, 377, 284, 424, 680, 847, 1120, 1312, 1575, 1629,
		1350, 1372, 1395, 1684, 1925, 1954, 1899, 2144, 2332, 2314,
		2571, 3031, 3323, 3632, 3940, 4256, 4550, 4297, 3965, 3682,
		3370, 3251, 3590, 3914, 4232, 4600, 4954, 5251, 5557, 5840,
		6150, 6158, 5873, 5557, 5270, 5013, 5237, 5580, 5927, 6253,
		6558, 6835, 7102, 7268, 7544, 7508, 7266, 7323, 7623, 7845,
		8092, 8377, 8134, 7982, 8280, 8498, 8755, 8956, 9176, 9478,
		9792, 10062, 10062, 9782, 9455, 9181, 9211, 9533, 9815, 10134,
		10424, 10726, 11008, 11289, 11124, 10887, 11093, 11406, 11620, 11840,
		11750, 11520, 11610
	};

	void GetMessage() { //SpringScroll 가 달린 게임 오브젝트의 내부 transform.localPosition 이 변할때 실행
		float current = gameObject.transform.localPosition.x;
        parent.SendMessage("CameraPosition", current);
		// The scroll is clamped to 0 to 12300. On a clamped frame the backgrounds are not moved,
		// so they keep their previous positions.
		if(current >= 12300) {
			gameObject.transform.localPosition = new Vector3(12300, 0, 0);
		}else if(current <= 0) {

            gameObject.transform.localPosition = Vector3.zero;
        }else{
	        for(int i=0;i<mp.Length;i++){
                mp[i].go.transform.localPosition = new Vector3(current * mp[i].moverate, 0, 0);  
	        } //배경 이동

		}
	}
    //카메라 시야 각을 rate에 맞게 조절
    void Awake() {
        // Example: 4:3 (1.33) uses ipadrate, 3:2 (1.5) uses iphonerate, and 16:9 (1.78) uses 1.
        float screenrate = (float)Screen.width/(float)Screen.height;
        if(screenrate < 1.49) {
            rate = ipadrate;
        } else if(1.49 <= screenrate && screenrate < 1.59) {
            rate = iphonerate;
        } else {
		    rate=1;
        }
        for(int i=0; i<resizecamera.Length; i++){
            // rate must be nonzero. Example: rate 0.8 gives orthographicSize 1.25.
            resizecamera[i].orthographicSize = 1/(rate);
		} 
        // Requires at least two cameras. Example: rate 0.8 raises the second camera by 540 - 432 =
        // 108.
        Vector3 camPos = resizecamera[1].transform.localPosition;
        resizecamera[1].transform.localPosition = new Vector3(camPos.x, camPos.y + (540-rate*540),0);
	}
	void Start() {
        StartFocus(PreferencesManager.GetLastPlayLevel());
    }
    
  	void StartFocus(int level) {
        // The foreground position is scaled by rate, while backgrounds use only moverate.
        transform.localPosition = new Vector3(GetLevelPosition(level)*rate, 0, 0);
        for(int i=0;i<mp.Length;i++){
            mp[i].go.transform.localPosition = new Vector3(GetLevelPosition(level)*mp[i].moverate, 0, 0); //background position
        } 
	}
    
    void RockFocus(int chapter) {
        // Each background springs to its own scaled target with strength 5, so layers travel
        // different distances.
        SpringPosition.Begin (gameObject, new Vector3(GetRockPosition(chapter)*rate,0,0), 5);
        for(int i=0; i<mp.Length; i++){
            SpringPosition.Begin( mp[i].go, new Vector3(GetRockPosition(chapter) * mp[i].moverate, 0,0), 5);
        }
        GameObject.FindGameObjectWithTag("ChapterData").SendMessage("StartRockAnimation", chapter);

    }
	//row 의 가장 왼쪽 x 좌표
	float GetRockPosition ( int chapter ) { 
		if ( chapter == 1 ) { 
			return 1120;
		} else 	if ( chapter == 2 ) { 
			return 3031;
		} else if ( chapter == 3 ) { 
			return 4954;
		} else if ( chapter == 4 ) { 
			return 6835;
		} else if ( chapter == 5 ) { 
			return 8755;
		} else if ( chapter == 6 ) { 
			return 10726;
		}
		// Any chapter outside 1 to 6 scrolls to 10000.
		return 10000;
	}

	// 레벨에 맞는 화면 x 좌표
	float GetLevelPosition ( int level ) {
		// Levels below 10 sit at the left edge, and levels from 103 use the last row's x.
		if ( level < 10 ) {
			return 0;
		}
		if ( level >= 103 ) {
			return 11840;
		}
		return levelPositions[level - 10];
	}
}

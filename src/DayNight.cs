using UnityEngine;
using System;

/*현재시간에 따라 스테이지 선택 화면의 상태를 아침으로보여줄지 밤화면으로 보여줄지 결정해주는 스크립트*/
public class DayNight : MonoBehaviour {

	public GameObject[] dayobject;
	
    void Start() {

        int time = DateTime.Now.Hour;
        
        // Hour runs 0 to 23, so the night background covers only 19:00 to 23:59. Hours after
        // midnight use the day background.
        if(time >= 19) {        //19시 이후면 밤 배경으로 바꾸고 낮 오브젝트를 숨김
            gameObject.GetComponent<UISprite>().spriteName = "z_1_bg_night";
            for(int i=0; i<dayobject.Length; i++){
                dayobject[i].SetActive(false);
			}
		} else {			//그 외에는 낮 배경
            gameObject.GetComponent<UISprite>().spriteName = "z_1_bg";
        }
	}
}

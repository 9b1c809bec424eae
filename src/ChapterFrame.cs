using UnityEngine;

/*스테이지 화면 하나의 관리*/
[System.Serializable]
public class AnimationObject{
    public GameObject AniObj; // 돌뿌수는 이미지,
    public string AniName; // 이미지 애니메이션 연결된 이름
}

public class ChapterFrame : MonoBehaviour {
    public int currentChapter;
    public AnimationObject[] animations;
    public GameObject bubbleParticle;
    public GameObject nextButton;	// UI인 next 버튼을 연결시킴
    public float limitleft, limitright;  // 배경을 만들 때 넓이/2 값을 주면 됨
    public bool visible =true; // 현재 보이는 상태인지 아닌지
    
    public Level[] levels = new Level[15]; // 15개의 Level 오브젝트 할당
    
    void Awake() {
        if(bubbleParticle != null) {
            bubbleParticle.SetActive(false);
        }
    }

    /// <summary>
    /// Sends DoAnimation to every entry, and shows the bubble particle only when at least one
    /// animation exists.
    /// </summary>
    void DoAnimations() {
        if(animations.Length != 0) {
            for(int i=0; i<animations.Length; i++) {
                    animations[i].AniObj.SendMessage("DoAnimation", animations[i].AniName);
            }
            if(bubbleParticle != null) {
                bubbleParticle.SetActive(true);
            }
        }
    }
    //레벨 화면을 눈 앞에 출력함, Star 뛰우고 스테이지(레벨)위 닫힌 Lock, 스테이지 갯수(숫자) 처리
    void LoadImage(int chapter) {
        for ( int i=0; i<levels.Length; i++) {
            // chapter is 0-based here, since LevelSelection passes the array index. Example:
            // chapter 2 with i=0 gives level 31, so each frame covers 15 consecutive levels.
            int levelIndex= ((chapter*15) + (i+1));
            levels[i].SendMessage("StageView", levelIndex);
        }
    }

    void ShowNextButton(int chapter) {
        // presentChapter is 1-based, hence the +1. Frame index 2 shows its next button only when
        // presentChapter is 3.
        if(chapter + 1 == StaticManager.presentChapter && nextButton != null) {
            nextButton.SetActive(true);	// 버튼 프리팹의 활성화
        }
    }

	void ShowNextButtonRock() {
        if(nextButton != null) {
            nextButton.SetActive(true);
        }
    }
    void ShowAll () {
        nextButton.SetActive(true);
    }

    void HideAll () {
        nextButton.SetActive(false);
    }
}

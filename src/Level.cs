/*
 * Draws one stage cell on the level-selection map and opens that stage when clicked. StageView
 * reads the stage's score from StaticManager.levelscore and picks one of four looks: cleared
 * (score above 0), failed (0), blocked (negative but not -2) or defense (-2). It then opens or
 * locks the cell by the score of its chapter's first stage. Setting the state property enables the
 * button and tints the frame and lock image, and setting starCount redraws the stars only while
 * the cell is open. A click on an open cell either shows a yes/no dialog or sends LoadLevel to the
 * StageSelection object.
 */
using UnityEngine;

/*Stage 한 칸*/
public class Level : MonoBehaviour {
	public enum State {
		OPEN,
		LOCK
	}
    public GameObject   yesnoDialogprefab; 
    public GameObject   okDialogprefab;  //돌로 막혀진 레벨 다이얼로그 출력  
	/// <summary>
	/// Click handling and the defense check near the end of StageView use this field, while the
	/// rest of StageView uses its stage argument, so the two numbers are separate.
	/// </summary>
	public int level = 1;// 이름과 ID값을 적어주세요, 스테이지 순서를 UI_Manager 에 저장하였지만 여기서 IND 값을 수정시킬 수 있음
	[SerializeField]
	private int			_starCount;
	[SerializeField]
	private State		_state= State.LOCK;
    
    public GameObject frame, cover, label, particle, rockAni, next,lockimg;
    public GameObject[] stars = new GameObject[3]; // Naming the stars after Level so Levelname + number
    public GameObject  photoframe1, photoframe2, photoframe3;    
    private GameObject photo1, photo2, photo3;
    public UITexture fbphoto1, fbphoto2, fbphoto3;
    public GameObject road;     
	/// <summary>
	/// Each write updates the visuals at once: LOCK disables the UIButton and greys the frame and
	/// lock image, OPEN turns them back on and white.
	/// </summary>
	public State state {
		get {
			return this._state;
		}
		set {
			this._state = value;

			if ( value == State.LOCK ) { 
				this.gameObject.GetComponent<UIButton>().isEnabled = false;
				frame.GetComponent<UISprite>().color = Color.gray;
                lockimg.GetComponent<UISprite>().color = Color.gray;

			} else if ( value == State.OPEN ) { 
				this.gameObject.GetComponent<UIButton>().isEnabled = true;
				frame.GetComponent<UISprite>().color = Color.white;
                lockimg.GetComponent<UISprite>().color = Color.white;

            }
		}
	}

	/// <summary>
	/// Stars are redrawn on write only when already OPEN. StageView writes this before it sets
	/// state, so that check sees the state left over from the previous call.
	/// </summary>
	public int starCount {
		get {
			return this._starCount;
		}
		set {
			this._starCount = value;

			if ( this._state == State.OPEN ) { 
                showStars();
			}
		}
	}
	/// <summary>
	/// Any photo frame not assigned in the inspector is found by its child name. Its "photo" child
	/// then has its rotation reset and supplies the fbphoto texture, and the frame is hidden until
	/// something shows it.
	/// </summary>
	void Awake () {
        if(photoframe1 == null){
		        photoframe1 = transform.FindChild("photo1").gameObject;
        }

        if (photo1 == null) {
            photo1 = photoframe1.transform.FindChild("photo").gameObject;
            photo1.transform.rotation = Quaternion.identity;
	        fbphoto1 = photo1.GetComponent<UITexture>();
        }
        photoframe1.SetActive(false);


        if(photoframe2 == null){
            photoframe2 = transform.FindChild("photo2").gameObject;
        }

        if (photo2 == null) {
            photo2 = photoframe2.transform.FindChild("photo").gameObject;
            photo2.transform.rotation = Quaternion.identity;
	        fbphoto2 = photo2.GetComponent<UITexture>();
        }

        photoframe2.SetActive(false);

        if(photoframe3 == null){
            photoframe3 = transform.FindChild("photo3").gameObject;
        }
        if (photo3 == null) {
            photo3 = photoframe3.transform.FindChild("photo").gameObject;
            photo3.transform.rotation = Quaternion.identity;
	        fbphoto3 = photo3.GetComponent<UITexture>();
        }
		photoframe3.SetActive(false);

	}
    
    /// <summary>
    /// The stage number comes from ChapterFrame.LoadImage as chapter*15 + slot + 1, so it starts at
    /// 1.
    /// </summary>
    void StageView(int stage) {
        //defaul 값
        particle.SetActive(false);
        cover.SetActive(false);
        label.SetActive(false);
 		lockimg.SetActive(false);
        
        if(label != null) {
            label.SetActive(false);
        }
        if(rockAni != null) {
        	rockAni.SetActive(false);
		}
        for( int i=0; i<stars.Length; i++) {
            stars[i].SetActive(false);
        }
        
        // Converts the stage to a 1-based chapter of 15 stages: stage 30 gives 30/15 = 2, stage 31
        // gives 31/15 + 1 = 3.
        int chapter;    //챕터는 1부터 시작
        if(stage % 15 == 0){
            chapter = stage / 15;
		}else{
	        chapter = stage / 15+1;
		}
        
        starCount = StaticManager.levelscore[stage];       
    	
        
        // A score of -2 marks a defense stage and takes the final else branch. All other scores
        // activate the stars only in past and current chapters, so later chapters keep them
        // hidden.
        if(starCount != -2) {                       //일반적인 스테이지라면
            if(chapter < StaticManager.presentChapter) {      // 현재 지난 chapter 라면, StaticManager.presentChapter 는 1부터 시작
                for(int i=0; i<stars.Length; i++) {
                    stars[i].SetActive(true);
                }
            
            }
            else if( chapter == StaticManager.presentChapter){  // 현재 할 수 있는 chapter 라면
                for( int i=0; i<stars.Length; i++) {
                    stars[i].SetActive(true);
                }
            
            }
            else if( chapter > StaticManager.presentChapter){} // 아직 오지 못한 chapter 라면
            
            // showStars only changes sprite names, so stars that are still inactive from the reset
            // above stay hidden.
            if(starCount > 0) {// 클리어인 경우
                this.gameObject.GetComponent<UIButton>().pressed = Color.gray;
                frame.GetComponent<UISprite>().spriteName = "stage_clear";
                if(road != null) {
                    road.GetComponent<UISprite>().color = new Color(150f/255f, 234f/255f, 22f/255f, 1f);
                } 
				if(rockAni != null) {
                	rockAni.SetActive(false);
				}
                
                label.SetActive(true);
                
                showStars();
                		

            }
            else if( starCount == 0) { // 실패한 경우
                this.gameObject.GetComponent<UIButton>().pressed = Color.gray;
                particle.SetActive(true);
                cover.SetActive(true);
                frame.GetComponent<UISprite>().spriteName = "stage_unclear";
                if(road != null) {
                    road.GetComponent<UISprite>().color = new Color(150f/255f, 234f/255f, 22f/255f, 1f);
                }
                if(rockAni != null) {
                	rockAni.SetActive(false);
				}                
                label.SetActive(true);
                showStars();

            }
            else if( starCount < 0) { // 준비한 패턴 실수 --<-> -2와 다르다... 디펜스게임은 꺠는 과정에 대한 점수가 없음 
                // A pressed colour of white, the red road, the rock animation and the lock image
                // together show a stage blocked by a rock, with every star removed.
                this.gameObject.GetComponent<UIButton>().pressed = Color.white;
                
                frame.GetComponent<UISprite>().spriteName = "stage_unclear";
                if(road != null) {
                    road.GetComponent<UISprite>().color = new Color(234f/255f, 45f/255f, 22f/255f, 1f);
                }
                if(rockAni != null) {
                    rockAni.SetActive(true);
                }

				lockimg.SetActive(true);
                                
                //레벨에 막혀있는 상태가 출력됨
                dismissStars();  // 별 제거

            }
        }
        else{                                       //defense game type이라면
            this.gameObject.GetComponent<UIButton>().pressed = Color.gray;
            frame.GetComponent<UISprite>().spriteName = "stage_defense";
            label.SetActive(true);
            if(road != null) {
                road.GetComponent<UISprite>().color = new Color(150f/255f, 234f/255f, 22f/255f, 1f);
            }
            if(rockAni != null) {
            	rockAni.SetActive(false);
			}
            showStars();
            
            // Uses the level field, not stage. For level 15 this checks levelscore[16], so the
            // cover and particle mark a chapter's last stage when the next stage is blocked.
            if(level % 15 == 0 && StaticManager.levelscore[level+1]<0 ){       //한챕터의 마지막 값이며 다음이 막힌경우 cover, particle 출력
				particle.SetActive(true);
                cover.SetActive(true);
				
			} 
			// Defense stages always show all three stars as dead, replacing whatever showStars
			// just set.
			for(int i=0; i<stars.Length; i++){
                stars[i].SetActive(true);
                stars[i].GetComponent<UISprite>().spriteName = "star_dead";
			}
            
        }
        // The first stage of the chapter decides the lock: for chapter 2 this reads
        // levelscore[16]. Any negative score there, -2 included, locks every cell of that chapter.
        if(StaticManager.levelscore[((chapter)*15)-14] >=0 ){
			state = State.OPEN;
        } else {
            state = State.LOCK;
        }
        // Reaches HideNext through SendMessage on this same object.
        if(next != null) {
            gameObject.SendMessage("HideNext");
        }
    }

    void HideNext () {
        next.SetActive(false);
    }
    
    void dismissStars() {
        for(int i=0;i<stars.Length;i++) {
            if(stars[i]!=null){
        	GameObject star = stars[i];
            star.SetActive(false);
            }
        }

    }

	/// <summary>
	/// Star i is lit when starCount &gt; i. With starCount 2, stars 0 and 1 get "star" and star 2
	/// gets "star_dead". Missing entries are skipped.
	/// </summary>
	void showStars() {
        for(int i=0; i<stars.Length; i++){
            if(stars[i] != null) {
                GameObject star = stars[i];
                if(starCount>i){
            	    star.GetComponent<UISprite>().spriteName = "star";
                }else{
		            star.GetComponent<UISprite>().spriteName = "star_dead";
                }
            }
        } 
    }

	
    /// <summary>
    /// Does nothing when locked or when this level's score is -1. When sunlightitem is 1 and
    /// sunlight is 0, a dialog opens instead of the level.
    /// </summary>
    void OnMouseClick() {
        if(state == State.OPEN && StaticManager.levelscore[level]!= -1){ // -1 인 경우가 스테이지 값을 보여주지 않는 것
            
            if(StaticManager.sunlightitem == 1 && StaticManager.sunlight == 0) {
                ShowHeartDialog();
            } else {
                GameObject.FindGameObjectWithTag("StageSelection").SendMessage("LoadLevel", level);
            }
        }
    }

    /// <summary>
    /// The dialog is given this object as receiver and "onYes" as the method name, so a yes answer
    /// comes back to onYes below.
    /// </summary>
    void ShowHeartDialog () {	
		
		var newDialog = (GameObject)Instantiate(yesnoDialogprefab);
		var go = newDialog.GetComponent<newDialog_YesNo>();
        
        go.localText = "No_Heart_LevelSelection";
		go.receiver = gameObject;
		go.yesFunctionName = "onYes";
		newDialog.SetActive(true);
	}
    void onYes() {
        // Passes the yes answer on to the object tagged UIStatus.
        GameObject.FindGameObjectWithTag("UIStatus").SendMessage("onYes");
    }

    /// <summary>
    /// Shows a one-button dialog with the localized key "StageOpen_Payment", using this object as
    /// receiver.
    /// </summary>
    void PaymentDialog() {
		var newDialog = (GameObject)Instantiate(okDialogprefab);
		var go = newDialog.GetComponent<newDialog_Ok>();
        go.localText = "StageOpen_Payment";
		go.receiver = gameObject;
		newDialog.SetActive(true);
    }
    /// <summary>
    /// Same dialog setup as PaymentDialog, but with the text key "Not_StageClear".
    /// </summary>
    void NotClearStageDialog() {
		var newDialog = (GameObject)Instantiate(okDialogprefab);
		var go = newDialog.GetComponent<newDialog_Ok>();
        go.localText = "Not_StageClear";
		go.receiver = gameObject;
		newDialog.SetActive(true);
    }
}

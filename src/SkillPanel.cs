using UnityEngine;

/// <summary>
/// Shows skill effects on the board: fog, heal and earthquake, plus locking the skill icons at game
/// over.
/// </summary>
public class SkillPanel : MonoBehaviour {
	
	public tk2dSpriteAnimator skill1ani;	// 안개
	public tk2dSpriteAnimator skill4ani;	// 지진
	public GameObject skill2effect;	// 원형 안개
	public GameObject Skill1;	// 숨은 스킬 1이미지
	public GameObject Skill2;	// 숨은 스킬 2이미지
	public GameObject Skill3;	// 숨은 스킬 3이미지
	public GameObject Skill4;	// 숨은 스킬 4이미지
	
	private bool focus;	// 스킬 1, 4 시 스킬 타겟으로 선택 활성/비활성화 체크
	private Vector3 SkillPosition;	// 스킬 팝업 생성 위치에 활용하기 위한 임시 변수
	private GameObject skilleffect;	// heal destroy에 활용하기 위한 임시 객체
	private GameObject healeffect;	// hp +1 effect
	private bool oneffect; // double touch 프리팹 처리 위한 임시 bool
	private float time;	// heal effect 유지시간 처리하기 위한 임시 변수
	private bool onpause;	// pause panel 시 일일이 파괴하기 귀찮아서

	// Skill 1, 4의 focus가 활성화되었을 때의 위치, 정수 선택 시의 물고기 안에 힐 이펙트
	void getEffectPosition(Vector3 pos) {
		SkillPosition.x = pos.x;
		SkillPosition.y = pos.y;
		// Uses z minus 1 so the effect is drawn in front of the target.
		SkillPosition.z = pos.z-1;
	}

	void UseSkill(string skill) {
		if(skill=="skill1") {	// 안개 생성
			Instantiate(skill1ani, SkillPosition,Quaternion.Euler(0,0,135));
		} else if(skill=="skill2" && !oneffect) {	// heal, 첫 선택
			skilleffect = (GameObject)Instantiate(skill2effect);
			// The heal effect is found by tag after the prefab is created; SkillPause hides and
			// shows it.
			healeffect = GameObject.FindGameObjectWithTag("HealEffect");
			oneffect = true;
		} else if(skill=="skill2" && oneffect) {	// heal, 그 이후에 선택으로 호출 시 유지시간 새로고침
			time = 0;
		} else if(skill=="skill4") {	// 지진 생성
			Instantiate(skill4ani, SkillPosition, Quaternion.identity);
		}
	}
	
	void SkillPause(bool on) {
		onpause = on;
		if(oneffect) {
			if(on) healeffect.SetActive(false);
			else healeffect.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The timer runs only while the heal effect exists and the game is not paused.
		if(oneffect && !onpause) {	// skill2 활성화 상태 중 pause panel 안 띄워진 상태일 때만
			time+=Time.deltaTime;
		}
		
		// Removes the heal effect after 10 seconds of unpaused time.
		if(time>10) {	// 10초 지나면 다시 원상 복구
			Destroy(skilleffect);
			oneffect = false;	// 다시 정수 누르면 이펙트 새로 생성
			time = 0;
		}
	}
	
	void Endeffect() {
		if(skilleffect!=null) {
			Destroy(skilleffect);
			oneffect = false;
			time = 0;
		}
	}
	
	void GameOver() {
		// Each skill icon is set to LOCK only if it is not locked already.
		if(Skill1.GetComponent<GameItem>().state != States.LOCK ) Skill1.GetComponent<GameItem>().SetState(States.LOCK,null);
		if(Skill2.GetComponent<GameItem>().state != States.LOCK ) Skill2.GetComponent<GameItem>().SetState(States.LOCK,null);
		if(Skill3.GetComponent<GameItem>().state != States.LOCK ) Skill3.GetComponent<GameItem>().SetState(States.LOCK,null);
		if(Skill4.GetComponent<GameItem>().state != States.LOCK ) Skill4.GetComponent<GameItem>().SetState(States.LOCK,null);
		if(skilleffect!=null) {
			Destroy(skilleffect);
			oneffect = false;
			time = 0;
		}
	}
}

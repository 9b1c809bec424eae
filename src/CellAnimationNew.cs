/*
 * Drives a cell's Animator and tk2d sprites from its level, whether it is under attack, and its
 * explosion. The level arrives through OnLevelChange, while attack status is worked out again from
 * the parent cell's CellAI when Appeared runs. EndAnimation then passes both to the Animator and
 * swaps each sprite to the matching level and attack or help name. During an explosion the bomb
 * flag blocks those swaps until NukeExplodeEnd brings them back.
 */
using UnityEngine;

/// <summary>
/// Per-image sprite names: one attack and one help name for each of levels 1 to 3, plus the name
/// shown while exploding.
/// </summary>
[System.Serializable]
public class LevelObject {
	public tk2dSprite Image;
	public string level1_attack;
	public string level2_attack;
	public string level3_attack;
	
	public string level1_help;
	public string level2_help;
	public string level3_help;
	
	public string explode;
}

public class CellAnimationNew : MonoBehaviour {
	
	public GameObject parentCell;
	public LevelObject[] changeImageObject;

	private bool attack;
	private bool bomb;
	
	CellAI ai;
	CellBase ac;
	Animator ani;
	
	int level = 1;
	
	public GameObject explodeanimation;
	
	
	void Start() {
		if(explodeanimation != null){	
			explodeanimation.SetActive(false);
		}
		ai = parentCell.GetComponent<CellAI>();
		// The cell comes from an ActiveCell or InactiveCell parent; with neither, ac stays null
		// and attack keeps its previous value.
		if(parentCell.GetComponent<ActiveCell>() != null) {
			ac = parentCell.GetComponent<ActiveCell>().parent();
		} else if(parentCell.GetComponent<InactiveCell>() != null) {
			ac = parentCell.GetComponent<InactiveCell>().parent();
		}
		ani = gameObject.GetComponent<Animator>();
		for(int i = 0; i < changeImageObject.Length; i++){
			if(changeImageObject[i].Image != null){
			changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level1_help);
			}
		}
	}
	
	/// <summary>
	/// Only stores the level; the Animator and sprites pick it up on the next refresh.
	/// </summary>
	private void OnLevelChange(int l) {
		level = l;
		
	}
	
	private void Appeared() {
		RefreshAnimation();
	}
	
	private void RefreshAnimation() {
		
		if(ai != null && ac != null) {
			int attacker_tentaclers = ai.FilterAttack(ai.GetAllTargetTo(ac)).Count;
			
			
			if(attacker_tentaclers == 0) {
				attack = false;
			} else {
				attack = true;
			}
		}
		EndAnimation();
	}
	
	private void EndAnimation() {
		
		ani.SetInteger("level", level);
		ani.SetBool("attacked", attack);
		
		ChangeSprite();
	}
	
	private void ChangeSprite(){
		if(bomb == false){
			for(int i = 0; i < changeImageObject.Length; i++){
				if(changeImageObject[i].Image != null){
					// A level outside 1 to 3 matches no case and leaves the sprite unchanged.
					if(level == 1 && attack == true)
			   	 		changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level1_attack);
		 			else if(level == 2 && attack == true)
		  				changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level2_attack);
					else if(level == 3 && attack == true)
		  				changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level3_attack);
					else if(level == 1 && attack == false)
		  				changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level1_help);
					else if(level == 2 && attack == false)
		  				changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level2_help);
					else if(level == 3 && attack == false)
		  				changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].level3_help);
				}
			}
		}
	}
	
	void PlayExplodeAnimation(){
		bomb = true;
		if(explodeanimation != null){	
			explodeanimation.SetActive(true);
			explodeanimation.GetComponent<tk2dSpriteAnimator>().PlayFrom(0);
		}
		ani.SetBool("explode", true);
		ChangeSpriteBomb();
	}
	
	private void ChangeSpriteBomb(){
		for(int i = 0; i < changeImageObject.Length; i++){
			if(changeImageObject[i].Image != null){
			   	changeImageObject[i].Image.spriteId = changeImageObject[i].Image.GetSpriteIdByName(changeImageObject[i].explode);
			}
		}
	}
	
	void NukeExplode(){
			// Notifies parent objects of the bomb, then hides the explosion effect 0.8 seconds
			// later.
			gameObject.SendMessageUpwards("Bomb");
			Invoke("Hide", 0.8f);
	}
	void Hide(){
		if(explodeanimation != null){	
			explodeanimation.GetComponent<tk2dSpriteAnimator>().Stop();
			explodeanimation.SetActive(false);
		}
	}
	
	void NukeExplodeEnd(){
		// Clearing bomb before ChangeSprite lets the level sprites return.
		bomb = false;
		ani.SetBool("explode", false);
		ChangeSprite();
	}
}

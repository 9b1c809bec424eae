/*
 * Shows one of several offer panels and counts down the time left on it. ShowPromotion picks a
 * panel number from the current chapter and shared StaticManager values, or reuses the stored
 * event while its end time is still ahead. ShowPromotion2 turns on that panel, saves a new event
 * and its end time only when the number changed, and then starts SpecialTimer. The caller sets
 * timer in seconds. Each button handler sends its own purchase id to the BuyingManager object.
 */
using UnityEngine;
using System;
using System.Collections;

public class PromotionPopup : MonoBehaviour {
	public GameObject[] panels;
	public int panelnum;
	public int timer;
	public UILabel specialOfferTimer;
	
	// Use this for initialization
	void Awake () {
		for(int i = 0; i < panels.Length; i++)panels[i].gameObject.SetActive(false );
	}
	
	IEnumerator SpecialTimer(){
		while(timer>=0){
			yield return new WaitForSeconds(1f);
			// The timer drops before it is shown, so a start of 125 reads "2:04" after the first
			// second. Once timer goes below zero the loop ends and the label is set to "0:00".
			timer--;
			int min = timer/60;
			int sec = timer%60;
			specialOfferTimer.text = min +":"+ sec.ToString("D2");
		}
		specialOfferTimer.text = "0:00";
	}
	
	void ShowPromotion2(int num){
		for(int i = 0; i < panels.Length; i++){
			// Panel numbers start at 1, so num 1 shows panels[0]. A number outside 1 to
			// panels.Length leaves every panel hidden.
			if(i+1 == num){
				panels[i].SetActive(true);
			}else{
				panels[i].SetActive(false);
			}
		}
		// The end time is only reset when a different event is stored, so reopening the same offer
		// keeps its countdown running.
		if(PreferencesManager.GetPromotionEvent() != num){
			PreferencesManager.SetPromotionEvent(num);
			PreferencesManager.SetPromotionEndTime();
		}
		gameObject.SendMessage("SpecialTimer");
	}
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so Range(5,9) picks 5 to 8. An event stored
	/// whose time still runs is shown again; chapter 1 or an event whose time ran out gets the
	/// default panel 5.
	/// </summary>
	void ShowPromotion(){
		int chap = StaticManager.presentChapter;
		int timn = PreferencesManager.GetPromotionEvent();
		// This local panelnum hides the public field of the same name, which this method never
		// changes.
		int panelnum = 5;
		
		// A stored event of -1 means none is saved, and only then is a new number drawn.
		if(chap > 1 && timn == -1){
			if(StaticManager.sunlightitem == 3){	// Sunlight InChapter
				if(chap == 2 || chap == 3){
					panelnum = UnityEngine.Random.Range(5,9);
				}else{
					panelnum = UnityEngine.Random.Range(5,10);
				}
			}else if(StaticManager.chargeTime == 600){	// Sunlight 600
				if(chap == 2){
					// Range(2,3) can only return 2.
					panelnum = UnityEngine.Random.Range(2,3);
				}else if(chap == 3){
					panelnum = UnityEngine.Random.Range(2,7);
				}else{
					panelnum = UnityEngine.Random.Range(2,10);
				}
			}else{ 
				if(chap==2){
					panelnum = 1;
				}else if(chap == 3){
					panelnum =UnityEngine.Random.Range(1,4);
				}else{
					panelnum = UnityEngine.Random.Range(1,10);
				}
			}
		}else if(timn != -1 && PreferencesManager.GetPromotionEndTime() > DateTime.Now){
			// the offer shown before, while its time runs
			panelnum = timn;
		}
		
		ShowPromotion2(panelnum);
		
	}
	
	void Close(){
		// ReadyforShop is only sent when sunlight is zero and the popup was not opened from the
		// icon. The iconclick flag is cleared on every close.
		if(StaticManager.sunlight == 0){
			if(!StaticManager.iconclick) GameObject.FindGameObjectWithTag("UIStatus").SendMessage("ReadyforShop", SendMessageOptions.RequireReceiver);
		}
		StaticManager.iconclick = false;
	}
	
	void Buying(string id){
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", id, SendMessageOptions.RequireReceiver);
	}
	
	void Button0Click(){
		Buying("promotion01");
	}
	void Button1Click(){
		Buying("promotion2");
	}
	void Button2Click(){
		Buying("promotion3");
	}
	void Button3Click(){
		Buying("promotion4");
	}
	void Button4Click(){
		Buying("promotion5");
	}
	void Button5Click(){
		Buying("promotion6");
	}
	void Button6Click(){
		Buying("promotion7");
	}
	void Button7Click(){
		Buying("promotion8");
	}
	void Button8Click(){
		Buying("promotion9");
	}
	void Button9Click(){
		Buying("promotion10");
	}
}

/*
 * Shop screen that asks for confirmation before each purchase and then passes a product id to the
 * object tagged BuyingManager. Each ItemNClick sets the clicked flag, so further taps are ignored,
 * and opens a yes/no dialog whose yes callback is the matching BuyN and whose no callback is
 * Close. Both of those clear the flag. Items 7 to 10 first check StaticManager.sunlightitem and
 * may show an OK dialog instead, and its OK also calls Close.
 */
using UnityEngine;

public class ShopPanel : MonoBehaviour {
	
	public GameObject yesnoDialogPrefab;	// 예/아니오 창
	public GameObject okDialogPrefab;	// 확인 창
	/// <summary>
	/// The flag is set before any dialog opens. It is cleared only by Close, a BuyN or
	/// OnApplicationPause, so until one of these runs, every item tap is ignored.
	/// </summary>
	private bool clicked = false;	// 버튼 처리를 막기 위한 중복 터치 방지 검사여부 체크
	
	// Use this for initialization
	void Awake () {
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendScreen", "store_screen");  	
	}
	
	// 사용중일 때 클릭 정지
	void ShowCantUseItem() {
		GameObject dialog = (GameObject)Instantiate(okDialogPrefab);
		newDialog_Ok d = dialog.GetComponent<newDialog_Ok>();
		d.receiver = gameObject;
		// OK calls back Close so the clicked guard is released.
		d.OkFunctionName = "Close";
		d.localText = "ShopItem10_already1";
		
		dialog.gameObject.SetActive(true);
	}
	
	void ShowDialog(string text, string function) {
		GameObject dialog = (GameObject)Instantiate(yesnoDialogPrefab);
		newDialog_YesNo d = dialog.GetComponent<newDialog_YesNo>();
		d.receiver = gameObject;
		d.localText = text;
		d.yesFunctionName = function;
		// Cancelling calls Close, which releases the guard just as a purchase would.
		d.noFunctionName = "Close";
		
		dialog.gameObject.SetActive(true);
	}
	
	void OnApplicationPause(bool isPause) {
		// Unity calls this on both pause and resume, so the guard is released either way.
		clicked = false;
	}
	
	void Close() {
		clicked = false;
	}
	
	void Buy1() {
		// The guard is cleared before forwarding the purchase. Buy1 to Buy6 send coin1 to coin6,
		// and Buy7 to Buy10 send sunlight1 to sunlight4.
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "coin1");
	}
	
	void Buy2() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "coin2");
	}
	
	void Buy3() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "coin3");
	}
	
	void Buy4() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "coin4");
	}
	
	void Buy5() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "coin5");
	}
	
	void Buy6() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "coin6");
	}
	
	void Buy7() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "sunlight1");
	}
	
	void Buy8() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "sunlight2");
	}
	
	void Buy9() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "sunlight3");
	}
	
	void Buy10() {
		clicked = false;
		GameObject.FindGameObjectWithTag("BuyingManager").SendMessage("BuyItem", "sunlight4");
	}
	
	// event message
	// Item 별로 따로 처리. 코인, 체력
	void Item1Click() {	// 1번 코인 뭉치
		if(!clicked) {
			clicked = true;
			ShowDialog("ShopItem1", "Buy1");
		}
	}
	
	void Item2Click() {	// 2번 코인 한줌
		if(!clicked) {
			clicked = true;
			ShowDialog("ShopItem2", "Buy2");
		}
	}
	
	void Item3Click() {	// 3번 코인 더미
		if(!clicked) {
			clicked = true;
			ShowDialog("ShopItem3", "Buy3");
		}
	}
	
	void Item4Click() {	// 4번 코인 무덤
		if(!clicked) {
			clicked = true;
			ShowDialog("ShopItem4", "Buy4");
		}
	}
	
	void Item5Click() {	// 5번 코인 성
		if(!clicked) {
			clicked = true;
			ShowDialog("ShopItem5", "Buy5");
		}
	}
	
	void Item6Click() {	// 6번 코인 사각 성
		if(!clicked) {
			clicked = true;
			ShowDialog("ShopItem6", "Buy6");
		}
	}
	
	void Item7Click() {	// 7번 10분 체력
		if(!clicked) {
			clicked = true;
			// Item 7 is offered only when sunlightitem is exactly 1. Any other value, for example
			// 2 or 3, shows the can't-use dialog.
			if(StaticManager.sunlightitem != 1) ShowCantUseItem();
			else ShowDialog("ShopItem7", "Buy7");
		}
	}
	
	void Item8Click() {	// 8번 30분 체력
		if(!clicked) {
			clicked = true;
			// A value of 3 blocks the purchase. A value of 2 still offers it, but with an
			// alternate text key. Any other value uses the normal key.
			if(StaticManager.sunlightitem==3) ShowCantUseItem();
			else if(StaticManager.sunlightitem==2) ShowDialog("ShopItem8_again", "Buy8");
			else ShowDialog("ShopItem8", "Buy8");
		}
	}
	
	void Item9Click() {	// 9번 60분 체력
		if(!clicked) {
			clicked = true;
			if(StaticManager.sunlightitem==3) ShowCantUseItem();
			else if(StaticManager.sunlightitem==2) ShowDialog("ShopItem9_again", "Buy9");
			else ShowDialog("ShopItem9", "Buy9");
		}
	}
	
	void Item10Click() {	// 10번 무한 체력
		if(!clicked) {
			clicked = true;
			if(StaticManager.sunlightitem==3) ShowCantUseItem();
			else if(StaticManager.sunlightitem==2) ShowDialog("ShopItem10_already2", "Buy10");
			else ShowDialog("ShopItem10", "Buy10");
		}
	}
}

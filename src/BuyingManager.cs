/*
 * Runs in-app purchases through the Prime31 Google billing plugin and applies each bought product
 * to saved progress. EndSetting, sent by BuildManager, starts billing and subscribes to the
 * purchase and inventory events. On first login it also runs Restore, which clears the first-login
 * flag and queries inventory. New purchases and owned products both end in
 * PurchaseSuccessComplete, which matches the product id by substring and grants currency, hearts,
 * timed items, chapters or skill items. StaticManager.restoring makes promotion2 and promotion3
 * skip their item grants and is reset after each product.
 */
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class BuyingManager : MonoBehaviourGUI
{
	public GameObject adwords;

	/// <summary>
	/// FirstScene runs before Restore, so the inventory handler is subscribed before the query is
	/// sent.
	/// </summary>
	void EndSetting()
	{
		FirstScene();
		if(PreferencesManager.GetFirstLogin())
		{
			Restore();
		}

	}

	void FirstScene()
	{
		string publicKey = string.Empty;
		// Russian installs use their own key; every other language shares one.
		if(PreferencesManager.GetInstallLanguage()== "Russian"){
			publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_RUSSIAN";

		}else if(PreferencesManager.GetInstallLanguage()== "Spanish"){
			publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		
		}else{
			publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		}
		// Handlers are added on each FirstScene call and removed in OnDestroy; two calls would run
		// each handler twice per event.
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIAB.init(publicKey);
		
	}
	void OnDestroy()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
	}
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		PurchaseSuccessComplete(purchase.productId);
	}
	// Each owned product is applied again; restoring holds for each, not only the first.
	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		// Read once before the loop, because each PurchaseSuccessComplete call resets the flag at
		// its end.
		bool restore = StaticManager.restoring;
		foreach(GooglePurchase purchase in purchases)
		{
			StaticManager.restoring = restore;
			PurchaseSuccessComplete(purchase.productId);
		}
	}
	void BuyItem(string item)
	{
		// Stored first so that the analytics and tracking calls in PurchaseSuccessComplete report
		// this item.
		StaticManager.clickeditemid = item;

		string com = string.Empty;
		// Only Russian installs add the package-style prefix to the product id; in other languages
		// the id is the item name as given.
		if(PreferencesManager.GetInstallLanguage() == "Russian"){
			com = "com.elsavik.galvovex.";
		}else if(PreferencesManager.GetInstallLanguage() == "Spanish"){
			com = string.Empty;
		}else{
			com = string.Empty;
		}


		string id = com + item;

		// The analytics event goes out before the purchase flow starts, whatever its outcome.
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent",new object[]{"store","IAP_initiated",StaticManager.clickeditemid});
		GoogleIAB.purchaseProduct(id);
	}
	void BuyChapter(int item)
	{
		StaticManager.clickeditemid = "chapter"+item.ToString();
		
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent",new object[]{"store","IAP_initiated",StaticManager.clickeditemid});
		string com = string.Empty;
		if(PreferencesManager.GetInstallLanguage() == "Russian"){
			com = "com.elsavik.galvovex.";
		}else if(PreferencesManager.GetInstallLanguage() == "Spanish"){
			com = string.Empty;
		}else{
			com = string.Empty;
		}
		// For item 2 the id is "chapter2", with the prefix on Russian installs.
		string id = com+"chapter"+item.ToString();
		GoogleIAB.purchaseProduct(id);
	}
	void Restore()
	{
		// The first call tracks the install and clears first login, so the products it restores
		// are not flagged as restoring. Later calls set restoring, which makes promotion2 and
		// promotion3 skip their skill items.
		if(PreferencesManager.GetFirstLogin())
		{
			PreferencesManager.SetFirstLogin(false);
			adwords.SendMessage("AdwordsTrackingAndroid","install");
		}else{
			StaticManager.restoring = true;
		}
		// Each language's SKU list uses the same id prefix rule as BuyItem.
		if(PreferencesManager.GetInstallLanguage()== "Russian"){
			string[] skus = new string[]{"com.elsavik.galvovex.coin1","com.elsavik.galvovex.coin2","com.elsavik.galvovex.coin3","com.elsavik.galvovex.coin4","com.elsavik.galvovex.coin5","com.elsavik.galvovex.coin6",
				"com.elsavik.galvovex.sunlight1","com.elsavik.galvovex.sunlight2","com.elsavik.galvovex.sunlight3","com.elsavik.galvovex.sunlight4",
				"com.elsavik.galvovex.chapter01","com.elsavik.galvovex.chapter02","com.elsavik.galvovex.chapter03","com.elsavik.galvovex.chapter04","com.elsavik.galvovex.chapter05","com.elsavik.galvovex.chapter06",
				"com.elsavik.galvovex.promotion01","com.elsavik.galvovex.promotion2","com.elsavik.galvovex.promotion3","com.elsavik.galvovex.promotion4","com.elsavik.galvovex.promotion5",
				"com.elsavik.galvovex.promotion6","com.elsavik.galvovex.promotion7","com.elsavik.galvovex.promotion8","com.elsavik.galvovex.promotion9","com.elsavik.galvovex.promotion10"};
			GoogleIAB.queryInventory(skus);
		}else if(PreferencesManager.GetInstallLanguage()== "Spanish"){
			string[] skus = new string[]{"coin1","coin2","coin3","coin4","coin5","coin6",
				"sunlight1","sunlight2","sunlight3","sunlight4",
				"chapter01","chapter02","chapter03","chapter04","chapter05","chapter06",
				"promotion01","promotion2","promotion3","promotion4","promotion5",
				"promotion6","promotion7","promotion8","promotion9","promotion10"};
			GoogleIAB.queryInventory(skus);
						
		}else{
			string[] skus = new string[]{"coin1","coin2","coin3","coin4","coin5","coin6",
				"sunlight1","sunlight2","sunlight3","sunlight4",
				"chapter01","chapter02","chapter03","chapter04","chapter05","chapter06",
				"promotion01","promotion2","promotion3","promotion4","promotion5",
				"promotion6","promotion7","promotion8","promotion9","promotion10"};
			GoogleIAB.queryInventory(skus);			
		}
	}
	void PurchaseSuccessComplete(string id)
	{
		// The event and tracking report StaticManager.clickeditemid, the item last passed to
		// BuyItem or BuyChapter, not the id received here.
		GameObject.FindGameObjectWithTag("GAManager").SendMessage("SendEvent",new object[]{"store","IAP_success",StaticManager.clickeditemid});

		PreferencesManager.SetBuyHistory(true);	
		adwords.SendMessage ("AdwordsTrackingAndroid",StaticManager.clickeditemid);
	
		// Only the first object tagged Popup is destroyed.
		if(GameObject.FindGameObjectWithTag("Popup") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("Popup"));
		}
		// Matching is by substring, checked in this order, so the first branch whose text appears
		// in the id wins and a prefix does not affect it. For example, "coin3" adds 550 sunlight.
		if(id.Contains("coin1"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 100);
		}
		else if(id.Contains("coin2"))
		{	
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 210);
		}
		else if(id.Contains("coin3"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 550);
		}
		else if(id.Contains("coin4"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 1150);
		}
		else if(id.Contains("coin5"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 2400);
		}
		else if(id.Contains("coin6"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 12500);
		}
		else if(id.Contains("sunlight1"))
		{
			PreferencesManager.SetHeart(PreferencesManager.GetHeart() + 10);
		}
		else if(id.Contains("sunlight2"))
		{
			DateTime endTime = StaticManager.itemEndTime;
			DateTime nowTime = System.DateTime.Now;
			
			TimeSpan timespan = endTime - nowTime;
			// Seconds left on the current timed item, truncated; the value is negative once the
			// item has ended.
			int time = (int)float.Parse(timespan.TotalSeconds.ToString());
			
			PreferencesManager.SetHeartItemState(true);
			// Time still left extends the current end by a day; otherwise the day counts from now.
			// With 3 hours left, the new end is 27 hours from now.
			if(time > 0)
			{
				PreferencesManager.SetItemEndTime(endTime + System.TimeSpan.FromDays(1));
			}
			else
			{
				PreferencesManager.SetItemEndTime(nowTime + System.TimeSpan.FromDays(1));
			}
		
		}
		else if(id.Contains("sunlight3"))
		{
			DateTime endTime = StaticManager.itemEndTime;
			DateTime nowTime = System.DateTime.Now;
			
			TimeSpan timespan = endTime - nowTime;
			int time = (int)float.Parse(timespan.TotalSeconds.ToString());
			
			PreferencesManager.SetHeartItemState(true);
			if(time > 0)
			{
				// Same rule, with seven days.
				PreferencesManager.SetItemEndTime(endTime + System.TimeSpan.FromDays(7));
			}
			else
			{
				PreferencesManager.SetItemEndTime(nowTime + System.TimeSpan.FromDays(7));
			}
				
		}
		else if(id.Contains("sunlight4"))
		{
			// Sets the heart count outright instead of adding to it, and moves the end time 10000
			// days ahead.
			PreferencesManager.SetHeart(10000);
			PreferencesManager.SetHeartPerItemState(true);
			
			DateTime nowTime = System.DateTime.Now;
			PreferencesManager.SetItemEndTime(nowTime + System.TimeSpan.FromDays(10000));
		}
		else if(id.Contains("chapter1"))
		{
			// ChapterData's PaymentSuccess receives the chapter number.
			GameObject.FindGameObjectWithTag("ChapterData").SendMessage("PaymentSuccess",1);
		}	
		else if(id.Contains("chapter2"))
		{
			GameObject.FindGameObjectWithTag("ChapterData").SendMessage("PaymentSuccess",2);
		}
		else if(id.Contains("chapter3"))
		{
			GameObject.FindGameObjectWithTag("ChapterData").SendMessage("PaymentSuccess",3);
		}
		else if(id.Contains("chapter4"))
		{
			GameObject.FindGameObjectWithTag("ChapterData").SendMessage("PaymentSuccess",4);
		}	
		else if(id.Contains("chapter5"))
		{
			GameObject.FindGameObjectWithTag("ChapterData").SendMessage("PaymentSuccess",5);
		}
		else if(id.Contains("chapter6"))
		{
			GameObject.FindGameObjectWithTag("ChapterData").SendMessage("PaymentSuccess",6);
		}
		else if(id.Contains("promotion01"))
		{
			// Sets the charge time to 600 seconds and the heart cap to 10.
			PreferencesManager.SetChargeTime(10 * 60);
			PreferencesManager.SetMaxHeart(10);
		}
		else if(id.Contains("promotion2"))
		{
			PreferencesManager.SetHeartPerItemState(true);
			// Skipped while restoring, so a restore does not grant these items again.
			if(!StaticManager.restoring)
			{
				PreferencesManager.SetItem(1,StaticManager.skill1 + 40);
			}
		}
		else if(id.Contains("promotion3"))
		{
			PreferencesManager.SetHeartPerItemState(true);
			if(!StaticManager.restoring)
			{
				PreferencesManager.SetItem(2,StaticManager.skill2 + 20);			
			}
		}
		else if(id.Contains("promotion4"))
		{
			PreferencesManager.SetHeart(StaticManager.sunlight + 50);
		}
		else if(id.Contains("promotion5"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 1150);
			// Item counts are built on StaticManager's cached skill values, not on the stored
			// preferences.
			PreferencesManager.SetItem(1,StaticManager.skill1 + 30);

		}
		else if(id.Contains("promotion6"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 1150);
			PreferencesManager.SetItem(2,StaticManager.skill2 + 15);
		}
		else if(id.Contains("promotion7"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 1150);
			PreferencesManager.SetItem(1,StaticManager.skill1 + 10);
			PreferencesManager.SetItem(2,StaticManager.skill2 + 10);
		}
		else if(id.Contains("promotion8"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 1150);
			PreferencesManager.SetItem(4,StaticManager.skill4 + 5);
			PreferencesManager.SetItem(2,StaticManager.skill2 + 5);
		}
		else if(id.Contains("promotion9"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 550);
			PreferencesManager.SetItem(1,StaticManager.skill1 + 15);
		}
		else if(id.Contains("promotion10"))
		{
			PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 550);
			PreferencesManager.SetItem(2,StaticManager.skill2 + 8);
		}
		// UIStatus and HeartManager are refreshed after every branch, including an id that matched
		// none.
		GameObject.FindGameObjectWithTag("UIStatus").SendMessage("BuyItem",id);
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("RefreshText2","StageSelection");
		
		// Reset so that the next purchase is not treated as a restore.
		StaticManager.restoring = false;

	}
}

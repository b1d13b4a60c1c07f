/*
 * Connects the game UI to the Soomla store and profile services. Start initializes both services
 * and shows or hides ad objects from the no-ads item balances, and the localized ad-removal price
 * is cached in PlayerPrefs. Sharing stores the generated text first, then either posts at once or
 * starts a login; HandleLoginFinished later posts that stored text. Store and profile events are
 * subscribed in OnEnable and removed in OnDisable, and each login or social event is forwarded to
 * GuiSwitch by provider. The share, purchase and rating handlers do nothing while a Chartboost
 * impression is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla;
using Soomla.Profile;
using Soomla.Store;
using Soomla.Store.PrinceBounce;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;
public class PBSoomla : MonoBehaviour {
	/// <summary>
	/// Receives login and social-action status; the separate GUISwitch field receives coin totals.
	/// </summary>
	public GUISwitcher GuiSwitch;
	public ScoreManager ScoreMan;
	/// <summary>
	/// Last Twitter text requested, kept so HandleLoginFinished can post it after a login; it is
	/// not cleared after posting.
	/// </summary>
	private string SubmittedTweet;
	private string SubmittedFacebook;

	/// <summary>
	/// Objects shown while ads are on and hidden once a no-ads item is owned.
	/// </summary>
	public GameObject[] DisableAdsButon;
	public Text AdsPriceText;
	public GameObject AdsObject;
	public GUISwitcher GUISwitch;
	public Texture2D UploadImage;
	/// <summary>
	/// Link appended to Twitter texts and passed as the story link for Facebook; empty until Start
	/// sets it.
	/// </summary>
	private string APP_URL = string.Empty;
	/// <summary>
	/// Paired with TwitterEnds by index: entries 0 and 1 become Starts[i] + score + Ends[i], and
	/// entry 2 becomes Starts[2] + Ends[2] with no score.
	/// </summary>
	private static string[] TwitterStarts = new string[] {
		"I just bounced ",
		"Dare to challenge me on Prince Bounce? I just bounced ",
		"Join me in Prince Bounce on the quest for the Princess! Bounce, fly, swim… Let’s see who’ll be first… "
	};
	private static string[] TwitterEnds = new string[] {
		"m on Prince Bounce! Don’t TELL me you can do better; PROVE it! The game is on! #Sylavan ",
		"m closer to my princess, let’s see what you got! #Sylavan ",
		" #Sylavan "
	};
	/// <summary>
	/// Paired with FacebookEnds by index in the same way as the Twitter arrays.
	/// </summary>
	private static string[] FacebookStarts = new string[] {
		"I just bounced ",
		"Dare to challenge me on Prince Bounce? I just bounced ",
		"Join me in Prince Bounce on the quest for the Princess! Bounce, fly, swim… Let’s see who’ll be first… The game is on!"
	};
	private static string[] FacebookEnds = new string[] {
		"m closer to my princess. Think you can save her first? Join me on Prince Bounce. The game is on! ",
		"m closer to my princess, let’s see what you got! ",
		" "
	};

	// Use this for initialization
	IEnumerator Start () {
		// Shows the cached localized price, or the fallback, until a market refresh supplies one.
		AdsPriceText.text = PlayerPrefs.GetString("PRICE_LOCALISED","3.49 USD");
		SoomlaProfile.Initialize();
		// The store is initialized before CheckAdsBalance queries inventory balances.
		SoomlaStore.Initialize(new PBStoreAssets());
		APP_URL = "https://t.co/7DtIPiajTn";
		CheckAdsBalance();
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Ads stay on unless the real-money and coin no-ads items together have a balance of at least
	/// 1, and they are always on in the editor. For example, balances 0 and 1 sum to 1, so a device
	/// build disables ads.
	/// </summary>
	private void CheckAdsBalance() {
		int ballance1 = StoreInventory.GetItemBalance("no_ads_product");
		int ballance2 = StoreInventory.GetItemBalance("no_ads_coins");
		if(ballance1+ballance2<1 || Application.isEditor) {
			EnableAdverts();
		} else {
			DisableAdverts();
		}
	}

	private void EnableAdverts() {
		for(int i =0; i<DisableAdsButon.Length; i++) {
			DisableAdsButon[i].SetActive(true);
		}
		AdsObject.SetActive(true);
	}

	private void DisableAdverts() {
		for(int i =0; i<DisableAdsButon.Length; i++) {
			DisableAdsButon[i].SetActive(false);
		}
		AdsObject.SetActive(false);
	}

	void OnEnable () {
		StoreEvents.OnMarketPurchase += HandleMarketPurchase;
		StoreEvents.OnMarketItemsRefreshFinished += HandleMarketItemsRefreshed;
		StoreEvents.OnRestoreTransactionsFinished += HandleRestoreTransactions;
		ProfileEvents.OnLoginStarted += HandleLoginStarted;
		ProfileEvents.OnLoginCancelled += HandleLoginCancelled;
		ProfileEvents.OnLoginFailed += HandleLoginFailed;
		ProfileEvents.OnLoginFinished += HandleLoginFinished;
		ProfileEvents.OnSocialActionFinished += HandleSocialActionFinished;
		ProfileEvents.OnSocialActionStarted += HandleSocialActionStarted;
		ProfileEvents.OnSocialActionCancelled += HandleSocialActionCancelled;
		ProfileEvents.OnSocialActionFailed += HandleSocialActionFailed;
	}
	/// <summary>
	/// Re-checks ad visibility only when the restore reports success.
	/// </summary>
	private void HandleRestoreTransactions (bool obj) {
		if(obj)
			CheckAdsBalance();
	}

	/// <summary>
	/// Takes the first market item's price and strips everything except digits, commas and dots, so
	/// "$3,99" becomes "3,99". It then appends the currency code and caches the result for later
	/// launches. If the cleaned text contains 3.48, the cached or default text is shown and nothing
	/// is saved.
	/// </summary>
	private void HandleMarketItemsRefreshed(List<MarketItem> obj) {
		string procesed = obj[0].MarketPriceAndCurrency;
		procesed = Regex.Replace(procesed,"[^\\d\\,.]",string.Empty);
		if(procesed.Contains("3.48")) {
			AdsPriceText.text = PlayerPrefs.GetString("PRICE_LOCALISED","3.49 USD");
		} else {
			AdsPriceText.text = procesed +" "+obj[0].MarketCurrencyCode;
			PlayerPrefs.SetString("PRICE_LOCALISED",AdsPriceText.text);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Only the real-money item hides ads here; the coin item is handled in GUIBuyRemoveAdsCoins.
	/// </summary>
	private void HandleMarketPurchase(PurchasableVirtualItem arg1, string arg2, Dictionary<string, string> arg3) {
		if(arg1.ItemId == "no_ads_product") {
			DisableAdverts();
		}
	}

	void OnDisable() {
		StoreEvents.OnMarketPurchase -= HandleMarketPurchase;
		StoreEvents.OnMarketItemsRefreshFinished -= HandleMarketItemsRefreshed;
		StoreEvents.OnRestoreTransactionsFinished -= HandleRestoreTransactions;
		ProfileEvents.OnLoginStarted -= HandleLoginStarted;
		ProfileEvents.OnLoginCancelled -= HandleLoginCancelled;
		ProfileEvents.OnLoginFailed -= HandleLoginFailed;
		ProfileEvents.OnLoginFinished -= HandleLoginFinished;
		ProfileEvents.OnSocialActionFinished -= HandleSocialActionFinished;
		ProfileEvents.OnSocialActionStarted -= HandleSocialActionStarted;
		ProfileEvents.OnSocialActionCancelled -= HandleSocialActionCancelled;
		ProfileEvents.OnSocialActionFailed -= HandleSocialActionFailed;
	}

	/// <summary>
	/// Login failure and login cancellation both report a login failure to the GUI, and other
	/// providers are ignored.
	/// </summary>
	private void HandleLoginFailed(Provider arg1, string arg2, string arg3) {
		if(arg1 == Provider.FACEBOOK) {
			GuiSwitch.FacebookLoginFail();
		} else if(arg1 == Provider.TWITTER) {
			GuiSwitch.TwitterLoginFail();
		}
	}

	private void HandleLoginCancelled(Provider arg1, string arg2) {
		if(arg1 == Provider.FACEBOOK) {
			GuiSwitch.FacebookLoginFail();
		} else if(arg1 == Provider.TWITTER) {
			GuiSwitch.TwitterLoginFail();
		}
	}
	
	private void HandleLoginStarted(Provider arg1, string arg2) {
		if(arg1 == Provider.FACEBOOK) {
			GuiSwitch.FacebookLoginStart();
		} else if(arg1 == Provider.TWITTER) {
			GuiSwitch.TwitterLoginStart();
		}
	}

	/// <summary>
	/// After login, any stored share text for that provider is posted, which completes a share that
	/// started while logged out.
	/// </summary>
	private void HandleLoginFinished(UserProfile arg1, string arg2) {
		if(arg1.Provider == Provider.FACEBOOK) {
			GuiSwitch.FacebookLoginSuccess();
			if(!string.IsNullOrEmpty(SubmittedFacebook)) {
				DoFacebookPost();
			}
		} else if(arg1.Provider == Provider.TWITTER) {
			GuiSwitch.TwitterLoginSuccess();
			if(!string.IsNullOrEmpty(SubmittedTweet)) {
				SoomlaProfile.UpdateStatus(Provider.TWITTER, SubmittedTweet, string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Failure and cancellation of a social action both map to the same GUI failure state.
	/// </summary>
	private void HandleSocialActionFailed(Provider arg1, SocialActionType arg2, string arg3, string arg4) {
		if(arg1 == Provider.FACEBOOK) {
			GuiSwitch.FacebookFail();
		} else if(arg1 == Provider.TWITTER) {
			GuiSwitch.TwitterFail();
		}
	}

	private void HandleSocialActionCancelled(Provider arg1, SocialActionType arg2, string arg3) {
		if(arg1 == Provider.FACEBOOK) {
			GuiSwitch.FacebookFail();
		} else if(arg1 == Provider.TWITTER) {
			GuiSwitch.TwitterFail();
		}
	}
	
	private void HandleSocialActionStarted(Provider arg1, SocialActionType arg2, string arg3) {
		if(arg1 == Provider.FACEBOOK) {
			GuiSwitch.FacebookStart();
		} else if(arg1 == Provider.TWITTER) {
			GuiSwitch.TwitterStart();
		}
	}

	private void HandleSocialActionFinished(Provider arg1, SocialActionType arg2, string arg3) {
		if(arg1 == Provider.FACEBOOK) {
			GuiSwitch.FacebookSuccess();
		} else if(arg1 == Provider.TWITTER) {
			GuiSwitch.TwitterSuccess();
		}
	}	

	public string GenerateTwitterText() {
		if(ScoreManager.NewBest) {
			return "I bounced my new best score on Prince Bounce: "+ScoreMan.GetTweetScore()+"m! Think you can do better? I dare you… #Sylavan "+ APP_URL;
		} else {
			// The integer Random.Range excludes the upper bound, so rand is 0, 1 or 2.
			int rand = UnityEngine.Random.Range(0,TwitterStarts.Length);
			if(rand <2 ) {
				return TwitterStarts[rand]+ScoreMan.GetTweetScore()+TwitterEnds[rand]+ APP_URL;
			} else {
				return TwitterStarts[rand]+TwitterEnds[rand]+ APP_URL;
			}
		}
	}

	/// <summary>
	/// Uses the same selection as GenerateTwitterText but adds no link, because DoFacebookPost
	/// passes APP_URL as a separate story field.
	/// </summary>
	public string GenerateFacebookText() {
		if(ScoreManager.NewBest) {
			return "I bounced my new best score on Prince Bounce: "+ScoreMan.GetTweetScore()+"m! Think you can do better? I dare you… ";
		} else {
			int rand = UnityEngine.Random.Range(0,TwitterStarts.Length);
			if(rand <2 ) {
				return FacebookStarts[rand]+ScoreMan.GetTweetScore()+FacebookEnds[rand];
			} else {
				return FacebookStarts[rand]+FacebookEnds[rand];
			}
		}
	}

	/// <summary>
	/// The text is stored before the login check so HandleLoginFinished can post it if a login is
	/// needed.
	/// </summary>
	public void GUIShareTwitter() {
		if(!ChartboostSDK.Chartboost.isImpressionVisible()) {
			SubmittedTweet = GenerateTwitterText();
			if(SoomlaProfile.IsLoggedIn(Provider.TWITTER)) {
				SoomlaProfile.UpdateStatus(Provider.TWITTER, SubmittedTweet, string.Empty);
			} else {
				SoomlaProfile.Login(Provider.TWITTER, string.Empty);
			}
		}
	}

	public void GUIShareFacebook() {
		if(!ChartboostSDK.Chartboost.isImpressionVisible()) {
			SubmittedFacebook = GenerateFacebookText();
			if(SoomlaProfile.IsLoggedIn(Provider.FACEBOOK)) {
				DoFacebookPost();
			} else {
				SoomlaProfile.Login(Provider.FACEBOOK, string.Empty);
			}
		}
	}

	/// <summary>
	/// The restore result arrives in HandleRestoreTransactions.
	/// </summary>
	public void GUIRefreshPurchases() {
		SoomlaStore.RestoreTransactions();
	}

	/// <summary>
	/// Posts the stored Facebook text as a story with a fixed caption, link name and image, linking
	/// to APP_URL.
	/// </summary>
	private void DoFacebookPost() {
		//Profile, story, appname, appcaption, linkname, linkurl, imageurl, extra
		SoomlaProfile.UpdateStory(Provider.FACEBOOK, SubmittedFacebook, "Download Prince Bounce", "SYLAVAN",
		                          "SYLAVAN", APP_URL, "http://sylavan.example/onewebstatic/afdef4f250-Icon_160x160-01.png", string.Empty);
	}

	internal int GetTotalMoney() {
		return StoreInventory.GetItemBalance("currency_coin");
	}

	/// <summary>
	/// Adds coins without refreshing the displayed total; ForceGiveMoney also updates GUISwitch.
	/// </summary>
	internal void GiveMoney(int togive) {
		StoreInventory.GiveItem("currency_coin",togive);

	}

	public void ForceGiveMoney(int togive) {
		StoreInventory.GiveItem("currency_coin",togive);
		GUISwitch.SetTotalMoney(GetTotalMoney());
	}

	/// <summary>
	/// Ads are hidden only when HandleMarketPurchase later receives the completed purchase.
	/// </summary>
	public void GUIBuyRemoveAds() {
		if(!ChartboostSDK.Chartboost.isImpressionVisible()) {
			StoreInventory.BuyItem("no_ads_product");
		}
	}

	/// <summary>
	/// For the coin purchase, ads are hidden and the total is refreshed right after BuyItem, with
	/// no purchase event awaited. When the player cannot afford it, a "Whoops" voice-over plays
	/// instead.
	/// </summary>
	public void GUIBuyRemoveAdsCoins() {
		if(!ChartboostSDK.Chartboost.isImpressionVisible()) {
			if(StoreInventory.CanAfford("no_ads_coins")) {
				StoreInventory.BuyItem("no_ads_coins");
				DisableAdverts();
				GUISwitch.SetTotalMoney(GetTotalMoney());
			} else {
				SoundManager.DoPlaySound(SoundEvent.VO,VoiceOverPlayer.Whoops);
			}
		}
	}

	/// <summary>
	/// Sets RATE_DONE to 1 in PlayerPrefs and restarts the game; NeverRate does the same without
	/// opening the rating page.
	/// </summary>
	public void GUIRateApp() {
		if(!ChartboostSDK.Chartboost.isImpressionVisible()) {
			SoomlaProfile.OpenAppRatingPage();
			PlayerPrefs.SetInt("RATE_DONE",1);
			PlayerPrefs.Save();
			ScoreManager.DoRestartGame();
		}
	}
	public void NeverRate() {
		if(!ChartboostSDK.Chartboost.isImpressionVisible()) {
			PlayerPrefs.SetInt("RATE_DONE",1);
			PlayerPrefs.Save();
			ScoreManager.DoRestartGame();
		}
	}
}

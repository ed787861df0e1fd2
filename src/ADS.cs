/*
 * Loads AdMob banner and interstitial ads at start and plays a Unity Ads rewarded video whose
 * result either grants coins or revives the player. Start finds the player and the "Info Plus"
 * text, then RequestADS builds one AdRequest that both ad loads reuse. GetCoinsADS sets
 * IsRewardCoins before showing the video, so FinishedADS can tell a coin reward from a revive;
 * calling UnityAdsRewardVideo directly leaves the flag false and leads to a revive. ShowInfoADS
 * and CloseInfoADS share the closeInfoADS handle, so only the latest message timer runs.
 */
using UnityEngine;
using System.Collections;


using GoogleMobileAds;
using GoogleMobileAds.Api;

using UnityEngine.UI;


using UnityEngine.Advertisements;


public class ADS : MonoBehaviour {
	GameObject Player;
	Controller ctl;
	#region AD ID
	public readonly string BannerID="";
	public readonly string InterstitialID="";
	public bool ShowRewardVideo;
	#endregion

	#region  AD Setting
	//显示Banner
	public bool ShowBanner=true;
	//显示插屏ID
	public bool ShowInterstitial=true;
	//显示次复活次数
	public int NumberRevival=1;
	//上次关闭游戏记录的广告复活次数
	int CountRevival;
	//是否已经获取了广告复活奖励
	bool IsRewardCoins;
	#endregion
	//是否为主场景
	public bool IsMainScene;

	Text InfoADS;
	Shared shared;
	public Store store;
	
	public InterstitialAd FullScreenAD;
	public AdRequest LoadRequest;
	public BannerView bannerView;
	
	#region
	bool IsShowing;
	Coroutine closeInfoADS;
	#endregion
	void Awake(){
	}
	void Start () {
		Player = GameObject.Find("Player");
		if(Player!=null){
			ctl = Player.GetComponent<Controller>();
		}
		InfoADS = GameObject.Find("Info Plus").GetComponent<Text>();
		RequestADS();
		StartCoroutine(CountTimeADS());
	}

	IEnumerator CountTimeADS(){
		yield break;
	}
	/// <summary>
	/// 设置或返回游戏数据
	/// </summary>
	/// <returns>The time show ADS.</returns>
	/// <param name="Time">Time.传参设置数据 不传参数返回当前存储的数据</param>
	int SetTimeShowADS(int Time=-1){
		// -1 means read only; passing 30 stores 30 under "TimeADS" and returns 30, and with
		// nothing stored the result is 0.
		if(Time!=-1){
			PlayerPrefs.SetInt("TimeADS",Time);
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetInt("TimeADS",0);
	}

	void RequestBanner(AdSize adsize = null){
		// A null size falls back to SmartBanner at the bottom; LoadRequest must already be built
		// by RequestADS.
		bannerView = new BannerView(BannerID,adsize ?? AdSize.SmartBanner,AdPosition.Bottom);
		bannerView.LoadAd(LoadRequest);
	}

	public void RequestADS(){
		LoadRequest = new AdRequest.Builder().Build();
		// A banner needs both flags, so scenes with IsMainScene false get no banner even when
		// ShowBanner is set.
		if(ShowBanner && IsMainScene){
			RequestBanner();
		}
		if(ShowInterstitial){
			RequestInterstitial();
		}
	}

	public void RequestInterstitial(){
		FullScreenAD = new InterstitialAd(InterstitialID);
		FullScreenAD.LoadAd(LoadRequest);
	}

	public void UnityAdsRewardVideo(){
		Advertisement.Show("rewardedVideo",new ShowOptions{resultCallback = HandleADResult});
	}

	private void HandleADResult(ShowResult result){
		// Any result other than Finished, such as skipped or failed, gives no reward and only
		// shows the message.
		if(result == ShowResult.Finished){
			FinishedADS();
		}else{
			ShowInfoADS("The video was not watched to the end !");
		}
	}

	public void GetCoinsADS(){
		IsRewardCoins = true;
		UnityAdsRewardVideo();
	}

	void FinishedADS(){
		if(IsRewardCoins){
			// The flag is cleared before paying out, so the next finished video is treated as a
			// revive unless GetCoinsADS sets it again.
			IsRewardCoins = false;
			Library.SetCoins(3000);
			ShowInfoADS("You get 3000 coins !");
			store.Buy();
		}else{
			// CountRevival counts revives since start; with NumberRevival 1 the first revive
			// passes true to PlusRevival. Player and ctl come from Start, so this branch needs a
			// "Player" object.
			CountRevival++;
			Player.SetActive(true);
			Player.transform.position = Library.SavePosition;
			AudioListener.volume = Library.GetSound();
			Library.heart = 1;
			ctl.heart.text = string.Format("{0:00}",Library.heart);
			ctl.PlusRevival(CountRevival >= NumberRevival);
		}
	}

	void ShowInfoADS(string info){
		InfoADS.text = info;
		InfoADS.enabled = true;
		// Stopping the older timer keeps it from hiding this new message before its full second.
		if(closeInfoADS != null){
			StopCoroutine(closeInfoADS);
		}
		closeInfoADS = StartCoroutine(CloseInfoADS());
	}

	IEnumerator CloseInfoADS(){
		yield return new WaitForSeconds(1);
		InfoADS.enabled = false;
	}
}

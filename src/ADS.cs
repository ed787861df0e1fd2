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
		if(Time!=-1){
			PlayerPrefs.SetInt("TimeADS",Time);
			PlayerPrefs.Save();
		}
		return PlayerPrefs.GetInt("TimeADS",0);
	}

	void RequestBanner(AdSize adsize = default(AdSize)){
	}

	public void RequestADS(){
	}

	public void RequestInterstitial(){
	}

	public void UnityAdsRewardVideo(){
	}

	private void HandleADResult(ShowResult result){
	}

	public void GetCoinsADS(){
	}

	void FinishedADS(){
	}

	void ShowInfoADS(string info){
	}

	IEnumerator CloseInfoADS(){
		yield break;
	}
}

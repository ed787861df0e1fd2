/*
 * Drives the level-cleared panel and locks player health when it starts. Each button records its
 * action, resets Library.Myheart to 3 and plays the Back animation. OnClose hides the panel and
 * destroys any banner. It then loads the main scene, reloads the current scene, or has the spawned
 * hole load its next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class LevelCleared : MonoBehaviour {

	int Count = 0;
	bool Home;
	bool Reload;
	bool NextLevel;
	Animator ani;
	BannerView bannerView;

	void Start () {
		ani = GetComponent<Animator>();
		GameObject.Find("Player").GetComponent<HealthManager>().lockHealth = true;
	}

	void LoadADS()
	{
		ADS LADS = Camera.main.GetComponent<ADS>();
		bannerView = new BannerView(LADS.BannerID,new AdSize(250,50),AdPosition.Center);
		bannerView.LoadAd(LADS.LoadRequest);
	}
	
	public void OnHome()
	{
		ani.SetTrigger("Back");
		Library.Myheart = 3;
		Home = true;
	}

	public void OnReload()
	{
		ani.SetTrigger("Back");
		Library.Myheart = 3;
		Reload = true;
	}

	public void OnNextLevel()
	{
		ani.SetTrigger("Back");
		Library.Myheart = 3;
		NextLevel = true;
	}

	public void OnClose()
	{
		Count += 1;
		// Only every second call acts; Count is reset afterwards so the next pair starts over.
		if(Count >= 2)
		{
			Count = 0;
			gameObject.SetActive(false);
			if(bannerView != null)
			{
				bannerView.Destroy();
			}
			if(Home)
			{
				SceneManager.LoadScene("Main Scene");
			}else if(Reload)
			{
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
			}else {
				hole hl = GameObject.Find("hole(Clone)").GetComponent<hole>();
				if(hl != null)
				{
					// The coroutine is started on the hole because this panel's GameObject was
					// just deactivated, and coroutines cannot start on an inactive object.
					hl.StartCoroutine(hl.load());
				}
			}
			Home = Reload = NextLevel = false;
		}
	}
}

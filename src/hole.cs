/*
 * Acts as the level exit. On the first player contact it saves the level's best star count,
 * unlocks the next level in Library, and shows the cleared panel with stars, coins earned and
 * elapsed time. load, started by LevelCleared, hides the controls and runs the loading animation
 * and text. It then resets hearts to 3, shows an interstitial if one is loaded, and loads scene,
 * which CallHole sets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class hole : MonoBehaviour {

	public string scene;
	public GameObject Load;
	public GameObject Tload;
	GameObject ctf;
	public GameObject LevelCleared;
	GameObject information;
	ADS admob;
	bool IsShow;
	GameObject panel;

	void Start () {
		Load = GameObject.Find("Load");
		Tload = GameObject.Find("Tload");
		ctf = GameObject.Find("Control Freark");
		information = GameObject.Find("Information");
		// The level-cleared panel is taken to be the last child of the Information object.
		LevelCleared = information.transform.GetChild(information.transform.childCount - 1).gameObject;
		admob = Camera.main.gameObject.GetComponent<ADS>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag.Equals("Player") && !IsShow)
		{
			int CurrentLv = SceneManager.GetActiveScene().buildIndex;
			int CurrentStar = Library.GetStar(CurrentLv);
			// Stars equal the remaining hearts capped at 3, saved only if better: with a best of 1
			// and 2 hearts, 2 is stored; a best of 3 is never lowered.
			if(CurrentStar < Library.heart)
			{
				int SetStar = Library.heart;
				if(SetStar > 3)
				{
					SetStar = 3;
				}
				Library.SetStar(CurrentLv,SetStar);
			}
			// Unlocking is by build index: clearing index 4 raises the saved level to 5 unless it
			// is already higher.
			int SetLv = CurrentLv + 1;
			if(Library.GetLevel() < SetLv)
			{
				Library.SetLevel(SetLv);
			}
			if(!IsShow)
			{
				ShowUILevelCleared();
			}
		}
	}

	void ShowUILevelCleared()
	{
		IsShow = true;
		GameObject player = GameObject.Find("Player");
		if(player != null)
		{
			player.GetComponent<HealthManager>().lockHealth = true;
		}
		ctf.SetActive(false);
		LevelCleared.SetActive(true);
		panel = 	LevelCleared.transform.GetChild(0).gameObject;
		// The panel's first three children are stars, and as many as there are hearts are lit;
		// with 2 hearts, stars 0 and 1 get the first color and star 2 the second.
		for(int i = 0; i < 3; i++)
		{
			Image star = panel.transform.GetChild(i).GetComponent<Image>();
			if(i < Library.heart)
			{
				star.color = Library.HexColor("#FFFFFFFF");
			}else {
				star.color = Library.HexColor("#9B6626FF");
			}
		}
		// Coins earned are the current total minus MainCamera's currentCoins.
		int Coins = Library.GetCoins() - Camera.main.GetComponent<MainCamera>().currentCoins;
		panel.transform.GetChild(panel.transform.childCount - 1).GetComponent<Text>().text = "Coins : " + string.Format ("{0:00}",Coins);
		// GetTime also stops Information's timer, so the time shown stays fixed.
		panel.transform.FindChild("Time").GetComponent<Text>().text = "Time : " + information.GetComponent<Information>().GetTime();
	}

	public IEnumerator load()
	{
		ctf.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		Load.GetComponent<Animator>().enabled = true;
		yield return new WaitForSeconds(1);
		Tload.GetComponent<Text>().enabled = true;
		Library.heart = 3;
		// Every branch loads the same scene; an interstitial is shown first only when one is
		// loaded, after which a new one is requested.
		if(admob.FullScreenAD != null)
		{
			if(admob.FullScreenAD.IsLoaded())
			{
				admob.FullScreenAD.Show();
				admob.RequestInterstitial();
				SceneManager.LoadScene(scene);
			}else{
				SceneManager.LoadScene(scene);
			}
		}else{
			SceneManager.LoadScene(scene);
		}
	}
}

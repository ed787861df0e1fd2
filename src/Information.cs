/*
 * Runs the level HUD. It keeps the coin text in step with Library's stored coins and pulses the
 * coin icon whenever that text changes. It also counts elapsed seconds for the level-cleared timer
 * and opens the pause menu on Escape. Start resets the dragonball tally and applies the saved
 * volume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using ControlFreak2;

public class Information : MonoBehaviour {

	public Text TCoins;
	Image ICoins;
	public GameObject PauseMenu;
	public GameObject loseMenu;
	public GameObject ctf;
	HealthManager hm;
	Animator iCoinsAnimator;
	int MyTime;
	string defTCoins;
	bool IsCountTime = true;

	void Start () {
		Library.TotalDragonball = 0;
		AudioListener.volume = Library.GetSound();
		hm = GameObject.Find("Player").GetComponent<HealthManager>();
		ICoins = transform.FindChild("ICoins").GetComponent<Image>();
		iCoinsAnimator = ICoins.GetComponent<Animator>();
		UpdataCoins(0);
		defTCoins = TCoins.text;
		StartCoroutine(CountTime());
	}

	public void ShowVideoADS()
	{
		Camera.main.GetComponent<ADS>().UnityAdsRewardVideo();
	}
	
	void Update () {
		// Pausing works only while Library.heart is above zero. The control overlay is found by
		// name if it is unassigned, then hidden, and time stays frozen until Menus.Resume restores
		// it.
		if(CF2Input.GetKeyDown(KeyCode.Escape) && Library.heart > 0)
		{
			if(ctf == null)
			{
				ctf = GameObject.Find("Control Freark");
			}
			ctf.SetActive(false);
			Time.timeScale = 0;
			PauseMenu.SetActive(true);
		}
		// Comparing against the last text seen catches any change, including ones made by
		// UpdataCoins, and fires the Plus trigger once per change.
		if(defTCoins != TCoins.text)
		{
			defTCoins = TCoins.text;
			iCoinsAnimator.SetTrigger("Plus");
		}
	}

	public string GetTime()
	{
		// Reading the time also stops the counter, so the value shown on the cleared panel is
		// final; for example, 125 seconds formats as 02:05.
		IsCountTime = false;
		int minutes = MyTime/60;
	    int seconds = MyTime%60;
		return string.Format ("{0:00}",minutes) + ":" + string.Format ("{0:00}",seconds);
	}

	IEnumerator CountTime()
	{	
		while(IsCountTime)
		{
			yield return new WaitForSeconds(1);
			MyTime++;
		}
	}

	public void UpdataCoins(int Number)
	{
		Library.SetCoins(Number);
		// The label shows Library.GetCoins after the update, padded to at least two digits, so 7
		// shows as 07.
		TCoins.text = string.Format("{0:00}",Library.GetCoins());
	}
}

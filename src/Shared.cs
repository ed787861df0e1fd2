/*
 * Outside the editor, opens the Android share sheet with a text message and subject. When
 * Library.IsShare() is false, it grants 3000 coins five seconds later, shows a notice for one
 * second and refreshes the linked store.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shared : MonoBehaviour {
	void Start () {
		// The notice label is optional. Without "Info Plus", info stays null and the coin grant
		// runs silently.
		var other_object = GameObject.Find("Info Plus");
		if (other_object != null)
		{
			this.info = other_object.GetComponent<Text>();
		}
	}

	public void Shares () {
		// The AndroidJavaClass bridge needs the Android player, so in the editor the share and
		// reward are skipped.
		if (!Application.isEditor)
		{

			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			// Builds an ACTION_SEND intent with plain-text extras and starts it from the current
			// Unity activity.
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),"https://play.google.com/store/apps/details?id=com.example.arcadegame");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),"Battle of Super Blue Warriors");
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
			if (!Library.IsShare())
			{	
				StartCoroutine(PlusCoins());
			}
			
		}
	
	}
	IEnumerator PlusCoins ()
	{
		yield return new WaitForSeconds(5);
		Library.SetCoins(3000);
		// Buy() only re-reads coins and redraws character states. The notice shows only when a
		// store is linked.
		if (this.store != null)
		{
			if (this.info != null)
			{
				this.info.text = "You get 3000 coins !";
				this.info.enabled = true;
			}
			this.store.Buy();
		}
		StartCoroutine(wait());
	}

	IEnumerator wait()
	{
		yield return new WaitForSeconds(1);
		if (this.info != null)
		{
			this.info.enabled = false;
		}
	}

	public Store store;
	Text info;
}

/*
 * Holds static level settings and reads and writes saved progress in PlayerPrefs: coins, sound,
 * character, unlocked level, stars per level, owned characters, bonus hearts and a one-time share
 * flag. Every setter saves at once. The heart count combines Myheart with the saved bonus
 * PlusHeart.
 */
using UnityEngine;

public class Library : MonoBehaviour {

	public static int totalLevel = 20;
	public static int currentLevel = 20;
	public static int TotalDragonball = 0;
	public static int lucky = 10;
	public static int Myheart = 3;

	public static Vector3 SavePosition = new Vector3 (0, 0, 0);

	public static Color HexColor(string color){
		Color newC = Color.white;
		ColorUtility.TryParseHtmlString (color, out newC);
		return newC;
	}
		

	public static void SetCoins(int newCoins){
		// Adds newCoins to the saved total rather than replacing it. Example: 40 saved plus
		// SetCoins(15) stores 55.
		PlayerPrefs.SetInt ("Coins", GetCoins() + newCoins);
		PlayerPrefs.Save ();
	}

	public static int GetCoins(){
		return PlayerPrefs.GetInt ("Coins", 0);
	}
		
	public static void SetSound(int set){
		PlayerPrefs.SetInt ("Sound", set);
		PlayerPrefs.Save ();
	}

	public static int GetSound(){
		return PlayerPrefs.GetInt ("Sound", 1);
	}

	public static int GetCharacter(){
		return PlayerPrefs.GetInt ("Character", 0);
	}
	public static void SetCharacter(int index){
		PlayerPrefs.SetInt ("Character", index);
		PlayerPrefs.Save ();
	}

	public static int GetLevel(){
		return PlayerPrefs.GetInt ("level", 1);
	}

	/// <summary>
	/// Stores the star value only when it is nonzero. It returns the saved value, or 1 if nothing
	/// is saved.
	/// </summary>
	public static int StartPlayer(string name, int newstar = 0){
		if (newstar != 0) {
			PlayerPrefs.SetInt ("StarPlayer_" + name, newstar);
			PlayerPrefs.Save ();
		}
		return PlayerPrefs.GetInt ("StarPlayer_" + name, 1);
	}

	public static void SetLevel(int level){
		// Levels above totalLevel are ignored, so the saved level never exceeds 20.
		if (level <= totalLevel) {
			PlayerPrefs.SetInt ("level", level);
			PlayerPrefs.Save ();
		}
	}

	public static int GetStar(int level){
		// The level number itself is the key, and a level with no saved value reads 0.
		return PlayerPrefs.GetInt (level.ToString());
	}
	public static void SetStar(int level,int star){
		PlayerPrefs.SetInt (level.ToString (), star);
		PlayerPrefs.Save ();
	}

	public static int Getowned(int index){
		return PlayerPrefs.GetInt ("Character"+index, 0);
	}
	public static void Setowned(int index){
		PlayerPrefs.SetInt ("Character"+index, 1);
		PlayerPrefs.Save ();
	}


	public static int PlusHeart {
		get {
			return PlayerPrefs.GetInt ("PlusHeart", 0);
		}
		set {
			PlayerPrefs.SetInt ("PlusHeart", value);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// While bonus hearts remain, any assignment spends one of them instead of setting a value.
	/// Example: PlusHeart 2 and Myheart 3; heart-- reads 5, assigns 4, and PlusHeart drops to 1, so
	/// heart now reads 4.
	/// </summary>
	public static int heart{
		set {
			if (PlusHeart != 0)
				PlusHeart--;
			else
				Myheart = value;
		}
		get{
			return Myheart + PlusHeart;
		}
	}
	public static void RevivalPlayer(GameObject player){
		// The player respawns at SavePosition while hearts remain. Otherwise the count is pinned
		// at 0 and the player is deactivated.
		heart--;
		if (heart > 0)
			player.transform.position = SavePosition;
		else {
			heart = 0;
			player.SetActive (false);
		}
	}

	public static bool IsShare(){
		// Returns false on the very first call and records the flag, so every later call returns
		// true.
		int check = PlayerPrefs.GetInt ("share", 0);
		if (check == 0) {
			PlayerPrefs.SetInt ("share", 1);
			PlayerPrefs.Save ();
			return false;
		}
		return true;
	}
}

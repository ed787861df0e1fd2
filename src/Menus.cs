/*
 * Backs the pause menu's buttons: resume, restart and exit each set the time scale back to 1, and
 * a sound toggle is stored in Library.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menus : MonoBehaviour {

	public GameObject ctf;
	public Text Tsound;

	void Start () {
		GetSound();
	}

	public void Resume()
	{
		ctf.SetActive(true);
		Time.timeScale = 1;
		gameObject.SetActive(false);
	}

	public void SetSound()
	{
		MySound(1);
	}

	void GetSound()
	{
		MySound(0);
	}

	/// <summary>
	/// Sound turns off when the stored value equals set and on otherwise. With set 1, from the
	/// button, it flips: stored 1 becomes 0 and stored 0 becomes 1. With set 0, from Start, stored
	/// 0 stays off and any other value becomes 1, which also refreshes the label and volume.
	/// </summary>
	public void MySound(int set)
	{
		if(Library.GetSound() == set)
		{
			Library.SetSound(0);
			if(Tsound != null)
			{
				Tsound.text = "Sound : OFF";
			}
			AudioListener.volume = 0;
		}
		else
		{
			Library.SetSound(1);
			if(Tsound != null)
			{
				Tsound.text = "Sound : ON";
			}
			AudioListener.volume = 1;
		}
	}

	public void Restart()
	{
		// timeScale is global and survives a scene load, so it is reset first or the loaded scene
		// would start paused.
		Time.timeScale = 1;
		Library.Myheart = 3;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void Exit()
	{
		Time.timeScale = 1;
		Library.Myheart = 3;
		SceneManager.LoadScene("Main Scene");
	}
}

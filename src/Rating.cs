/*
 * Opens the game's store listing when RatingUs is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rating : MonoBehaviour
{
	public GameObject Upgrade;
	public void RatingUs ()
	{
		Application.OpenURL("market://details?id=com.example.arcadegame");
	}
}

/*
 * Shows how many of the listed target objects have been destroyed and opens the doors once none
 * are left. Update prunes targets that have become null and refreshes the "destroyed/total" label;
 * for example, with 5 targets and 2 gone it shows "2/5". When the last target goes, HandleDoor
 * moves the camera to a fixed point and locks the player's horizontal movement and health. It then
 * hides the "Doors" child and unlocks everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class nn_still : MonoBehaviour {

	public GameObject[] objs;
	List<GameObject> List = new List<GameObject>();
	private GameObject Player;
	private Controller ctl;
	private HealthManager hm;
	private Text text;

	// Use this for initialization
	void Start () {
		Player = GameObject.Find ("Player");
		ctl = Player.GetComponent<Controller>();
		hm = Player.GetComponent<HealthManager>();
		text = transform.FindChild ("info").GetChild (0).GetComponent<Text> ();

		text.text = "0/"+objs.Length;

		foreach (GameObject obj in objs) {
			List.Add (obj);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once the list is empty this returns early, so the door coroutine starts only once. If
		// objs starts out empty, the door never opens.
		if (List.Count == 0)
			return;
		for (int i = 0; i < List.Count; i++) {
			if (List [i] == null) {
				List.RemoveAt (i);
				text.text = (objs.Length - List.Count) + "/" + objs.Length;
				if (List.Count == 0)
					StartCoroutine (HandleDoor ());
			}
		}
	}

	IEnumerator HandleDoor(){
		var Doors = transform.FindChild ("Doors");
		MainCamera mc = Camera.main.GetComponent<MainCamera> ();
		mc.MovePos = new Vector2 (54.92f, -15.32f);
		// The camera move and both player locks are switched on together here and released
		// together after the doors are hidden.
		mc.MoveCamera = ctl.LockX = hm.lockHealth = true;
		yield return new WaitForSeconds (1f);
		Doors.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		mc.MoveCamera = ctl.LockX = hm.lockHealth = false;
	}
}

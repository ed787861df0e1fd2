/*
 * Opens a set of doors after every enemy listed in Enemys is gone, and shows progress as
 * "killed/total". Destroyed enemies compare equal to null in Unity. Each frame they are dropped
 * from the working list and counted. When the list is empty, the door animators run once. The
 * object removes itself after all door children are gone.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ConditionDoor : MonoBehaviour {
	public GameObject[] Enemys;
	Transform doors;
	Text text;
	List<GameObject> list = new List<GameObject>();
	int CountEnemys;
	bool IsComplete;
	bool CheckDoor;
	bool IsPlayer;

	void Start () {
		doors = transform.FindChild ("doors");
		text = transform.FindChild ("info kills").GetChild (0).GetComponent<Text> ();
		
		foreach (GameObject gm in Enemys) {
			list.Add(gm);
		}

		// With an empty Enemys array the list starts empty, so the doors open on the first frame.
		text.text = "0/" + Enemys.Length;
	}
	
	void Update () {
		if (list.Count != 0) {
			for (int i=0; i<list.Count; i++) {
				if (list[i] == null) {
					list.RemoveAt(i);
					CountEnemys ++;
					text.text = CountEnemys + "/" + Enemys.Length;
				}
			}
		} else {
			if (!IsComplete) {
				IsComplete = true;
				ExplosionDoors();
			}
		}

		// CheckDoor is set only in ExplosionDoors, so this waits for the door children that the
		// animations remove.
		if (CheckDoor && doors.childCount == 0) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			IsPlayer = true;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			IsPlayer = false;
			print(IsPlayer);
		}
	}

	void ExplosionDoors() {
		for(int i=0; i<doors.childCount; i++) {
			doors.GetChild(i).GetComponent<Animator>().enabled = true;
			if (IsPlayer) {
				GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ().PlaySound (2, 3);
			}
			CheckDoor = true;
		}
	}

}

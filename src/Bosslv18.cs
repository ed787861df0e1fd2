/*
 * Runs a four-stage fight: once the player enters, the doors close and the children b1 to b4 are
 * activated one at a time. Each stage advances when its child has no children left.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bosslv18 : MonoBehaviour {
	Transform Doors;
	List<Transform> bs = new List<Transform>();
	int CountStep;
	bool IsPlayer;
	bool BSEnable;

	void Start () {
		Doors = transform.FindChild ("Doors");
		for (int i=1; i<5; i++) {
			bs.Add (transform.FindChild("b" + i));
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (IsPlayer) {
			if (!BSEnable) {
				BSEnable = true;
				bs [CountStep].gameObject.SetActive (BSEnable);
			}

			// After the last stage (index 3) empties, the hole is detached before this object is
			// destroyed, so the hole survives.
			if (bs [CountStep].childCount == 0) {
				if (CountStep >= 3) {
					GameObject Hole = transform.FindChild("hole(Clone)").gameObject;
					Hole.SetActive (true);

					Hole.transform.SetParent(null);
					Destroy(gameObject);
				} else {
					BSEnable = false;
					CountStep ++; 
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag ("Player") && !IsPlayer) {
			IsPlayer = true;
			Doors.gameObject.SetActive(true);
		}
	}
}

/*
 * Watches this object's EnemysHealth, and on its first death enables the Animator of every child
 * under "doors". It then plays sound effect 2, 3 once.
 */
using UnityEngine;

public class DoorWarning : MonoBehaviour {
	EnemysHealth eh;
	bool IsDead;
	void Start () {
		eh = GetComponent<EnemysHealth> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (eh.IsDead && !IsDead) {
			IsDead = true;
			ExplosionDoors ();
			GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ().PlaySound (2, 3);
		}
	}

	void ExplosionDoors() {
		Transform doors = transform.FindChild ("doors");
		for(int i=0; i<doors.childCount; i++) {
			doors.GetChild(i).GetComponent<Animator>().enabled = true;
		}
	}

	public void OnDestroy() {
		Destroy (gameObject);
	}
}

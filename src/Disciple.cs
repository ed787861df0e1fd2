/*
 * Makes an enemy spawn an Effect on the player's position every TimeCreate seconds while the
 * player is inside its trigger and the enemy's EnemysHealth is alive. When that health reports
 * death, it calls the parent's CallHole once.
 */
using UnityEngine;
using System.Collections;

public class Disciple : MonoBehaviour {

	CallHole ch;
	GameObject Player;
	EnemysHealth eh;
	bool IsCreate;
	bool UnLock;
	bool IsDead;
	public GameObject Effect;
	public float TimeCreate = 3;

	void Start () {
		Player = GameObject.Find ("Player");
		ch = transform.parent.GetComponent<CallHole> ();
		eh = transform.GetComponentInParent<EnemysHealth> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (eh.IsDead && !IsDead) {
			ch.InstanceHole();
			IsDead = true;
		}

		// IsCreate keeps a single OnCreate coroutine running; it is cleared when that coroutine
		// finishes.
		if (!IsCreate && UnLock && Player != null && !eh.IsDead) {
			IsCreate = true;
			StartCoroutine (OnCreate());
		}

		if (eh.IsDead) {
			UnLock = false;
		}
	}

	IEnumerator OnCreate() {
		yield return new WaitForSeconds (TimeCreate);
		// UnLock is checked again after the wait, so a player who has left by then gets no effect.
		if (Player != null && UnLock) {
			Instantiate(Effect, Player.transform.position, Effect.transform.rotation);
		}
		IsCreate = false;

		yield break;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			UnLock = true;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			UnLock = false;
		}
	}
}

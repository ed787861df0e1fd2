/*
 * Reports whether the player is touching this laser. The flag is reset on enable and disable so
 * contact from an earlier showing does not carry over.
 */
using UnityEngine;

public class _Laze : MonoBehaviour {

	public bool IsTrigger;

	void OnEnable() {
		IsTrigger = false;
	}

	void OnDisable() {
		IsTrigger = false;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			IsTrigger = true;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			IsTrigger = false;
		}
	}
}

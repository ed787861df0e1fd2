/*
 * On the player's first touch this activates the parent's "Boxs" and "Lazes", retags the parent
 * "Enemys" and removes itself, so it fires once.
 */
using UnityEngine;

public class CheckPlayer : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			transform.parent.FindChild("Boxs").gameObject.SetActive(true);
			transform.parent.FindChild("Lazes").gameObject.SetActive(true);
			transform.parent.tag = "Enemys";
			Destroy(gameObject);
		}
	}
}

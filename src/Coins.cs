using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Launches a coin straight up at speed 10, keeping its horizontal velocity. The coin removes
/// itself after 0.6 seconds.
/// </summary>
public class Coins : MonoBehaviour {

	void Start () {
		Rigidbody2D rig = GetComponent<Rigidbody2D> ();
		rig.velocity = new Vector2 (rig.velocity.x, 10f);

		StartCoroutine (AutoDestroyCoins ());
	}

	IEnumerator AutoDestroyCoins(){
		yield return new WaitForSeconds(0.6f);
		Destroy (gameObject);
	}
}

/*
 * On the first player contact, calls the linked Optimization's ShowEnemys if one is set, then
 * removes this trigger.
 */
using UnityEngine;

public class CallOp : MonoBehaviour {

	public Optimization otz;
	private bool IsPlayer = false;

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player") && !IsPlayer) {
			IsPlayer = true;
			if (otz != null) {
				otz.ShowEnemys ();
			}
			Destroy (gameObject);
		}
	}
}

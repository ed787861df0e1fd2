using UnityEngine;

/// <summary>
/// On the first player contact, activates every listed object that still exists, then destroys this
/// trigger object.
/// </summary>
public class Optimization : MonoBehaviour {

	public GameObject[] Objs;
	private bool IsEnable = false;

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player") && !IsEnable)
			ShowEnemys ();
	}
	public void ShowEnemys(){
		// The flag blocks a second call within the same frame, because Destroy only takes effect
		// after the frame ends.
		IsEnable = true;
		foreach (GameObject obj in Objs) {
			if (obj != null)
				obj.SetActive (true);
		}
		Destroy (gameObject);
	}
}

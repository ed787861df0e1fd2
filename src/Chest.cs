using UnityEngine;

/// <summary>
/// On player contact, makes the "dragon" object's collider solid, then removes the chest so this
/// happens only once.
/// </summary>
public class Chest : MonoBehaviour {

	private GameObject dragon;
	// Use this for initialization
	void Start () {
		dragon = GameObject.Find ("dragon");
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag.Equals ("Player")) {
			dragon.GetComponent<BoxCollider2D> ().isTrigger = false;
			Destroy (gameObject);
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

public class Heart : MonoBehaviour {

	private EnemysHealth eh;
	public GameObject obj;
	private Vector2 position;
	private bool IsDead;

	void Start () {
		// When the parent carries EnemysHealth, the heart is a drop held by that enemy. Otherwise
		// the player can pick it up.
		eh = transform.parent.GetComponent<EnemysHealth> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (eh != null) {
			if (eh.IsDead && !IsDead) {
				// Records where the enemy died, then detaches so the heart survives the enemy's
				// removal.
				position = transform.parent.position;
				transform.SetParent (null);
				IsDead = true;
			}
		} else {
			// Once the enemy object is gone, spawns obj at the recorded position and removes this
			// heart.
			if (IsDead) {
				Instantiate (obj, position, obj.transform.rotation);
				Destroy (gameObject);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player")) {
			if (eh == null && !IsDead) {
				Library.heart++;
				Text theart = GameObject.Find ("THeart").GetComponent<Text> ();
				// Writes the new heart total with two digits, for example "04".
				theart.text = string.Format ("{0:00}", Library.heart);
				Animator anim = GameObject.Find ("IHeart").GetComponent<Animator> ();
				anim.SetTrigger ("Plus");
				Destroy (transform.parent.gameObject);
			}
		}
	}
}

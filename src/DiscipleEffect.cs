/*
 * Moves a projectile in a straight line toward the player's position at spawn time. On hitting the
 * player it stops, enables its animator and deals Damage. If it hits nothing within TimeDestroy
 * seconds, it removes itself.
 */
using UnityEngine;

public class DiscipleEffect : MonoBehaviour {

	GameObject Player;
	Rigidbody2D rig;
	Animator anim;
	Vector2 Distace;
	bool IsExplosion;
	public float Speed = 15;
	public float TimeDestroy = 1.5f;
	public int Damage = 50;

	void Start () {
		Player = GameObject.Find ("Player");
		rig = GetComponent<Rigidbody2D> ();
		anim = GetComponent<Animator> ();

		if (Player.transform == null) {
			OnDestroy ();
		}

		// The direction is fixed here and never re-aimed. Example: player offset (3, 4) gives
		// (0.6, 0.8), which at Speed 15 is velocity (9, 12).
		Distace = Player.transform.position - transform.position;
		Distace.Normalize ();
		
		Quaternion ro = Quaternion.LookRotation (transform.position - Player.transform.position, Vector3.forward);
		ro.x = 0;
		ro.y = 0;
		transform.rotation = Quaternion.Lerp (transform.rotation,  ro, 1f);

		Invoke ("AutoDestroy", TimeDestroy);
	}
	
	// Update is called once per frame
	void Update () {
		if (!IsExplosion) {
			rig.velocity = Distace * Speed;
		} else {
			rig.velocity = Vector2.zero;
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag ("Player") && !IsExplosion && Player != null) {
			// IsExplosion both halts movement in Update and keeps a second overlap from dealing
			// damage again.
			anim.enabled = IsExplosion = true;
			Player.GetComponent<HealthManager>().MinusHealth(Damage, transform.localScale.x, new Vector2(0, 0), 5);
		}
	}

	void AutoDestroy() {
		if (!IsExplosion) {
			OnDestroy ();
		}
	}

	void OnDestroy() {
		GameObject target = gameObject;
		// This expects a parent transform. The parent is destroyed along with this object when
		// this is its last remaining child.
		if (transform.parent.childCount <= 1) {
			target = transform.parent.gameObject;
		}
		Destroy (target);
	}
}

/*
 * Drives a patrolling enemy that walks in its facing direction, turns at ground edges and chases
 * the player inside a box made from four limit colliders. Facing is the sign of localScale.x.
 * CurrentAttack holds the running attack, 0 meaning none. Animation state follows the "Attacks"
 * integer. Velocity is zeroed whenever an attack runs, and EndAttack resets it to 0.
 */
using UnityEngine;
using System.Collections;

public class EnemyAuto : MonoBehaviour {

	Rigidbody2D rig;
	Animator anim;
	EnemysHealth eh;
	SoundEffects sf;
	HealthManager hm;
	Transform Right;

	public float Speed = 7;
	public float Time = 0.5f;
	public Transform LimitLeft;
	public Transform LimitRight;
	public Transform LimitTop;
	public Transform LimitBottom;
	GameObject player;
	GameObject Temp;
	public GameObject Bullet;
	public Vector2 FixBulletPosition;
	int CurrentAttack;
	public int[] Damages;
	bool IsAttack;
	bool IsPlaySound;
	public bool UsedAttack2;
	bool IsNearPlayer;
	
	void Start () {
		rig = GetComponent<Rigidbody2D> ();
		anim = GetComponent<Animator> ();
		eh = GetComponent<EnemysHealth> ();
		player = GameObject.Find ("Player");
		sf = GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ();
		hm = player.GetComponent<HealthManager> ();
		Temp = GameObject.Find ("Temp");
		Right = transform.FindChild ("Right");
	}

	/// <summary>
	/// Tests a small circle at the "Right" child against the "Ground-FX" layer; a hit counts as the
	/// end of the walkable road.
	/// </summary>
	bool IsEndRoad() {
		return Physics2D.OverlapCircle (Right.position, 0.1f, LayerMask.GetMask ("Ground-FX"));
	}
	
	// Update is called once per frame
	void Update () {
		bool AtRoadEnd = IsEndRoad ();
		bool IsPlayerPosition = HandlePlayerPosition ();

		anim.SetFloat ("Speed", 1);

		if (CurrentAttack == 0) {
			rig.velocity = new Vector2(Speed * transform.localScale.x, rig.velocity.y);
			// WaitStartAttack begins attack 1 immediately. IsAttack then blocks another start
			// until Time seconds have passed, so while walking an attack starts at most once per
			// Time.
			if (!IsAttack && !IsNearPlayer) {
				StartCoroutine (WaitStartAttack(1));
				IsAttack = true;
			}
		} else {
			rig.velocity = Vector2.zero;
		}

		if (AtRoadEnd && !IsPlayerPosition) {
			transform.localScale = new Vector2(- transform.localScale.x, transform.localScale.y);
		} else if (IsPlayerPosition && eh.CurrentHealth != 0){
			// Example: enemy at x 5 and player at x 3 gives 2, which is more than 1, so the enemy
			// faces left with scale (-1, 1).
			float Distance = transform.position.x - player.transform.position.x;
			if (Mathf.Abs (Distance) > 1) {
				IsNearPlayer = false;
				if (Distance > 0) {
					transform.localScale = new Vector2(-1, 1);
				} else {
					transform.localScale = new Vector2(1, 1);
				}
			} else {
				rig.velocity = Vector2.zero;
				anim.SetFloat("Speed", 0);
				// Within one unit it stops and may use attack 2. IsNearPlayer then suppresses the
				// walking attack 1 until WaitStartAttack clears it.
				if (UsedAttack2 && CurrentAttack == 0 && !eh.IsDead) {
					IsNearPlayer = true;
					StartAttack(2);
				}
				
			}
		}

		// At zero health the death sound plays once, and the body is frozen in place.
		if (eh.CurrentHealth == 0) {
			if (!IsPlaySound) {
				IsPlaySound = true;
				sf.PlaySound (1, 1);
			}
			rig.constraints = RigidbodyConstraints2D.FreezeAll;
		}
	}

	/// <summary>
	/// Resets attack state so an enemy that is reactivated starts walking, not stuck mid-attack.
	/// </summary>
	void OnEnable() {
		IsAttack = false;
		CurrentAttack = 0;
	}

	bool HandlePlayerPosition() {
		// Left and right use each collider's full width, while top and bottom use half the height.
		// The player counts as inside only strictly between all four inner edges.
		float Left = LimitLeft.position.x + LimitLeft.GetComponent<BoxCollider2D> ().bounds.size.x;
		float Right = LimitRight.position.x - LimitRight.GetComponent<BoxCollider2D> ().bounds.size.x;
		float Top = LimitTop.position.y - LimitTop.GetComponent<BoxCollider2D> ().bounds.size.y /2;
		float Bottom = LimitBottom.position.y + LimitBottom.GetComponent<BoxCollider2D> ().bounds.size.y/ 2;
		if (player != null) {
			Vector2 PlayerPosition = player.transform.position;
			return PlayerPosition.x < Right && PlayerPosition.x > Left && PlayerPosition.y < Top && PlayerPosition.y > Bottom;
		}
		return false;
	}

	IEnumerator WaitStartAttack(int index) {
		StartAttack (index);
		yield return new WaitForSeconds (Time);
		IsAttack = IsNearPlayer = false;
	}

	void StartAttack(int index) {
		CurrentAttack = index;
		anim.SetInteger ("Attacks", index);
	}

	void HandleAttack(float Distance) {
		if (player != null) {
			// Damages is indexed by CurrentAttack minus one, so attack 1 uses Damages[0]. This
			// must run while an attack is active.
			hm.MinusHealth(Damages[CurrentAttack - 1], transform.localScale.x, Vector2.zero, Distance);
		}
	}

	void EndAttack () {
		CurrentAttack = 0;
		anim.SetInteger ("Attacks", 0);
	}

	void InstallBullet() {
		GameObject Instances = Instantiate (Bullet, transform.position, Bullet.transform.rotation) as GameObject;
		// Parenting first places the bullet at FixBulletPosition relative to the enemy. Detaching
		// before copying the scale makes the bullet's world scale match the enemy's facing. Damage
		// goes to the root Bullets unless the prefab has children, in which case it goes to "End".
		Instances.transform.SetParent (transform);
		Instances.transform.localPosition = FixBulletPosition;
		if (Instances.transform.childCount == 0) {
			Instances.GetComponent<Bullets>().Damage = Damages[CurrentAttack - 1];
		} else {
			Instances.transform.FindChild("End").GetComponent<Bullets>().Damage = Damages[CurrentAttack - 1];
		}

		Instances.transform.SetParent(null);
		Instances.transform.localScale = transform.localScale;
		Instances.transform.SetParent (Temp.transform);
	}

	void OnDestroy () {
		Destroy (gameObject);
	}
}

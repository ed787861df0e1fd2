using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a platform in one of two ways. With LeftRight off, it drives its Rigidbody2D vertically,
/// or keeps it still when TopBottom is also off. It reverses whenever a circle of radius 1 overlaps
/// an end marker on mask_endpos. With LeftRight on, it eases back and forth between fixed x
/// positions and carries the player by making the player its child while the player is on it.
/// </summary>
public class RockWalk : MonoBehaviour {

	private Rigidbody2D rig;
	public LayerMask mask_endpos;
	public float Speed = 3f;
	public bool LeftRight;
	public bool TopBottom;
	private GameObject player;
	private bool Delay;
	private bool turn;
	// Use this for initialization
	void Start () {
		rig = GetComponent<Rigidbody2D> ();
		player = GameObject.Find ("Player");
	}

	bool IsEndPos(){
		return Physics2D.OverlapCircle (transform.position,1,mask_endpos);
	}
	// Update is called once per frame
	void FixedUpdate () {
		if (!LeftRight) {
			// Delay blocks another reversal for 0.3 seconds while the platform is still
			// overlapping the marker. Example: Speed 3 becomes -3 once, not again on the next
			// step.
			if (IsEndPos () && !Delay) {
				Speed = Speed * -1;
				StartCoroutine (StartDelay ());
			}
			if (LeftRight) {
				rig.velocity = new Vector2 (Speed, 0);
			} else if (TopBottom) {
				rig.velocity = new Vector2 (0, Speed);
			} else {
				rig.velocity = new Vector2 (0, 0);
			}
		} else {
			// Below 9.2 the platform latches toward x 30 at 0.5% of the remaining gap per physics
			// step. Past 20.75 it drifts back toward -30 at 0.2%.
			if (transform.position.x < 9.2f) {
				turn = true;
			}
			if (transform.position.x < 20.75f && turn) {
				transform.position = Vector2.Lerp (transform.position, new Vector2 (30f, -2.48f), 0.005f);
			} else {
				turn = false;
				transform.position = Vector2.Lerp (transform.position, new Vector2 (-30f, -2.48f), 0.002f);
			}
		}
	}
	IEnumerator StartDelay() {
		Delay = true;
		yield return new WaitForSeconds (0.3f);
		Delay = false;
	}
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag.Equals ("Player") && LeftRight) {
			if (player != null) {
				// Parenting makes the player follow the platform's moves, which set the position
				// directly rather than using physics.
				player.transform.parent = transform;
			}
		}
	}
	void OnTriggerExit2D(Collider2D other){
		if (other.tag.Equals ("Player") && LeftRight) {
			if (player != null) {
				player.transform.parent = null;
			}
		}
	}
}

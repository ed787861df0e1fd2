using UnityEngine;

/// <summary>
/// Moves this object horizontally by however far the player's "Right" child has moved since the
/// last frame.
/// </summary>
public class FixSkills : MonoBehaviour {

	private Transform playerRight;
	private float SnapX;
	private float DistaceX;
	private int Child;
	// Use this for initialization
	void Start () {
		playerRight = GameObject.Find ("Player").transform.FindChild ("Right");
		SnapX = playerRight.position.x;
		// Children are counted only once at Start, so an object that starts empty never follows.
		Child = transform.childCount;
	}
	
	// Update is called once per frame
	void Update () {
		if (playerRight != null && Child != 0) {
			if (playerRight.position.x != SnapX) {
				// Example: Right moves from 10 to 10.4, so this object shifts 0.4 to the right.
				DistaceX = playerRight.position.x - SnapX;
				transform.position = new Vector2 (transform.position.x + DistaceX, transform.position.y);
				SnapX = playerRight.position.x;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Kills the player on contact while IsAction is set. It deals damage equal to the player's current
/// health and uses this object's x scale as the direction.
/// </summary>
public class pervent : MonoBehaviour {

	private HealthManager hm;
	public bool IsAction = true;
	// Use this for initialization
	void Start () {
		hm = GameObject.Find ("Player").GetComponent<HealthManager>();
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag.Equals ("Player") && IsAction) {
			if (hm != null) {
				hm.MinusHealth (hm.currentHealth, transform.localScale.x, new Vector2 (0, 0), 0, null, true);
			}
		}
	}
}

/*
 * Turns a linked object on or off depending on which side of this trigger the player is on, but
 * only while the player is inside it. OnTriggerPlayer tests the enabled sides in a fixed order and
 * returns a pair of values: whether a side matched, and the E flag of that side. Update applies
 * that flag. OptimizationManager can also set the object directly through SetObjActive.
 */
using UnityEngine;

public class BigOptimization : MonoBehaviour {

	private BoxCollider2D box;
	public GameObject Obj;
	private GameObject player;
	public bool Top,Bottom,Left,Right;
	public bool E1,E2,E3,E4;
	public bool IsPlayer;
	
	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
		box = GetComponent<BoxCollider2D> ();

	}
	
	// Update is called once per frame
	void Update () {
		if (IsPlayer) {
			bool[] chk = OnTriggerPlayer ();
			if (chk [0]) {
				if (Obj.activeSelf != chk [1]) {
					Obj.SetActive (chk [1]);
				}
			}
		}
	}

	/// <summary>
	/// The first matching side wins, in the order Top, Bottom, Left, Right. Example: Top and Left
	/// are set, E1 is false, and the player is above and to the left, so the object is switched
	/// off. If no side matches, check[0] stays false and Update changes nothing.
	/// </summary>
	bool[] OnTriggerPlayer(){
		Vector2 PlayerPos = player.transform.position;
		Vector2 ThisPos = transform.position;
		bool[] check = new bool[2];
		if (Top) {
			if (PlayerPos.y > ThisPos.y) {
				check [0] = true;
				check [1] = E1;
				return check;
			}
		}
		if (Bottom) {
			if (PlayerPos.y < ThisPos.y) {
				check [0] = true;
				check [1] = E2;
				return check;
			}
		}
		if (Left) {
			if (PlayerPos.x < ThisPos.x) {
				check [0] = true;
				check [1] = E3;
				return check;
			}
		}
		if (Right) {
			if (PlayerPos.x > ThisPos.x) {
				check [0] = true;
				check [1] = E4;
				return check;
			}
		}
		return check;
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag ("Player")) {
			if (!IsPlayer) {
				IsPlayer = true;
			}
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if (other.CompareTag ("Player")) {
			IsPlayer = false;
		}
	}

	public void SetObjActive(bool Set){
		if (Obj.activeSelf == Set)
			return;
		Obj.SetActive (Set);
	}
}

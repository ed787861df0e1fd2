/*
 * Pressure switch. While a player or a "box" overlaps it, the linked obj's body is freed to slide
 * on one axis (X frozen by default, else Y when freezeY is set) with rotation frozen, and the
 * button turns blue. Once both leave, the body is fully frozen and the button turns black.
 */
using UnityEngine;
using UnityEngine.UI;

public class blackButton : MonoBehaviour {

	public GameObject obj;
	public bool freezeY;
	public bool freezeX = true;
	Rigidbody2D rig;
	public bool IsPlayer;
	public bool isBox;

	void Start () {
		rig = obj.GetComponent<Rigidbody2D>();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (other.tag.Equals("Player"))
		{
			IsPlayer = true;
		}
		if (other.tag.Equals("box"))
		{
			isBox = true;
		}
		if (IsPlayer || isBox)
		{
			// Constraints are cleared first, then one axis is frozen. If both flags are false, the
			// body moves on both axes.
			rig.constraints = RigidbodyConstraints2D.None;
			if (freezeX)
			{
				rig.constraints = RigidbodyConstraints2D.FreezePositionX;
			}
			else if(freezeY)
			{
				rig.constraints = RigidbodyConstraints2D.FreezePositionY;
			}
			rig.freezeRotation = true;
			this.GetComponent<SpriteRenderer>().color = Library.HexColor ("#00A0FFFF");
		}
	}
	private void OnTriggerExit2D(Collider2D other) {
		if (other.tag.Equals("Player"))
		{
			IsPlayer = false;
		}
		if (other.tag.Equals("box"))
		{
			isBox = false;
		}
		if (!IsPlayer && !isBox)
		{
			rig.constraints = RigidbodyConstraints2D.FreezeAll;
			this.GetComponent<SpriteRenderer>().color = Library.HexColor ("#000000FF");
		}
	}
}

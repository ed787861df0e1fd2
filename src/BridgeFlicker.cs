using UnityEngine;
using System.Collections;

/// <summary>
/// Makes a bridge's children blink forever. They show for timeFlicker seconds, then hide for
/// timeDelay seconds, and each cycle starts the coroutine again.
/// </summary>
public class BridgeFlicker : MonoBehaviour {

	public float timeFlicker = 0.5f;
	public float timeDelay = 0.5f;

	// Use this for initialization
	void Start () {
		StartCoroutine (handleFlicked());
	}

	IEnumerator handleFlicked(){
		yield return new WaitForSeconds (timeFlicker);
		setChilds (false);
		yield return new WaitForSeconds (timeDelay);
		setChilds (true);
		StartCoroutine (handleFlicked ());
	}

	/// <summary>
	/// Every child needs a SpriteRenderer. A grandchild sprite is toggled only when its child also
	/// has a BoxCollider2D.
	/// </summary>
	void setChilds(bool show){
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild (i);
			child.GetComponent<SpriteRenderer> ().enabled = show;
			BoxCollider2D c = child.GetComponent<BoxCollider2D> ();
			if (c != null) {
				c.enabled = show;
				if (child.childCount != 0) {
					child.GetChild (0).GetComponent<SpriteRenderer> ().enabled = show;
				}
			}
		}
	}
}

/*
 * On the first player contact, disables the first box collider and activates every child. On later
 * contacts with UseDragon set, it disables the second box collider and plays Idlea on the object
 * named Red Dragon.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockGround : MonoBehaviour {
	private BoxCollider2D box;
	private bool IsLock = false;
	public bool UseDragon = true;

	void Start () {
		box = GetComponent<BoxCollider2D>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag.Equals("Player"))
		{
			if(!IsLock)
			{
				IsLock = true;
				box.enabled = false;
				for(int i = 0; i < transform.childCount; i++)
				{
					transform.GetChild(i).gameObject.SetActive(true);
				}
			}else if(UseDragon)
			{
				// Needs a second BoxCollider2D; once the first is disabled, only this one can
				// still raise the trigger.
				GetComponents<BoxCollider2D>()[1].enabled = false;
				GameObject.Find("Red Dragon").GetComponent<Animator>().Play("Idlea");
			}
		}
	}
}

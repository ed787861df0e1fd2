/*
 * A damage zone armed by HandleDame: the next player contact while staying in the trigger deals
 * dame once and disarms it. Dead asks the linked Enmity8 to take a new position before this object
 * is destroyed.
 */
using UnityEngine;

public class ojbE8 : MonoBehaviour {
	
	private bool IsDame = false;
	public Enmity8 minion;
	public int dame = 5;
	
	void OnTriggerStay2D(Collider2D other) {
		if(other.tag.Equals("Player") && IsDame)
		{
			IsDame = false;
			other.GetComponent<HealthManager>().MinusHealth(dame,transform.localScale.x,new Vector2(0,0),0);
		}
	}

	public void HandleDame()
	{
		IsDame = true;
	}

	public void dDestroy()
	{
		Destroy(gameObject);
	}

	public void Dead()
	{
		if(minion != null)
		{
			minion.NewPos();
		}
		dDestroy();
	}
}

/*
 * A hazard that blinks its child sprites on a loop: it waits ThoiGianHien.x before hiding them and
 * ThoiGianHien.y before showing them again. While the player stays in its trigger, it drains
 * health every 0.1 seconds, but only while the sprites are visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterFire : MonoBehaviour {

	private HealthManager hm;
	public Vector2 ThoiGianHien;
	private bool IsPlayer = false;
	ArrayList listSR = new ArrayList();
	public int minusHealth = 10;
	private bool IsSR = true;
	private Coroutine crt;

	/// <summary>
	/// Children are gathered in Awake so the list exists before Show first toggles it.
	/// </summary>
	void Awake () {
		GetChildSpriteRenderer();
	}
	
	void Start () {
		hm = GameObject.Find("Player").GetComponent<HealthManager>();
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		while(true)
		{
			yield return new WaitForSeconds(ThoiGianHien.x);
			SetChildSpriteRenderer(false);
			yield return new WaitForSeconds(ThoiGianHien.y);
			SetChildSpriteRenderer(true);
		}
	}

	void GetChildSpriteRenderer()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			listSR.Add(transform.GetChild(i).GetComponent<SpriteRenderer>());
		}
	}

	void SetChildSpriteRenderer(bool Set)
	{
		foreach(SpriteRenderer sr in listSR)
		{
			sr.enabled = Set;
		}
		IsSR = Set;
	}

	IEnumerator MinusHealthPlayer()
	{
		while(IsPlayer)
		{
			// IsSR mirrors visibility, so hidden periods deal no damage; damage also stops once
			// the player's current health reads 0.
			if(IsPlayer && hm.currentHealth != 0 && IsSR)
			{
				hm.MinusHealth(minusHealth,transform.localScale.x,Vector2.zero);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		// The !IsPlayer check stops repeated entries from stacking loops, and any earlier loop is
		// stopped first, so only one loop drains at a time.
		if(other.CompareTag("Player") && !IsPlayer)
		{
			 IsPlayer = true;
			 if(crt != null)
			 {
				StopCoroutine(crt);
			 }
			 crt = StartCoroutine(MinusHealthPlayer());
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if(other.CompareTag("Player"))
		{
			// Clearing the flag ends the damage loop at its next check, up to 0.1 seconds later.
			IsPlayer = false;
		}
	}
}

/*
 * Heals this enemy whenever one of its linked enmity14 bombs hits the player. Once this enemy's
 * health reaches zero, it destroys every bomb that remains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enmity15 : MonoBehaviour {

	private EnmitysHealth eh;
	private bool IsWait;
	private HealthManager hm;
	private Transform Player;
	public enmity14[] em14s;
	
	void Start () {
		eh = GetComponent<EnmitysHealth>();
		GameObject playerObject = GameObject.Find("Player");
		hm = playerObject.GetComponent<HealthManager>();
		Player = playerObject.transform;
	}
	
	void Update () {
		for(int i = 0; i < em14s.Length; i++)
		{
			// IsWait gives a half-second cooldown, so a bomb whose Complite stays true heals only
			// every 0.5 seconds instead of every frame.
			if(em14s[i].Complite && !IsWait)
			{
				if(eh.CurrentHealth < eh.TotalHealth)
				{
					// The heal is the missing health capped at 100: at 250 of 400 it heals 100,
					// and at 350 of 400 it heals 50. A negative amount makes MinusHealth add
					// health, and the non-zero position puts the marker at (0,-100) instead of on
					// the enemy.
					int add = eh.TotalHealth - eh.CurrentHealth;
					if(add > 100)
					{
						add = 100;
					}
					eh.MinusHealth(-add,new Vector2(0,-100));
				}
				StartCoroutine(Wait());
			}
		}
		if(eh.CurrentHealth <= 0)
		{
			for(int i = 0; i < em14s.Length; i++)
			{
				if(em14s[i] != null)
				{
					Destroy(em14s[i].gameObject);
				}
			}
		}
	}

	IEnumerator Wait()
	{
		IsWait = true;
		yield return new WaitForSeconds(0.5f);
		IsWait = false;
	}
}

/*
 * A bomb that moves vertically at Speed. It explodes when the player is within DistacePlayer, or
 * once when ground is within 0.6 units. HanleDame deals 150 damage only if the player set it off.
 * DestroyThis hides it and returns it to its start, and after WaitTime restores Speed and the Walk
 * animation, so the same object is reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enmity14 : MonoBehaviour {

	private Rigidbody2D rig;
	private Animator ani;
	public float Speed;
	private float DefSpeed;
	public float DistacePlayer = 0.3f;
	public LayerMask mask_player;
	public LayerMask mask_ground;
	public float WaitTime;
	private bool IsExplosion;
	private int Count = 0;
	private HealthManager hm;
	private Vector2 StartPos;
	public bool Complite = false;
	
	void Start () {
		rig = GetComponent<Rigidbody2D>();
		ani = GetComponent<Animator>();
		DefSpeed = Speed;
		hm = GameObject.Find("Player").GetComponent<HealthManager>();
		StartPos = transform.position;
	}

	void OnEnable()
	{
		// The first enable only counts; every later re-enable resets the bomb through DestroyThis.
		if(Count != 0)
		{
			DestroyThis();
		}
		Count += 1;
	}

	bool IsPlayer()
	{
		return Physics2D.OverlapCircle(transform.position, DistacePlayer, mask_player);
	}

	bool IsGround()
	{
		return Physics2D.OverlapCircle(transform.position, 0.6f, mask_ground);
	}
	
	void Update () {
		if(IsPlayer() || (IsGround() && !IsExplosion))
		{
			// Complite records whether the player, rather than the ground, set off the explosion;
			// enmity15 reads it to heal.
			Complite = IsPlayer();
			IsExplosion = true;
			ani.Play("Explosion");
			Speed = 0;
		}
		// Only y is driven and x keeps its physics value; Speed 0 stops vertical motion.
		rig.velocity = new Vector2(rig.velocity.x,Speed);
	}

	public void HanleDame()
	{
		if(hm != null && Complite)
		{
			hm.MinusHealth(150,transform.localScale.x,new Vector2(0,0),0);
		}
	}

	public void DestroyThis()
	{
		GetComponent<SpriteRenderer>().enabled = false;
		transform.position = StartPos;
		StartCoroutine(Wait());
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(WaitTime);
		GetComponent<SpriteRenderer>().enabled = true;
		ani.Play("Walk");
		IsExplosion = Complite = false;
		Speed = DefSpeed;
	}
}

/*
 * Carries the player. When the player enters its trigger, the player's X is locked, and after 0.3
 * s the body moves at DefSpeed while the player keeps the same X offset. On reaching ground it
 * stops, unlocks X, saves its position and destroys itself 0.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dragon : MonoBehaviour {

	private BoxCollider2D body;
	private Rigidbody2D rig;
	bool IsSpeech = true;
	bool IsFly;
	bool IsDestroy;
	bool IsDead;
	Transform player;
	public float DefSpeed = 6;
	public float Speed;
	float Distace;
	float PosY;
	Controller ctl;
	HealthManager hm;
	public LayerMask mask_ground;

	void Start () {
		this.body = GetComponent<BoxCollider2D>();
		this.rig = GetComponent<Rigidbody2D>();
		this.player = GameObject.Find ("Player").transform;
		this.ctl = this.player.gameObject.GetComponent<Controller>();
		this.hm = this.player.gameObject.GetComponent<HealthManager>();
	}
	bool IsEndPos ()
	{
		// True when any collider on the ground layers lies within 1 unit of the centre.
		return Physics2D.OverlapCircle(this.transform.position,1,mask_ground);
	}


	void Update () {
		// Hides the first child once the body stops being a trigger. IsSpeech makes this run only
		// once.
		if (!this.body.isTrigger && IsSpeech)
		{
			IsSpeech = false;
			this.transform.GetChild(0).gameObject.SetActive(false);
		}

		if (Speed != 0 && this.player != null)
		{
			// Keeps the player at the X offset measured in Fly. For example, this object at 10 and
			// the player at 11.5 give Distace 1.5, so the player stays 1.5 units ahead while
			// moving.
			this.player.position = new Vector2(this.transform.position.x + this.Distace,this.player.position.y);
		}

		if (IsEndPos() && !IsDestroy)
		{
			Speed = 0;
			this.body.isTrigger = true;
			this.ctl.LockX = false;
			StartCoroutine(DestroyThis());
		}

		// While moving, a player death is remembered. Once health reports alive again, the
		// player's Y is restored to the height saved in Fly.
		if (hm.dead && Speed != 0)
		{
			IsDead = true;
		}
		if (IsDead && !hm.dead && Speed != 0)
		{
			if (this.player != null)
			{
				this.player.position = new Vector2(this.player.position.x,this.PosY);
			}
			this.IsDead = false;
		}
		
		this.rig.velocity = new Vector2(this.Speed,this.rig.velocity.y);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag.Equals("Player") && !this.body.isTrigger && !this.IsFly)
		{
			StartCoroutine(Fly());
		}
	}

	IEnumerator Fly ()
	{
		this.ctl.LockX = true;
		this.IsFly = true;
		// Offset and height are captured before the 0.3 s wait, while Speed is still 0.
		this.Distace = player.position.x - this.transform.position.x;
		this.PosY = this.player.position.y;
		yield return new WaitForSeconds(0.3f);
		this.Speed = this.DefSpeed;

	}
	IEnumerator DestroyThis ()
	{
		this.IsDestroy = true;
		// Stores where the ride ended in Library.SavePosition before the object is destroyed.
		Library.SavePosition = this.transform.position;
		yield return new WaitForSeconds(0.5f);
		Destroy(this.gameObject);
	}
}

/*
 * Drives a melee enemy that patrols, chases and punches, and each Update ends by writing only its
 * horizontal velocity. Small overlap circles at Bottom and Right test for patrol markers and for
 * the player. At a mask_pos marker the enemy idles, and delay_turning reverses it after dld
 * seconds. While eh.Trase is set it faces the player until it reaches a mask_endpos marker. There
 * it turns back, ends the chase and sets Delay_direction, which blocks patrol turns until a
 * mask_restartpos marker clears it. HandleDame is the public damage hook.
 */
using UnityEngine;
using System.Collections;

public class Enmity1 : MonoBehaviour {
	private Rigidbody2D rig;
	private Animator ani;
	private Transform Player;
	private HealthManager hm;
	public Transform Right;
	public Transform Bottom;
	/// <summary>
	/// Facing is carried by the sign of localScale.x and speed is DefSpeed times that sign:
	/// DefSpeed -7 with scale -1 gives +7, moving right.
	/// </summary>
	private float Speed = -7,DefSpeed =-7;
	public float dld = 1f;
	public LayerMask mask_pos,mask_player;
	public LayerMask mask_startpos,mask_endpos,mask_restartpos;
	public bool Delay_direction;
	private bool dldb;
	private EnmitysHealth eh;
	public int dame = 5;
	private AudioSource Audio;
	public AudioClip[] Punchs;
	public bool UseChase;
	// Use this for initialization
	void Start () {
		rig = GetComponent<Rigidbody2D>();
		ani = GetComponent<Animator>();
		eh = GetComponent<EnmitysHealth>();
		Audio = GetComponent<AudioSource>();
		GameObject p = GameObject.Find("Player");
		Player = p.transform;
		hm = p.GetComponent<HealthManager>();
		rdSpeed();
	}
	void rdSpeed()
	{
		// The bounds are given in reverse order, so the result lies between -7 and -6.
		DefSpeed = Random.Range (-6f, -7f);
	}
	bool IsEndPos()
	{
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_pos);
	}
	bool IsPlayer()
	{
		return Physics2D.OverlapCircle(Right.position, 1.2f, mask_player);
	}
	bool IsEnd()
	{
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_endpos);
	}
	bool IsStart()
	{
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_startpos);
	}
	bool IsRestartPos()
	{
		return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_restartpos);
	}
	void Update () 
	{
		bool player = IsPlayer ();
		// A player with no health counts as out of reach, so the enemy stops attacking.
		if(hm.currentHealth <= 0)
		{
			player = false;
		}
		bool startpos = IsStart ();
		// dldb keeps a second delay_turning coroutine from starting while one is still waiting.
		if(IsEndPos() && !eh.Trase && !dldb)
		{
			if(!Delay_direction)
			{
				dldb = true;
				ani.SetBool("idlea",true);
				StartCoroutine(delay_turning());
			}
		}
		else if(eh.Trase)
		{
			ani.SetBool("idlea",false);
			dldb = false;
			// Chase speed is rolled again every frame, between -7.5 and -7.
			DefSpeed = Random.Range(-7f,-7.5f);
			Speed =  DefSpeed * transform.localScale.x;
			if(!IsEnd()) 
				{
				float passx = (transform.position.x);
				float gotox = (Player.transform.position.x);
				float distanceX = passx-gotox;
				// The 0.1 dead zone stops the enemy from flipping back and forth when it stands
				// almost level with the player: at x 3.00 against the player's 3.05 it keeps scale
				// 1.
				if(distanceX < 0 && Mathf.Abs(passx - gotox) > 0.1f)
				{
					transform.localScale = new Vector2(-1,1);
				}
				else
				{
					transform.localScale = new Vector2(1,1);
				}
			}
			else
			{
				// Turns around at the chase limit and drops back to patrol speed 5 in the new
				// direction.
				transform.localScale = new Vector2(transform.localScale.x*-1,1);
			eh.Trase = false;
			Delay_direction = true;
				DefSpeed = -5;
				Speed = DefSpeed * transform.localScale.x;
				ani.SetBool("Runing",false);

			}
		}
		if(!UseChase && IsEndPos() && eh.Trase)
		{
			eh.Trase = false;
			ani.SetBool("Runing",false);
		}
		if(IsRestartPos() && Delay_direction)
		{
			Delay_direction = false;
		}
		// In reach and not being hit, it stops and attacks; with UseChase, reach alone starts a
		// chase.
		if(player && !eh.hit)
		{
			Speed = 0;
			if(UseChase)
				eh.Trase = true;
			ani.SetInteger("Attacks",1);
		}
		else if((!player  && eh.Trase)||(eh.hit || (!player && !UseChase)))
		{
			ani.SetInteger("Attacks",0);
			if(!UseChase)
			{
				DefSpeed = -5;
				Speed = transform.localScale.x * DefSpeed;
			}
		}
		// Standing on a start marker, being hit, or waiting to turn each override any speed chosen
		// above.
		if(startpos || eh.hit || dldb)
		{
			Speed = 0;
		}
		if(eh.Trase)
		{
			ani.SetBool("Runing",!player);
		}
		rig.velocity = new Vector2(Speed,rig.velocity.y);
	}
	IEnumerator delay_turning()
	{
		yield return new WaitForSeconds(dld);
		// A chase that began during the wait cancels the turn; the chase branch has already
		// cleared dldb and idlea.
		if(!eh.Trase)
		{
			transform.localScale = new Vector2(transform.localScale.x*-1,1);
			Speed = DefSpeed * transform.localScale.x;
			dldb = false;
			ani.SetBool("idlea",false);
		}
	}
	public void HandleDame()
	{
		hm.MinusHealth(dame,-transform.localScale.x,
			new Vector2(0f,0),5);
		// The int overload excludes the maximum, so the index runs from 0 to Length-1.
		Audio.clip = Punchs[Random.Range(0,Punchs.Length)];
		Audio.Play();
	}
}

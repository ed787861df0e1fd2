/*
 * Runs a mage encounter. The player entering its trigger activates Lock Ground and starts volleys.
 * OnCreate spawns one volley after each TimeCreate delay and then rearms, so volleys keep coming.
 * Bullets land at random points inside the rectangle of the Limits children. When the parent's
 * EnemysHealth reports IsDead, it detaches Lock Ground and activates Boss after 0.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class MageNew : MonoBehaviour {
	public GameObject Boss;
	public GameObject bullet;
	private EnemysHealth eh;
	private GameObject LockGround;
	private float TimeWait = 0f;
	private bool IsPlayer;private bool IsCreate;
	public float TimeCreate = 1f;
	private bool IsDead;
	private ArrayList Shots = new ArrayList();
	// Use this for initialization
	private float top,bottom,left,right; 
	void Start () {
		// Expects siblings "Lock Ground" and "Limits", with Top, Bottom, Left and Right children
		// under Limits.
		LockGround =	transform.parent.FindChild("Lock Ground").gameObject;
		Transform tr = transform.parent.FindChild("Limits");
		top = tr.FindChild("Top").position.y;
		bottom = tr.FindChild("Bottom").position.y;
		left = tr.FindChild("Left").position.x;
		right = tr.FindChild("Right").position.x;
		eh = transform.parent.GetComponent<EnemysHealth>();
	}

	// Update is called once per frame
	void Update () {
		// IsPlayer is never cleared, so volleys continue even after the player leaves.
		if(!IsCreate && IsPlayer)
		{
			IsCreate = true;
			Invoke("OnCreate",TimeCreate);
		}
		// The local IsDead makes the boss spawn once.
		if(eh.IsDead && !IsDead)
		{
			IsDead = true;
			Invoke("OnCreateEnemy",0.3f);
		}
	}
	void OnCreateEnemy()
	{
		LockGround.transform.SetParent(null);
		Boss.SetActive(true);
	}
	void OnCreate()
	{
		// The int overload excludes 20, giving 10 to 19 bullets.
		int count = Random.Range(10, 20);

		// Clearing limits IsDamage to the newest volley.
		Shots.Clear ();
		for(int i = 0;i < count; i++)
		{
			GameObject b = Instantiate(bullet,new Vector2(Random.Range(left,right),Random.Range(bottom,top)),
				                         bullet.transform.rotation) as GameObject;
			if(i == 0)
			{
				b.GetComponent<MageBullet>().IsAudio = true;
			}
			Shots.Add(b);
		}

		IsCreate = false;
	}
	public void IsDamage()
	{
		for(int x = 0; x < Shots.Count; x++)
		{
			GameObject g = Shots[x] as GameObject;
			// Entries for destroyed bullets compare equal to null and are skipped.
			if(g != null)
			{
				MageBullet mb = g.GetComponent<MageBullet>();
				mb.HandleDamage = true;
			}
		}
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			
			LockGround.SetActive(true);
			IsPlayer = true;
		}
	}
}

/*
 * Runs a boss that moves through an intro and then a shooting phase, with each stage entered once
 * through a latch flag. When ground comes within 2.2 of child 0, MovieLaunch waits 1 s and then
 * walks the boss and the dragon at speed 10. It sets LeftCamera and destroys child 0 past a point
 * two camera widths ahead. When child 2 touches ground, the boss stops, and after 0.5 s WaitShoot
 * shows the fire point and health bar and enables EnmitysHealth. WaitShoot also turns every
 * "pervent"-tagged object into Ground and pins the boss and RockWalk on x. Shoot spawns a bullet
 * and applies raycast damage.
 */
using UnityEngine;
using System.Collections;
public class Enmity10 : MonoBehaviour {
	public Dragon dragon;
	private Transform pervent;
	public LayerMask mask_ground;
	private Animator ani;
	private Rigidbody2D rig;
	public GameObject bullet;
	private Transform Right;
	private GameObject fire;
	private GameObject healthbar;
	public GameObject RockWalk;
	public AudioClip shooting;
	private AudioSource Audio;
	private float Speed;
	private HealthManager hm;
	private bool IsWait,IsWaitShoot;
	private EnmitysHealth eh;
	private bool IsWaitPervent;
	void Start () 
	{
		// Depends on child order: 0 pervent, 1 hidden at launch, 2 Right probe, 3 fire point, 4
		// health bar.
		pervent = transform.GetChild(0);
		ani = GetComponent<Animator>();
		rig = GetComponent<Rigidbody2D>();
		Right = transform.GetChild(2);
		fire = transform.GetChild(3).gameObject;
		healthbar = transform.GetChild(4).gameObject;
		Audio = GetComponent<AudioSource>();
		hm = GameObject.Find("Player").GetComponent<HealthManager>();
		eh = GetComponent<EnmitysHealth>();
	}
	bool IsDragon()
	{
		return Physics2D.OverlapCircle(pervent.position,2.2f,mask_ground);
	}
	bool IsEnd()
	{
		return Physics2D.OverlapCircle(Right.position,0.3f,mask_ground);
	}
	void Update () 
	{
		// IsWait is never cleared, so the intro starts only once.
		if(!IsWait && IsDragon())
		{
			IsWait = true;
			StartCoroutine(MovieLaunch());
		}
		if(IsEnd() && !IsWaitShoot)
		{
			IsWaitShoot = true;
			Speed = 0;
			ani.Play("WaitShoot");
			GetComponent<SpriteRenderer>().flipX = true;
			StartCoroutine(WaitShoot());
		}
		// Only while the boss is still walking, since the shooting phase sets Speed to 0; it needs
		// player health of exactly 0. The pervent objects become inactive triggers, and
		// WaitPervent re-enables them 2.5 s later.
		if((hm.currentHealth == 0 && Speed != 0) && !IsWaitPervent)
		{
			IsWaitPervent = true;
			SetPervent(false,true,false);
			StartCoroutine(WaitPervent());
		}

		if(eh.CurrentHealth == 0)
		{
			fire.SetActive(false);
		}
		rig.velocity = new Vector2(Speed,rig.velocity.y);
	}
	IEnumerator WaitPervent()
	{
		yield return new WaitForSeconds(2.5f);
		IsWaitPervent = false;
		SetPervent(true,true);
	}
	IEnumerator WaitShoot()
	{
		yield return new WaitForSeconds(0.5f);
		ani.Play("Shooter");
		fire.SetActive(true);
		healthbar.SetActive(true);
		GetComponent<EnmitysHealth>().enabled = true;
		Camera.main.GetComponent<MainCamera>().LeftCamera = false;
		SetPervent(false,false,true);
		// After these lines RockWalk can move only vertically, with rotation locked.
		Rigidbody2D rockRig = RockWalk.GetComponent<Rigidbody2D>();
		rockRig.constraints = RigidbodyConstraints2D.None;
		rockRig.constraints = RigidbodyConstraints2D.FreezePositionX;
		rockRig.freezeRotation=true;
		this.rig.constraints = RigidbodyConstraints2D.FreezePositionX;
		this.rig.freezeRotation = true;
		// Pinned on x, the boss can still fall, and heavier gravity settles it quickly.
		this.rig.gravityScale = 10;
		yield break;
	}
	public void Shoot()
	{
		GameObject obj = Instantiate(bullet,fire.transform.position,bullet.transform.rotation)as GameObject;
		// The bullet flies at 50 units per second opposite to localScale.x and is mirrored to
		// match.
		obj.GetComponent<Rigidbody2D>().velocity = (new Vector2(50 * -transform.localScale.x,0));
		obj.transform.localScale = new Vector2(-transform.localScale.x,1);
		Audio.clip = shooting;
		if(!Audio.isPlaying)
			Audio.Play();
		// Damage comes from this ray, not the bullet: every Player-tagged collider within 15.5
		// along the firing line takes 10 at once.
		RaycastHit2D[] hits = Physics2D.RaycastAll(fire.transform.position,Vector2.right * -transform.localScale.x,15.5f);
		foreach(RaycastHit2D hit in hits)
		{
			if(hit.collider.tag.Equals("Player"))
			{
                hm.MinusHealth(10,transform.localScale.x,new Vector2(0.2f,0),0);	
			}
		}
	}
	void SetPervent(bool Action,bool IsTrigger,bool Mask = false)
	{
		GameObject[] objs = GameObject.FindGameObjectsWithTag("pervent");
		foreach(GameObject g in objs)
		{
			g.GetComponent<pervent>().IsAction = Action;
			g.GetComponent<BoxCollider2D>().isTrigger = IsTrigger;
			if(Mask)
			{
				// Retagged objects stay Ground afterwards, which WaitPervent does not undo.
				g.layer = LayerMask.NameToLayer("Ground");
				g.tag = "Ground";
			}
		}
	}
	IEnumerator MovieLaunch()
	{
		yield return new WaitForSeconds(1f);
		ani.Play("Walk");
		GetComponent<SpriteRenderer>().flipX = false;
		transform.GetChild(1).gameObject.SetActive(false);
		MainCamera mc = Camera.main.GetComponent<MainCamera>();
		// Example: camera at x 0 with horzExtent 10 and a sprite 4 wide gives DefX 5 and NewX 5 +
		// 10 - 2 = 13.
		float DefX = mc.transform.position.x + (mc.horzExtent / 2) ;
		float NewX = DefX + mc.horzExtent - (GetComponent<SpriteRenderer>().bounds.size.x / 2)  ;
		dragon.Speed = Speed = 10;
		mc.LeftCamera = true;
		while(true)
		{
			// Polls about every 0.01 s until the boss passes NewX.
			yield return new WaitForSeconds(0.01f);
			if(transform.position.x >= NewX)
			{
				Destroy(pervent.gameObject);
				break;
			}
		}
	}
}

/*
 * Runs a projectile whose velocity is set every frame from WalkX and Walky, so gravity has no
 * effect. It flies for Time1, then hovers with y frozen and the idle sprite for Time2. It then
 * dives with NewWalkX, NewWalkY and the down sprite and is removed 0.5 s later. Hitting the player
 * deals damage, plays a sound, enables the animator, stops the projectile and cancels the timed
 * removal.
 */
using UnityEngine;
using System.Collections;

public class piccoloEA4 : MonoBehaviour {
	private Rigidbody2D rig;
	public float WalkX = 10f;
	public float Walky = 10f;
	public float NewWalkX = 20f;
	public float NewWalkY = -20f;
	public Sprite SpriteIdle;
	public Sprite SpriteDown;
	public float Time1 = 0.5f;
	public float Time2 = 0.2f;
	private bool IsWait;
	private GameObject Player;
	public AudioClip AudioExplosion;
	// Use this for initialization
	private Animator ani;
	void Start () {
		rig = GetComponent<Rigidbody2D>();
		ani = GetComponent<Animator>();
		Player =GameObject.Find("Player");
		// Horizontal speeds follow the parent's scale: a parent at -1 turns WalkX 10 into -10.
		float sized = transform.parent.localScale.x;
		WalkX *= sized;
		NewWalkX *= sized;
	}
	void Update()
	{
		// IsWait is never cleared, so the flight sequence runs once.
		if(!IsWait)
		{
			IsWait = true;
			StartCoroutine(waitDown());
		}
		rig.velocity = new Vector2(WalkX,Walky);
	}
	IEnumerator waitDown()
	{
		yield return new WaitForSeconds(Time1);
		GetComponent<SpriteRenderer>().sprite = SpriteIdle;
		WalkX = Walky = 0;
		// With zero velocity and y frozen, the projectile hangs in place.
		rig.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
		yield return new WaitForSeconds(Time2);
		GetComponent<SpriteRenderer>().sprite = SpriteDown;
		rig.constraints = RigidbodyConstraints2D.FreezeRotation;
		Walky = NewWalkY;
		WalkX = NewWalkX;
		StartCoroutine(DestroyThis());
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			if(Player != null)
			{
				Player.GetComponent<HealthManager>().MinusHealth(10,transform.localScale.x,
				                                                 new Vector2(0f,0f),5);
			}
			if(AudioExplosion != null)
			{
				GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(-1,2,AudioExplosion);
			}
			// Leaves removal to other code, such as a direct OnDestroy call.
			IsDetroy = false;
			ani.enabled = true;
			WalkX = Walky = 0;
		}
	}
	private bool IsDetroy = true;
	IEnumerator DestroyThis()
	{
		yield return new WaitForSeconds(0.5f);
		if(IsDetroy)
		{
			OnDestroy();
		}
	}
	public void OnDestroy()
	{
		// The last remaining child removes the parent along with itself; otherwise only this
		// object is destroyed.
		if(transform.parent.childCount == 1)
		{
			Destroy(transform.parent.gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}

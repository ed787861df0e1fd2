/*
 * Runs a bullet that explodes TimeExplsion seconds after Start. It damages the player if they are
 * inside at that moment or enter afterwards. Each hit calls IsDamage on the "mage new" Script
 * child, which sets HandleDamage on every bullet of the current volley. The bullet that hit then
 * clears its own flag, so the rest of that volley skips their damage.
 */
using UnityEngine;

public class MageBullet : MonoBehaviour {
	public float TimeExplsion = 1f;
	private Animator anim;
	private AudioSource Audio;
	public int Damage = 50;
	private GameObject Player;
	private bool IsExplosion;
	private bool IsPlayer;
	public bool HandleDamage;
	private bool IsDead;
	public bool IsAudio;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		Audio = GetComponent<AudioSource>();
		Player = GameObject.Find("Player");
		// Only a bullet with IsAudio keeps its sound; MageNew sets it on the first bullet of each
		// volley.
		if(!IsAudio)
		{
			Audio.Stop();
		}
		Invoke("AutoExplosion",TimeExplsion);
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			if(!IsExplosion)
			{
				// Before the explosion, entering only marks the player as inside; damage waits for
				// AutoExplosion.
				IsPlayer = true;
			}
			else
			{
				OnDamage();
			}
		}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			IsPlayer = false;
		}
	}
	void AutoExplosion()
	{
		if(!IsExplosion)
		{
			IsExplosion = true;
			anim.Play("Explosion");
			if(IsAudio)
			{
				Audio.Stop();
				Audio.clip = GameObject.Find("Sound Effects").GetComponent<SoundEffects>().clips[2];
				Audio.Play();
			}
			if(IsPlayer)
				OnDamage();
		}
	}
	void OnDamage()
	{
		// Example: bullet A hits, IsDamage sets the flag on A, B and C, and A clears its own; B
		// and C then return here.
		if(HandleDamage && !IsDead)
		{
			return;
		}
		if(Player != null)
		{
			Player.GetComponent<HealthManager>().MinusHealth(Damage,transform.localScale.x,
				                                                                     Vector2.zero,5f);
		}
		GameObject g = GameObject.Find("mage new");
		if(g != null)
		{
			g.transform.FindChild("Script").GetComponent<MageNew>().IsDamage();
		}
		HandleDamage = false;
	}
	void OnDestroy()
	{
		IsDead = true;
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<CircleCollider2D>().enabled = false;
	}
	void Update()
	{
		// Keeps the object until its sound finishes.
		if(IsDead && !Audio.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}

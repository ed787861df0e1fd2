/*
 * Tracks an enemy's health and shrinks a UI bar in proportion to it. On the first drop to zero it
 * plays the death animation and an optional death sound, and pays out coins through Information. A
 * hit that is not lethal sets the animator's hit flag and spawns a damage marker, and Endhit
 * clears the flag. DestroyThis asks a CallHole on the same object to spawn a hole before
 * destroying the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnmitysHealth : MonoBehaviour {

	public int TotalHealth;
	public int CurrentHealth;
	public Image bar;
	public bool Trase;
	public bool hit;
	public GameObject minusHealth;
	private Animator ani;
	public GameObject coins;
	public bool Isdead;
	public int MinCoins;
	public int MaxCoins;
	private Information ifm;
	private AudioSource Audio;
	public AudioClip dead;
	public bool UsingAudio;
	private CallHole chl;

	void Start () {
		ani = GetComponent<Animator>();
		ifm = GameObject.Find("Information").GetComponent<Information>();
		chl = GetComponent<CallHole>();
		if(UsingAudio)
		{
			Audio = GetComponent<AudioSource>();
			if(Audio == null)
			{
				Audio = gameObject.AddComponent<AudioSource>();
			}
			Audio.playOnAwake = false;
		}
	}

	/// <summary>
	/// A negative Minus heals, which is how enmity15 uses it. AutoDead true skips the sound and
	/// coins. An mpos of Vector2.zero places the damage marker on the enemy itself.
	/// </summary>
	public void MinusHealth(int Minus, Vector2 mpos, bool AutoDead = false)
	{
		CurrentHealth -= Minus;
		if(CurrentHealth <= 0)
		{
			hit = true;
			if(!Isdead && ani != null)
			{
				ani.Play("Dead");
			}
			// Isdead is tested here before it is set below, so only the first lethal hit plays the
			// sound and pays coins.
			if(AutoDead == false && Isdead == false)
			{
				if(UsingAudio)
				{
					Audio.clip = dead;
					Audio.Play();
				}
				CreateCoins();
			}
			Isdead = true;
			CurrentHealth = 0;
		}
		else
		{
			hit = true;
			ani.SetBool("hit", hit);
			if(mpos == Vector2.zero)
			{
				Instantiate(minusHealth, transform.position, transform.rotation);
			}else {
				Instantiate(minusHealth, mpos, transform.rotation);
			}
		}
		Trase = true;
		UpdataBar();
	}

	private void CreateCoins()
	{
		try
		{
			if(coins != null)
			{
				Instantiate(coins, new Vector2(transform.position.x,transform.position.y + 0.5f), transform.rotation);
			}
			// Integer Random.Range excludes its upper bound, hence the +1: MinCoins 2 and MaxCoins
			// 4 yield 2, 3 or 4.
			ifm.UpdataCoins(Random.Range(MinCoins,MaxCoins + 1));
		}catch{}
	}

	public void Endhit()
	{
		hit = false;
		ani.SetBool("hit", hit);
	}

	public void UpdataBar()
	{
		// For example, 30 of 120 health gives 0.25, so the bar's x scale becomes a quarter and its
		// y scale is kept.
		float percent = (float)CurrentHealth/(float)TotalHealth;
		if(bar != null)
		{
			bar.transform.localScale = new Vector2(percent, bar.transform.localScale.y);
		}
	}

	public void DestroyThis()
	{
		if(chl != null)
		{
			chl.InstanceHole();
		}
		Destroy(gameObject);
	}

	public IEnumerator AutoDestroy(float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}

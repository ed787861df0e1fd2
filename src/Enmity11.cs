/*
 * Runs a mine that arms when the player enters its trigger and plays "Explode". The public
 * Explosion makes the body dynamic and throws it upward at 20. It deals 200 only if the player is
 * still inside, then destroys the mine after 1 s.
 */
using UnityEngine;
using System.Collections;

public class Enmity11 : MonoBehaviour {
	private Animator ani;
	private Rigidbody2D rig;
	private bool IsPlayer;
	private bool IsExplosion;
	private HealthManager hm;
	// Use this for initialization
	void Start () {
		ani = GetComponent<Animator>();
		rig = GetComponent<Rigidbody2D>();
		GameObject p = GameObject.Find("Player");
		hm = p.GetComponent<HealthManager>();
	}
	void OnDisable()
	{
		// Once triggered, a disabled mine is removed instead of waiting for ThisDestroy.
		if(IsExplosion)
			Destroy(gameObject);
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag.Equals("Player"))
		{
			IsPlayer  = IsExplosion = true;
			ani.SetTrigger ("Explode");
		}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag.Equals("Player"))
		{
			IsPlayer = false;
		}
	}
	public void Explosion()
	{
		rig.isKinematic = false;
		rig.velocity = new Vector2(rig.velocity.x,20);
		if(IsPlayer && hm != null)
		{
			hm.MinusHealth(200,transform.localScale.x,new Vector2(0f,0),0);
		}
		StartCoroutine(ThisDestroy());
	}
	IEnumerator ThisDestroy()
	{
		yield return new WaitForSeconds(1f);
		Destroy(gameObject);
	}
}

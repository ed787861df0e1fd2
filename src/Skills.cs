using UnityEngine;
using System.Collections;
using Prime31;

/// <summary>
/// Drives a skill projectile or effect. It removes itself after timeDestroy unless a hit takes over
/// first. It can stretch a linked sprite in proportion to the distance travelled. On hitting a
/// target tag it can play a sound, deal damage once through the player's DamesManager, and then
/// either vanish or freeze and play an Explode animation.
/// </summary>
public class Skills : MonoBehaviour {

	public float timeDestroy;
	public GameObject objScale;
	public GameObject obj_fix;
	public float fix_scale;
	public bool IsDestroy = false;
	public bool IsPlayerTag = true;
	private string Nametag = "Player";
	private bool hasHit = false;
    public bool Handle_Attack;
    private Rigidbody2D rig;
    private Animator ani;
    private string EnemysTag;
    public float timeDestroyButtle = 0.02f;
	private float obj_scalex,posx;
	private DamesManager dm;
	public bool IsDamage;
	public bool IsSound;
	public int Index;
	private bool IsExplosion = false;
	public Vector3 FixExplosion = new Vector3(1,1,1);

	void Start(){
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        GameObject p = GameObject.Find ("Player");
		if (p != null) {
			dm = p.GetComponent<DamesManager> ();
		}

		if (objScale != null) {
			obj_scalex = objScale.transform.localScale.x;
			posx = transform.position.x;
		}
        StartCoroutine (AutoDestroy());
        // Projectiles marked IsPlayerTag hit "Enmitys" and "Enemys" tags. Otherwise EnemysTag
        // stays null and only "Player" matches.
        if (IsPlayerTag)
        {
            Nametag = "Enmitys";
            EnemysTag = "Enemys";
        }
	}
	
	// Update is called once per frame
	void Update () {
		if (objScale != null) {
			float obj_fixx = Mathf.Abs (transform.position.x - posx);
			// The x scale is the starting scale plus the distance travelled times fix_scale.
			// Example: 1 + 2 × 0.5 gives 2.
			objScale.transform.localScale = new Vector2 (Mathf.Abs(obj_scalex + (obj_fixx * fix_scale)),1);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag (Nametag) || other.tag.Equals(EnemysTag)) {
			if (IsSound)
				GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ().PlaySound (2, 2);
			// IsExplosion limits damage to a single hit. Freezing the body stops the projectile
			// where it struck.
			if (IsDamage && !IsExplosion) {
				if (dm != null) {
                    rig.constraints = RigidbodyConstraints2D.FreezeAll;
					dm.HandleDamageIndex (other, Index);
                    IsExplosion = true;
				}
			}
			if (IsDestroy) {
				// Setting hasHit cancels the timed removal in AutoDestroy, leaving the outcome
				// to DelayDestroy. Hits with IsDestroy off leave the timer running.
				hasHit = true;
                StartCoroutine(DelayDestroy(timeDestroyButtle));
			}
		}
	}
    IEnumerator DelayDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        // With Handle_Attack set, the projectile stops, takes the FixExplosion scale unless that
        // is zero, and plays Explode. Nothing here destroys it on that path.
        if (Handle_Attack)
        {
            rig.constraints = RigidbodyConstraints2D.FreezeAll;

            if (FixExplosion != Vector3.zero)
                transform.localScale = FixExplosion;

            rig.velocity = Vector2.zero;
            ani.Play("Explode");
        }
        else
            ObjDestroy();
    }
	
	IEnumerator AutoDestroy(){
		yield return new WaitForSeconds (timeDestroy);
		if (!hasHit)
			ObjDestroy ();
	}

	/// <summary>
	/// When obj_fix is assigned, that object is destroyed instead of this one.
	/// </summary>
	public void ObjDestroy(){
		if (obj_fix == null)
			Destroy (gameObject);
		else	
			Destroy (obj_fix);
	}
}

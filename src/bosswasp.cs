/*
 * Moves a hopping flying enemy by driving its parent's Rigidbody2D, and explodes it on contact
 * with the player. OnWalk loops forever: it records the start height, rises for 0.5s, then falls
 * until it is back at or below that height, snaps to it and starts over. Update turns the enemy at
 * Ground-FX contact and applies the hop speed until the enemy explodes.
 */
using UnityEngine;
using System.Collections;

public class bosswasp : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator anim;
    private HealthManager hm;
    private EnemysHealth eh;
    private BoxCollider2D box;
    private Transform Right;
    public int Damage = 30;
    private GameObject player;
    private int Count;
    private float DefPositionY;
    private Vector2 Speed;
    private bool IsExplosion;
    private bool IsDamage;
    private bool IsPlaySound;
    void Start()
    {
        rig = transform.parent.GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        player = GameObject.Find("Player");
        hm = player.GetComponent<HealthManager>();
        eh = GetComponent<EnemysHealth>();
        box = GetComponent<BoxCollider2D>();
        Right = transform.FindChild("Right");
        StartCoroutine(OnWalk());
    }
    void OnDisable()
    {
        // Resets to the recorded start height so a re-enabled enemy begins its next hop from the
        // baseline.
        transform.position = new Vector2(transform.position.x, DefPositionY);
    }
    void OnEnable()
    {
        // Skipped on the first enable, which runs before Start, so the loop is not started twice.
        if (Count != 0)
        {
            StartCoroutine(OnWalk());
        }
        Count++;
    }
    private bool IsGround()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, LayerMask.GetMask("Ground-FX"));
    }
    private bool IspPlayer()
    {
        return Physics2D.BoxCast(transform.position, box.bounds.size, 0, Vector2.zero, box.bounds.size.x, LayerMask.GetMask("Player"));
    }
    void Update()
    {
        bool isGround = IsGround();
        if (isGround)
        {
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
        }
        // Zero health stops movement but does not play Dead or set IsDead here.
        if (eh.CurrentHealth == 0)
        {
            IsExplosion = true;
        }
        if (IsExplosion)
        {
            rig.velocity = Vector2.zero;
        }
        else
        {
            rig.velocity = new Vector2(Speed.x * transform.localScale.x, Speed.y);
        }
        // IsDamage makes player contact deal Damage once, and Dead and IsDead are set only if the
        // enemy had not already exploded.
        if (IspPlayer() && !IsDamage)
        {
            rig.constraints = RigidbodyConstraints2D.FreezeAll;
            if (!IsExplosion)
            {
                eh.IsDead = true;
                anim.Play("Dead");
            }
            IsDamage = IsExplosion = true;
            if (player != null)
            {
                hm.MinusHealth(Damage, transform.localScale.x, Vector2.zero);
            }
        }
        if (!IsPlaySound && IsExplosion)
        {
            GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(2, 2);
            IsPlaySound = true;
        }
    }
    IEnumerator OnWalk()
    {
        // Random.Range with ints excludes 8, so rd is 6 or 7: with 6 the enemy moves at 6
        // sideways, rises at 3 and then falls at 3.
        float rd = Random.Range(6, 8);
        DefPositionY = transform.position.y;
        Speed = new Vector2(rd, rd / 2);
        yield return new WaitForSeconds(0.5f);
        Speed = new Vector2(rd, -rd / 2);
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (DefPositionY >= transform.position.y)
            {
                break;
            }
        }
        transform.position = new Vector2(transform.position.x, DefPositionY);
        StartCoroutine(OnWalk());
    }
    void OnDestroy()
    {
        // Destroying this child also destroys the parent that carries the body.
        Destroy(transform.parent.gameObject);
    }
}

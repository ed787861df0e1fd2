/*
 * Drives a ground enemy that walks the way it faces and turns when a point ahead touches the
 * Ground-FX layer. It hurts the player once per contact and loops a random pause-then-dash cycle.
 * Start launches the OnFlash loop, and OnEnable relaunches it after later re-enables. OnDisable
 * restores the walking speed, because disabling mid-cycle could leave Speed at 0 or doubled.
 */
using UnityEngine;
using System.Collections;

public class Beetle : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator anim;
    private BoxCollider2D box;
    private HealthManager hm;
    public float Speed = 7f;
    private Coroutine onFlash;
    private Transform Right;
    public Vector2 Time;
    public int Damage = 40;
    private GameObject player;
    private int Count;
    private bool isDamge;
    private float DefSpeed;
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        box = GetComponent<BoxCollider2D>();
        player = GameObject.Find("Player");
        Right = transform.FindChild("Right");
        hm = player.GetComponent<HealthManager>();
        onFlash = StartCoroutine(OnFlash());
    }
    void OnEnable()
    {
        // Count is 0 on the first enable, which runs before Start, so only later enables start the
        // cycle here.
        if (Count != 0)
        {
            onFlash = StartCoroutine(OnFlash());
        }
        Count++;
    }
    void OnDisable()
    {
        // DefSpeed stays 0 until the first cycle reaches its pause, so before then there is no
        // speed to restore.
        if (DefSpeed != 0)
        {
            Speed = DefSpeed;
            if (onFlash != null)
            {
                StopCoroutine(onFlash);
            }
        }
    }
    private bool IsGround()
    {
        return Physics2D.OverlapCircle(Right.position, 0.1f, LayerMask.GetMask("Ground-FX"));
    }
    private bool IsPlayer()
    {
        return Physics2D.BoxCast(transform.position, box.bounds.size, 0, Vector2.zero, box.bounds.size.x, LayerMask.GetMask("Player"));
    }
    void Update()
    {
        bool isGround = IsGround();
        bool isPlayer = IsPlayer();
        if (isGround)
        {
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
        }
        // isDamge latches after a hit and clears only once contact ends, so staying in contact
        // deals Damage once.
        if (isPlayer && !isDamge)
        {
            isDamge = true;
            anim.SetTrigger("Flicker");
            if (player != null)
            {
                hm.MinusHealth(Damage, transform.localScale.x, Vector2.zero);
            }
        }
        else if (!isPlayer)
        {
            isDamge = false;
        }
        // The sign of localScale.x sets the direction: Speed 7 with scale -1 gives a velocity of
        // -7.
        rig.velocity = new Vector2(Speed * transform.localScale.x, rig.velocity.y);
    }
    IEnumerator OnFlash()
    {
        // Waits a random time between Time.x and Time.y, stops for 0.3s, runs at double speed for
        // 1s, then restores the speed and starts the next cycle.
        float delay = Random.Range(this.Time.x, this.Time.y);
        yield return new WaitForSeconds(delay);
        anim.SetBool("Flash", true);
        DefSpeed = Speed;
        Speed = 0;
        yield return new WaitForSeconds(0.3f);
        Speed = DefSpeed * 2;
        yield return new WaitForSeconds(1f);
        Speed = DefSpeed;
        anim.SetBool("Flash", false);
        StartCoroutine(OnFlash());
    }
}

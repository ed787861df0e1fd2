/*
 * Runs a boss that starts a repeating cycle once the player enters its trigger: hop up, hover in
 * its Fly animation, dive at the player, then crash on the ground with an effect, a camera shake
 * and an explosion sound. Attack1 handles the hop, the hover and the aim, then sets IsFly. Update
 * applies Move to the body every frame and turns the dive into a fall when it meets a wall or
 * ceiling. After landing, Update waits for the camera shake to end before it starts Attack1 again.
 * The boss is removed once its transform has no children left.
 */
using UnityEngine;
using System.Collections;

public class DragonBoss : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator anim;
    private Vector2 Move;
    private Vector3 Position;
    private bool IsFly;
    private bool IsShake;
    private MainCamera mc;
    private EnemysHealth eh;
    private GameObject Player;
    private Transform Bottom;
    private Transform Right;
    private Transform Top;
    private Transform hb;
    private BoxCollider2D[] boxs;
    private bool isAttack;
    public AudioClip SoundExplosion;
    public AudioClip SoundDragon;
    private AudioSource Audio;
    private CircleCollider2D circle;
    public GameObject Effect;
    private Transform Doors;
    private bool IsPlayer;
    private bool isDead;
    private bool IsDamge = true;
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        Transform script = transform.FindChild("Script");
        anim = script.GetComponent<Animator>();
        eh = script.GetComponent<EnemysHealth>();
        hb = script.GetChild(0);
        mc = Camera.main.GetComponent<MainCamera>();
        Audio = GetComponent<AudioSource>();
        boxs = GetComponents<BoxCollider2D>();
        circle = GetComponent<CircleCollider2D>();
        Player = GameObject.Find("Player");
        Bottom = script.transform.FindChild("Bottom");
        Right = script.transform.FindChild("Right");
        Top = script.transform.FindChild("Top");
    }
    private bool IsGround()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position, 0.1f, LayerMask.GetMask("Ground"));
    }
    private bool IsRight()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, LayerMask.GetMask("Ground"));
    }
    private bool IsTop()
    {
        return Physics2D.OverlapCircle(Top.transform.position, 0.1f, LayerMask.GetMask("Ground"));
    }
    void Update()
    {
        // Losing all children ends the fight: the body is frozen, the detached doors are
        // destroyed, CallHole spawns its hole and the boss is destroyed.
        if (transform.childCount == 0)
        {
            isDead = true;
            rig.constraints = RigidbodyConstraints2D.FreezeAll;
            if (Doors != null)
            {
                Destroy(Doors.gameObject);
            }
            GetComponent<CallHole>().InstanceHole();
            Destroy(gameObject);
        }
        if (hb != null)
        {
            hb.transform.localScale = transform.localScale;
        }
        // Move is written to the velocity every frame, so gravity and collisions cannot change the
        // course until Move itself changes.
        rig.velocity = Move;
        if (IsFly)
        {
            // Touching a ceiling, or a wall while airborne, turns the dive into a straight fall at
            // 15 and keeps the horizontal speed.
            if (IsTop() || (IsRight() && !IsGround()))
            {
                Move = new Vector2(rig.velocity.x, -15f);
            }
            if (IsGround() && !IsShake)
            {
                Move = Vector2.zero;
                GameObject effect = Instantiate(Effect, transform.position, Effect.transform.rotation) as GameObject;
                effect.transform.SetParent(transform);
                effect.transform.localScale = new Vector3(1f, 1f, 1f);
                mc.ShakeCamera(0.5f, 1);
                isAttack = IsFly = false;
                circle.enabled = IsShake = true;
                Audio.clip = SoundExplosion;
                Audio.loop = false;
                Audio.Play();
            }
        }
        // IsShake stays true from landing until this check passes, and waiting for mc.IsShake to
        // clear means the next attack starts only after the shake ends.
        if (IsShake && !mc.IsShake && !isAttack && !isDead && !eh.IsDead)
        {
            isAttack = true;
            circle.enabled = IsShake = false;
            StartCoroutine(Attack1());
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !IsPlayer)
        {
            StartCoroutine(Attack1());
            GetComponent<BoxCollider2D>().enabled = false;
            Doors = transform.FindChild("Doors");
            Doors.gameObject.SetActive(true);
            // The doors are unparented so they stay where they are while the boss moves; they are
            // destroyed when the boss dies.
            Doors.transform.SetParent(null);
            IsPlayer = true;
            boxs[0].enabled = false;
            boxs[1].enabled = true;
        }
        // IsDamge is cleared when a dive begins and set after the first hit, so each dive hurts
        // the player for 250 at most once.
        if (other.CompareTag("Player") && IsPlayer && !IsDamge)
        {
            if (Player != null)
            {
                Player.GetComponent<HealthManager>().MinusHealth(250, transform.localScale.x, Vector2.zero);
            }
            IsDamge = true;
        }
    }
    IEnumerator Attack1()
    {
        yield return new WaitForSeconds(0.5f);
        Move = new Vector2(rig.velocity.x, 8f);
        yield return new WaitForSeconds(0.5f);
        Move = new Vector2(rig.velocity.x, 0f);
        rig.constraints = RigidbodyConstraints2D.FreezeAll;
        if (!eh.IsDead)
        {
            anim.Play("Fly");
        }
        Audio.clip = SoundDragon;
        Audio.loop = true;
        Audio.Play();
        yield return new WaitForSeconds(1f);
        IsDamge = false;
        rig.constraints = RigidbodyConstraints2D.FreezeRotation;
        if (!eh.IsDead)
        {
            anim.Play("Idle");
        }
        // Faces the player: with the boss at x 10 and the player at x 4 the difference is
        // positive, so X stays -1.
        float X = -1;
        if ((transform.position.x - Player.transform.position.x) < 0)
        {
            X = 1;
        }
        transform.localScale = new Vector2(X, 1);
        // Dives toward the player at speed 20: an offset of (3, 4) normalizes to (0.6, 0.8) and
        // becomes (12, 16).
        Move = Player.transform.position - transform.position;
        Move.Normalize();
        Move = Move * 20f;
        Position = Player.transform.position;
        IsFly = true;
    }
}

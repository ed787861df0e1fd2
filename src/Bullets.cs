/*
 * Enemy projectile that moves or grows, damages the player on contact, and removes itself after a
 * timer. In single mode its Rigidbody2D carries it, and it plays an Explosion animation when it
 * hits. Otherwise it acts as the end piece of a beam: the parent's "Body" child is stretched every
 * frame, and this object follows the body's tip. Damage is applied on the first trigger contact
 * with the Player tag. When frame tracking is on, it is applied again on each new animation frame
 * while the player stays inside. AutoDestroy, scheduled with Invoke in Start, removes either this
 * object or the whole parent beam.
 */
using UnityEngine;

public class Bullets : MonoBehaviour
{
    //Rigidbody2D
    private Rigidbody2D rig;

    //Animation
    private Animator anim;

    //Spriterederer
    private SpriteRenderer sr;
    /// <summary>
    /// End-piece renderer used in beam mode; half its width is taken off when placing this object
    /// at the body's tip.
    /// </summary>
    private SpriteRenderer EndSR;

    //Speed
    public float Speed;

    //Total Sprite
    public float TotalSprite;

    //Damage
    public int Damage;

    /// <summary>
    /// Number of frame changes seen since HandleAttackSprite turned tracking on; compared with
    /// Total to stop tracking.
    /// </summary>
    private int Current;//Current
    private int Total;
    /// <summary>
    /// Last frame number from GetCurrentAnimationSprite, so a tick happens only when the frame
    /// changes.
    /// </summary>
    private int DefSprite;

    //TimeDestroy
    public float TimeDestroy = 1f;

    /// <summary>
    /// true gives a self-moving bullet; false makes this the end piece of a beam whose parent has a
    /// "Body" child.
    /// </summary>
    public bool IsSingle = true;

    private Vector2 DefPosition;

    //IsExplosion
    public bool IsExplosion = true;

    //Player
    bool IsPlayer;
    /// <summary>
    /// IsPlayer stays true after the first hit, while IsDerectionPlayer is cleared on exit, so
    /// frame damage applies only while the player overlaps.
    /// </summary>
    bool IsDerectionPlayer;

    //Sprite Attack
    bool IsHandleSpriteAttack;

    private GameObject player;

    private Transform Body;
    void Start()
    {
        player = GameObject.Find("Player");
        if (IsSingle)
        {
            rig = GetComponent<Rigidbody2D>();
            anim = GetComponent<Animator>();
        }
        else
        {
            // Beam mode needs a parent with a child named "Body"; DefPosition keeps the start so
            // the end piece is placed from it every frame.
            Body = transform.parent.FindChild("Body");
            sr = Body.GetComponent<SpriteRenderer>();
            EndSR = GetComponent<SpriteRenderer>();
            DefPosition = transform.position;
        }

        // The sign of localScale.x sets direction: Speed 10 at scale -1 becomes -10, moving left
        // or shrinking the body.
        Speed = Speed * transform.localScale.x;

        Invoke("AutoDestroy", TimeDestroy);
    }

    void Update()
    {
        if (IsSingle)
        {
            if (!IsPlayer)
            {
                // Horizontal speed is reset every frame while vertical velocity is kept, so
                // gravity still applies.
                rig.velocity = new Vector2(Speed, rig.velocity.y);
            }
            else
            {
                // After hitting the player, a single bullet stays in place while its explosion
                // plays.
                rig.velocity = Vector2.zero;
            }
        }
        else
        {
            Body.localScale = new Vector2(Body.localScale.x + Speed, Body.localScale.y);
            // Tip x = body width minus half the end width, mirrored by the parent's facing; body
            // 4, end 1 and facing -1 put the end at DefPosition.x - 3.5.
            transform.position = new Vector2(DefPosition.x + ((sr.bounds.size.x - EndSR.bounds.size.x/2) * transform.parent.localScale.x), DefPosition.y); 
        }

        if (IsHandleSpriteAttack)
        {
            var CurrentDefSprite = GetCurrentAnimationSprite();
            if (DefSprite !=CurrentDefSprite)
            {
                DefSprite = CurrentDefSprite;

                Current++;

                if (IsDerectionPlayer)
                {
                    HandleDamage();
                }

                if(Current == Total)
                {
                    IsHandleSpriteAttack = false;
                }
            }
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !IsPlayer)
        {
            // Both flags are set together: IsPlayer blocks further trigger hits, and
            // IsDerectionPlayer allows damage on each frame change.
            IsDerectionPlayer = IsPlayer = true;
            HandleDamage();
            
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // The flag is cleared only when the collider leaving is the player; other colliders leave
        // it unchanged.
        IsDerectionPlayer &= !other.CompareTag("Player");
    }

    //Handle Dème
    void HandleDamage()
    {
        // Explosion animation and sound apply only to single bullets that have IsExplosion set.
        if (IsSingle && IsExplosion)
        {
            anim.Play("Explosion");
            GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(2, 2);
        }

        if(player != null)
        {
            HealthManager ps = player.GetComponent<HealthManager>();
            // A player already at zero health takes no further damage.
            if (ps.currentHealth != 0)
            {
                ps.MinusHealth(Damage, transform.localScale.x, Vector2.zero, 5f);
            }
        }
    }

    //Handel Dame Attack Sprite
    void HandleAttackSprite(int totalSprite)
    {
        Total = totalSprite;
        IsHandleSpriteAttack = true;
    }

    void AutoDestroy()
    {
        // A single bullet that has already hit the player is not removed by the timer; beam pieces
        // always are.
        if(!IsPlayer && IsSingle)
        {
            OnDestroy();
        }
        else if(!IsSingle)
        {
            OnDestroy();
        }
    }

    //Destroy
    void OnDestroy()
    {
        if(IsSingle)
            Destroy(gameObject);
        else
        {
            // Beam mode destroys the parent, which takes the Body and this end piece with it.
            Destroy(transform.parent.gameObject);
        }
    }

    public int GetCurrentAnimationSprite()
    {
        AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
        // normalizedTime keeps growing past 1 on looping states, so % 1 keeps only the position
        // within the current loop.
        float normalTime = state.normalizedTime % 1;
        // Returns a frame number from 1 to TotalSprite: a fraction of 0.5 with TotalSprite 6 gives
        // floor(3) + 1 = 4.
        return Mathf.FloorToInt(normalTime * TotalSprite) + 1;
    }
}

/*
 * Enemy attack effect that damages the player using the tables of the WitEnemys in field we, which
 * must be set before Start. In single mode it flies as a projectile. On first contact with the
 * player it deals damage and can play a clip. If Explosion is set, it stops after WaitExplosion
 * and plays its Explosion animation. In beam mode it stretches its "Body" child every frame and
 * keeps the "End" child at the tip. It then raycasts once after 0.1 s to hit the player.
 * DestroyThis removes the effect after TimeDestroy, unless a single projectile has exploded on the
 * player.
 */
using UnityEngine;
using System.Collections;

public class EffectAE : MonoBehaviour
{
    //Attack Enemy
    public WitEnemys we;
    private EnemyDames ed;

    //Single
    public bool Single = false;
    public bool Explosion = true;

    //Rigidbody2D
    private Rigidbody2D rig;

    //Animator
    private Animator ani;

    //Fix Localscale
    public Vector3 FixlocalScale = Vector3.zero;

    //Speed
    public float Speed = 30f;

    //Time Destroy
    public float TimeDestroy = 0.5f;
    public float WaitExplosion = 0.1f;

    //Adudio Explosion
    public AudioClip AudioExplosion;

    //Bool
    //Player
    private bool IsPlayer;

    //Explosion
    private bool IsExplosion;

    //Stop Audio Enemy
    public bool StopAudioEnemy = false;

    /// <summary>
    /// Attack index taken at Start: -1 selects DameAD, any other value is a 1-based index into
    /// DAMES used by HandleAttack.
    /// </summary>
    private int index;
    void Start()
    {
        index = we.CurrentDefAttack;

        // The sign of localScale.x carries facing into Speed.
        Speed = Speed * transform.localScale.x;

        ed = we.GetComponent<EnemyDames>();

        rig = GetComponent<Rigidbody2D>();

        if (Single)
        {
            ani = GetComponent<Animator>();
            // Set only here; Update handles beam mode only, so the projectile keeps this speed
            // until waitExplosion stops it.
            rig.velocity = new Vector2(Speed, rig.velocity.y);
        }
        else
        {
            body = transform.FindChild("Body");
            end = transform.FindChild("End");

            SpriteBody = body.GetComponent<SpriteRenderer>();
            SpriteEnd = end.GetComponent<SpriteRenderer>();
            Speed = transform.localScale.x * Speed;

            StartCoroutine(waitDAME());
        }


        StartCoroutine(DestroyThis());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player") && Single && !IsExplosion)
        {
            // IsPlayer becomes true only when Explosion is on, which stops DestroyThis from
            // removing the object during its explosion; IsExplosion blocks repeat hits.
            IsPlayer = Explosion;
            IsExplosion = true;

            if (Explosion)
            {
                StartCoroutine(waitExplosion());
            }

            if (AudioExplosion != null)
            {
                // Plays this effect's own clip through the shared "Sound Effects" object.
                GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(-1, 2, AudioExplosion);
            }


            HandleAttack(other);
        }
    }

    Transform body;
    Transform end;

    SpriteRenderer SpriteBody;
    SpriteRenderer SpriteEnd;
    void Update()
    {
        if (!Single)
        {
            body.transform.localScale = new Vector3(body.transform.localScale.x + Speed, 1f, 1f);

            // End x = body x + body width + half the end width, each scaled by facing, minus 0.05;
            // body at 0, width 3, end width 1 and scale 1 give 3.45.
            var x = body.transform.position.x + (SpriteBody.bounds.size.x * transform.localScale.x) + (SpriteEnd.bounds.size.x / 2 * transform.localScale.x) - (0.05f*transform.localScale.x);

            end.transform.position = new Vector2(x, end.transform.position.y);
        }
    }

    IEnumerator waitDAME()
    {
        yield return new WaitForSeconds(0.1f);
        try
        {
            float Distace = 0;
            // Reads the enemy's current attack at this moment rather than the index saved in
            // Start.
            if(we.CurrentDefAttack == -1)
            {
                Distace = we.DistaceAD;
            }
            else
            {
                // Distaces is 1-based by attack, so attack 2 reads Distaces[1].
                Distace = we.Distaces[we.CurrentDefAttack - 1];
            }

            // Ray goes along +x or -x by facing, limited to the Player layer, so only that layer
            // can be hit.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right*transform.localScale.x, Distace, LayerMask.GetMask("Player"));

            if (hit.collider != null)
            {
                HandleAttack(hit.collider);
            }
        }
        catch
        {
            // Any exception in the lookup or the hit handling destroys the effect.
            OnDestroy();
        }
    }

    //Wait Explosion
    IEnumerator waitExplosion()
    {
        yield return new WaitForSeconds(WaitExplosion);

        rig.velocity = new Vector2(0f, rig.velocity.y);

        if (FixlocalScale != Vector3.zero)
        {
            transform.localScale = FixlocalScale;
        }

        ani.Play("Explosion");
    }

    //Handle Attack
    public void HandleAttack(Collider2D player)
    {
        HealthManager he = player.GetComponent<HealthManager>();
        int damage = 0;

        if(index == -1)
        {
            // Damage is negated here and again in the call below, so MinusHealth gets the table
            // value: DAMES[0] = 20 gives -20, then 20 is passed. DameAD is truncated to int.
            damage = -(int)we.DameAD;
        }
        else
        {
            damage = -we.DAMES[index - 1];
        }

        he.MinusHealth(-damage, transform.localScale.x, new Vector2(0f, 0f));
        if (StopAudioEnemy)
        {
            we.GetComponent<AudioSource>().Stop();
        }
        // Hit effect from the enemy's EnemyDames prefab is created at the player's position,
        // mirrored to this effect's facing.
        GameObject EffectHandle = Instantiate(ed.EffectDame, player.transform.position, ed.EffectDame.transform.rotation);
        EffectHandle.transform.localScale = transform.localScale;
    }

    public void OnDestroy()
    {
        Destroy(gameObject);
    }

    IEnumerator DestroyThis()
    {
        yield return new WaitForSeconds(TimeDestroy);
        if (!IsPlayer)
        {
            OnDestroy();
        }
    }
}

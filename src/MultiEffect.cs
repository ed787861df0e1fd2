/*
 * Parent picks one of two roles. The parent prefab holds settings and removes itself after
 * TimeDestroyParent. Each child copies Speed and TimeDestroy from it and detaches. It then flies
 * along its facing or toward its "Direction" child. On its first hit on an "Enemys" or "Enmitys"
 * collider, it asks the player's DamesManager for damage with the attack index saved at Start,
 * then freezes and plays Explosion.
 */
using UnityEngine;

public class MultiEffect : MonoBehaviour
{
    //Rigidbody2D
    private Rigidbody2D rig;

    //Animator
    private Animator anim;

    //Player
    private GameObject Player;

    //Truong hop parent prefabs
    public bool Parent;

    //Speed
    public float Speed = 5f;

    //TimeDestroy
    public float TimeDestroy = 2f;

    //TimeDestoyParent
    public float TimeDestroyParent = 1f;

    public bool UsedDirection;

    private int IndexDamage;

    private Vector2 VectorSpeed;

    private bool IsExplosion;
    void Start()
    {
        if (!Parent)
        {
            Player = GameObject.Find("Player");
            // Zero-based attack index taken at Start, so later attack changes do not affect this
            // shot.
            IndexDamage = Player.GetComponent<Controller>().CurrentAttack - 1;

            rig = GetComponent<Rigidbody2D>();
            anim = GetComponent<Animator>();

            // Must run while still a child, before SetParent(null) below; detaching keeps the
            // children alive when the parent is destroyed.
            var parent = transform.parent.GetComponent<MultiEffect>();
            Speed = parent.Speed;
            TimeDestroy = parent.TimeDestroy;

            if (UsedDirection)
            {
                var Direction = transform.FindChild("Direction");
                // Direction from this object to its "Direction" child, normalized so speed does
                // not depend on the child's distance.
                VectorSpeed = Direction.position - transform.position;
                VectorSpeed.Normalize();
            }

            transform.SetParent(null);
            Invoke("AutoDestroy", TimeDestroy);
        }
        else
        {
            Invoke("AutoDestroy", TimeDestroyParent);
        }
    }

    void Update()
    {
        if (!IsExplosion && !Parent)
        {
            if (!UsedDirection)
            {
                // Horizontal mode keeps vertical velocity; direction mode overwrites both axes.
                rig.velocity = new Vector2(Speed * transform.localScale.x, rig.velocity.y);
            }
            else
            {
                rig.velocity = VectorSpeed * Speed;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Enemys")  || other.CompareTag("Enmitys")){
            if (!IsExplosion)
            {
                if (Player != null)
                {
                    var dames = Player.GetComponent<DamesManager>();
                    dames.HandleDamageIndex(other, IndexDamage);
                }

                // Set before freezing so later triggers cannot deal damage again, and so
                // AutoDestroy leaves exploding objects alone.
                IsExplosion = true;
                rig.constraints = RigidbodyConstraints2D.FreezeAll;
                anim.Play("Explosion");
            }
        }
    }

    void AutoDestroy()
    {
        // Only objects that have not exploded are removed by the timer.
        if (!IsExplosion)
        {
            OnDestroy();
        }
    }

    void OnDestroy()
    {
        Destroy(gameObject);
    }
}

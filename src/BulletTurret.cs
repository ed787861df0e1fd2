/*
 * Flies a projectile in a straight line set by its position relative to checkfire. On its first
 * frame after touching the player it damages the player, freezes its body and enables its
 * animator. It removes itself after time seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class BulletTurret : MonoBehaviour
{
    Rigidbody2D rgb;
    Animator anim;
    public GameObject checkfire;
    public float Speed = 10;
    public int Damage = 10;
    public float time;
    Vector2 Direction;
    bool IsExplosion;

    // Use this for initialization
    void Start ()
    {
        rgb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        // OnDestroy here only destroys the object, so time is the bullet's lifetime in seconds.
        Invoke("OnDestroy",time);

        if (checkfire == null)
        {
            OnDestroy();
        }
        else
        {
            // gunturret sets checkfire before this runs and gives a negative Speed of -40, so the
            // velocity points from the bullet toward checkfire.
            Direction = transform.position - checkfire.transform.position;
            Direction.Normalize();
        }
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            IsExplosion = true;

            if (anim != null)
            {
                anim.enabled = true;
            }

            other.GetComponent<HealthManager>().MinusHealth(Damage, transform.localScale.x, new Vector2(0, 0), 0);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (!IsExplosion)
        {
            // Velocity is set again every frame, so gravity or collisions can't bend the path
            // until an explosion freezes the body.
            rgb.velocity = Direction * Speed;
        }
        else
        {
            rgb.constraints = RigidbodyConstraints2D.FreezeAll;
        }
	}

    void OnDestroy()
    {
        Destroy(this.gameObject);
    }
}

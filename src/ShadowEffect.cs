/*
 * Slides a projectile sideways at Speed while keeping its vertical velocity. On its first player
 * contact it plays a sound, starts its animator, stops sideways motion and damages the player. If
 * nothing has been hit within TimeDestroy seconds, it removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class ShadowEffect : MonoBehaviour
{
    GameObject Player;
    Animator anim;
    Rigidbody2D rig;
    public float Speed = 20;
    bool IsExplosion;
    public float TimeDestroy = 1;
    public int Damage = 50;
    // Use this for initialization
    void Start () {
        Player = GameObject.Find("Player");
        anim = GetComponent<Animator>();
        rig = GetComponent<Rigidbody2D>();
        Invoke("OnClose", TimeDestroy);
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && Player != null && !IsExplosion)
        {
            GameObject.Find("Sound Effects").GetComponent<SoundEffects>().PlaySound(2, 2);
            // IsExplosion blocks a second hit. It also stops OnClose from destroying the object,
            // so after a hit the timer no longer removes it.
            IsExplosion = anim.enabled = true;
            Player.GetComponent<HealthManager>().MinusHealth(Damage, transform.localScale.x, new Vector2(0, 0));
        }
    }
    // Update is called once per frame
    void Update () {
        if (!IsExplosion)
        {
            rig.velocity = new Vector2(Speed,rig.velocity.y);
        }   
        else
        {
            rig.velocity = new Vector2(0, rig.velocity.y);
        }
	}

    void OnClose()
    {
        if (!IsExplosion)
        {
            OnDestroy();
        }
    }

    void OnDestroy()
    {
        Destroy(this.gameObject);
    }
}

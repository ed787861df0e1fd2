/*
 * Drives an enemy that stands still until a player-layer collider comes within Distance of the
 * turn point. It then moves along its facing at DefaultSpeed and starts a five-second removal
 * through EnmitysHealth. Touching a Player-tagged collider makes it explode: the timer is
 * cancelled, it stops, takes 1 health itself, hurts the player and plays the Explosion clip.
 * BirdDead launches it upward with a two-second removal; the dead and explode flags let only the
 * first of these endings run.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
public class Enmity2 : MonoBehaviour
{
    public float DefaultSpeed=-10.0f;
    public Transform turn;
    public LayerMask mask_player;
    public float Distance=2.5f;

    private Animator ani;
    private Rigidbody2D rig;

    private bool stop;
    private bool dead;
    private bool explode;
    /// <summary>
    /// Zero until detection, so Update holds the enemy still; afterwards it is DefaultSpeed times
    /// scale.x, e.g. -10 with scale.x 1 gives an x velocity of -10.
    /// </summary>
    private float Speed;

    private Coroutine autodead;

    private EnmitysHealth eh;

    private AudioSource Audio;
    public AudioClip Explosion;

    // Start is called before the first frame update
    void Start()
    {
        rig=GetComponent<Rigidbody2D>();   
        ani=GetComponent<Animator>(); 
        eh=GetComponent<EnmitysHealth>(); 
        Audio = GameObject.Find("Sound Effects").GetComponents<AudioSource>()[1];
    }

    // Update is called once per frame
    void Update()
    {
        
        bool checkPlayer=Physics2D.OverlapCircle(turn.transform.position,Distance,mask_player);
        if(checkPlayer && !stop)
        {
            stop=true;
            Speed=DefaultSpeed;
            autodead =StartCoroutine(eh.AutoDestroy(5.0f));
        }
        if(!dead){
        rig.velocity= new Vector2(Speed*transform.localScale.x,rig.velocity.y);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
        if(other.tag.Equals("Player") && !dead && !explode)
        {
            if(autodead!=null){
            StopCoroutine(autodead);
            }
            explode=true;
            Speed=0;
            eh.Isdead=true;
            eh.MinusHealth(1,Vector2.zero);
            ani.Play("Explode");
            other.GetComponent<HealthManager>().MinusHealth(30,2,new Vector2(0,0),5f);
            Audio.clip = Explosion;
            Audio.Play();
        }
    }
    public void BirdDead(){
        if(!dead && !explode){
        dead=true;
        rig.velocity=new Vector2(0,15);
        // Releasing all constraints lets the body fall freely, and rotation is then frozen again
        // so it does not spin.
        rig.constraints=RigidbodyConstraints2D.None;
        rig.freezeRotation=true;
        if(autodead!=null){
            StopCoroutine(autodead);
         }
        StartCoroutine(eh.AutoDestroy(2.0f));
        }
    }

    
}

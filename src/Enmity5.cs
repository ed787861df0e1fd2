/*
 * Runs a bomb that, on its first contact with a Player-tagged collider, deals 50 damage, plays
 * Boom Explode and plays the Explosion clip through the third AudioSource on Sound Effects; Minus
 * limits it to one explosion. When AutoDead is set before Start runs, as Enmity6 does right after
 * spawning, an unexploded bomb is destroyed after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity5 : MonoBehaviour
{
    Animator ani;
    HealthManager hm;

    bool Minus=false;
    Transform player;
    public bool AutoDead;

    private AudioSource Audio;
    public AudioClip Explosion; 

    // Start is called before the first frame update
    void Start()
    {
        ani=GetComponent<Animator>();
        GameObject p=GameObject.Find("Player");
        Audio=GameObject.Find("Sound Effects").GetComponents<AudioSource>()[2];
        if(p!=null){
        player=p.transform;
        hm=p.GetComponent<HealthManager>();
        }
        if(AutoDead){
            StartCoroutine(AutoDestroy());
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag.Equals("Player") && !Minus){
            hm.MinusHealth(50,-player.localScale.x,new Vector2(0.2f*player.localScale.x,-0.5f),0);
            ani.Play("Boom Explode");
            Minus=true;
            Audio.clip = Explosion;
            Audio.Play();
        }
    }
    IEnumerator AutoDestroy(){
        yield return new WaitForSeconds(5.0f);
        if(!Minus){
        DestroyThis();
        }
    }
    public void DestroyThis(){
        Destroy(gameObject);
    }
}

/*
 * Controls a shooting enemy that patrols at a random speed from 5 to 7, turning at patrol markers
 * after a 0.7 s pause and reversing at end markers. A player within 3 units of Right starts a
 * chase. During the chase it faces the player, and it stops and sets the Attack flag when the
 * player is alive, in range and more than 0.3 units away horizontally. Otherwise it walks on.
 * Shooter spawns a bullet and separately applies a raycast hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity7 : MonoBehaviour
{
    private Rigidbody2D rig;

    public float Speed=5.0f;
    public float DefSpeed=5f;

    private Animator ani;

    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_endpos;

    private Transform Player;
    private bool delayDirection;
    private bool chase;
    private bool delayPos;

    public GameObject bullet;

    private AudioSource Audio; 
    public AudioClip shooting;

    private HealthManager hm;

    // Start is called before the first frame update
    void Start()
    {
        rig=GetComponent<Rigidbody2D>();
        ani=GetComponent<Animator>();
        Player=GameObject.Find("Player").transform;
        Audio=GetComponent<AudioSource>();
        hm=Player.gameObject.GetComponent<HealthManager>();
        DefSpeed=Speed=Random.Range(5f,7f);
    }
    bool isPos(){
        return Physics2D.OverlapCircle(Bottom.position,0.1f,mask_pos);
    }
    bool isEndPos(){
        return Physics2D.OverlapCircle(Bottom.position,0.1f,mask_endpos);
    }
    bool IsPlayer(){
       return Physics2D.OverlapCircle(Right.position,3f,mask_player);
    }
  
    // Update is called once per frame
    void Update()
    {
        bool checkEndPos=isEndPos();
        bool checkPlayer=IsPlayer();
        if(hm.currentHealth<=0)
        {
            checkPlayer=false;
        }
        // Uses the fresh range check rather than checkPlayer, so a dead player can still start the
        // chase; delayPos blocks both branches until DelayDirection(false) clears it.
        if(IsPlayer() && !checkEndPos && !delayPos){
            chase=true;
        }
        else if(checkEndPos && !delayPos){
            chase=false;
            delayPos=true;
            transform.localScale=new Vector2(transform.localScale.x*-1,1);
            // Reversing Speed keeps movement matched to the flipped scale until chase or
            // DelayDirection sets it again.
            Speed=Speed*-1;
        }
        if(checkPlayer){
            Speed=0;
           
        }
        if(isPos() && !delayDirection && !chase){
            // With no end turn pending, it stops and lets DelayDirection(true) flip it after 0.7
            // s; right after an end turn, DelayDirection(false) only clears the flags.
            if(!delayPos){StartCoroutine(DelayDirection(true));delayDirection=true;
            Speed=0;
        }
            else{
                StartCoroutine(DelayDirection(false));
            }
        }
        else if(chase){
            if(Player!=null){
            float posChase=Player.position.x-transform.position.x;
            // Example: a player 2 units left gives posChase -2 and faces left; a gap under 0.3
            // leaves the facing unchanged.
            if(posChase<0 && Mathf.Abs(posChase)>0.3f){
            transform.localScale=new Vector2(-1,1);
            }
            else if(Mathf.Abs(posChase)>0.3f){
                transform.localScale=new Vector2(1,1);
            }
            if(!checkPlayer || Mathf.Abs(posChase)<0.3f){
                Speed=DefSpeed*transform.localScale.x;
                ani.SetBool("Attack",false);
            }
            else{
                Speed=0;
                ani.SetBool("Attack",true);
            }
            
            }
        }
        rig.velocity=new Vector2(Speed,rig.velocity.y);
        ani.SetFloat("Speed", Mathf.Abs(Speed));
    }
    
    public void Shooter(){
        GameObject s=Instantiate(bullet,Right.transform.position,transform.rotation);
        Rigidbody2D sig=s.GetComponent<Rigidbody2D>();
        sig.velocity=new Vector2(50f*transform.localScale.x,0);
        s.transform.localScale=transform.localScale;
        Audio.clip = shooting;
        if(!Audio.isPlaying){Audio.Play();}
        // The damage here comes from this ray, reaching 5 units from Right along the facing.
        RaycastHit2D[] Checks=Physics2D.RaycastAll(Right.transform.position,Vector2.right*transform.localScale.x, 5f);
        for(int i=0;i<Checks.Length;i++){
        if(Checks[i].collider.tag.Equals("Player")){
            hm.MinusHealth(5,transform.localScale.x,new Vector2(0.2f,0),0);
            }
        }
    }
     IEnumerator DelayDirection(bool check){
        yield return new WaitForSeconds(.7f);
        if(check){
        if(!chase){
        transform.localScale=new Vector2(transform.localScale.x*-1,1);
        Speed=DefSpeed*transform.localScale.x;
        }
        delayDirection=false;}
        else{
            delayDirection=delayPos=false;
           
        }
     }
}

/*
 * Controls a melee enemy bound to the ground platform: it chases while the player's x lies inside
 * that platform's collider span, and otherwise patrols, turning at markers. While it is chasing
 * without touching the player, userAttack3 runs a timed cycle: 1.5 s of chasing, a 1 s freeze in
 * attack state 1, then a 0.6 s dash at speed 25 if a hit landed during the freeze. Touching the
 * player cancels that cycle and uses attack 2 instead. DefSpeed is the working chase speed and
 * RDSpeed the random baseline it returns to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity4 : MonoBehaviour
{
    private Rigidbody2D rig;
    
   
    public float Speed=7.0f;
    public float DefSpeed=7.0f;
    public float RDSpeed=7.0f;
    public float MinSpeed=5.0f;
    public float MaxSpeed=7.0f;

    public bool useSpeed=true;
    private Animator ani;

    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_endpos;
    public GameObject Effect_1;

    private HealthManager hm;
    public Transform ground;
    public Transform player;
    private Controller ctl;
    private EnmitysHealth eh;

    private bool DelayDirection;
    private bool checkTurn;
    private bool chase;
    private bool checkAttack3;

    private Coroutine crt;

    public bool jobAttack3;
    
    private AudioSource Audio;
    public AudioClip[] Punchs;

    // Start is called before the first frame update
    void Start()
    {
        rig=GetComponent<Rigidbody2D>();
        ani=GetComponent<Animator>();
        GameObject p=GameObject.Find("Player");
        player=p.transform;
        hm=p.GetComponent<HealthManager>();
        ctl=p.GetComponent<Controller>();
        eh=GetComponent<EnmitysHealth>();
        Audio=GetComponent<AudioSource>();
        rdSpeed();
        
    }
    void rdSpeed(){
        // Picks one speed in [MinSpeed, MaxSpeed], kept in RDSpeed as the baseline and copied to
        // DefSpeed, which the dash later overrides.
        DefSpeed=RDSpeed=Random.Range(MinSpeed,MaxSpeed);
    }
    bool IsPos(){
        return Physics2D.OverlapCircle(Bottom.position,0.1f,mask_pos);
    }
    bool IsPlayer(){
       return Physics2D.OverlapCircle(Right.position,0.1f,mask_player);
    }
    bool IsEnd(){
        return Physics2D.OverlapCircle(Bottom.position,0.1f,mask_endpos);
    }
    // Update is called once per frame
    void Update()
    {
        chase=CalculaterPos();
        bool checkPlayer=IsPlayer();
        // Reaching an end marker while chasing aborts any attack cycle and restores speed; chase
        // is forced false for the rest of this frame.
        if(IsEnd()&&chase){
            DefSpeed=RDSpeed;
            jobAttack3=false;
            ani.SetInteger("Attacks",0);
            chase=false;
            if(crt!=null){
            StopCoroutine(crt);
            useSpeed=true;checkAttack3=false;
            }
        }
        if(chase){
            float posEnemy=transform.position.x;
            float posPlayer=player.transform.position.x;
            float Dis=posEnemy-posPlayer;
            // Facing and movement follow the player only while the player's Controller reports
            // IsJumpWalk; otherwise the enemy stands still.
            if(Dis<0 && Mathf.Abs(posEnemy-posPlayer)>0.1f && ctl.IsJumpWalk){
                transform.localScale=new Vector2(1,1);
            }
            else if(Mathf.Abs(posEnemy-posPlayer)>0.1f && ctl.IsJumpWalk){
                transform.localScale=new Vector2(-1,1);
            }
            if(ctl.IsJumpWalk){
            Speed=DefSpeed*transform.localScale.x;
            }
            else{
                Speed=0;
            }
        }
        else{
            jobAttack3=false;
        }
        if(IsPos() && !chase){
            // The first frame on a marker flips the enemy and moves it the other way. If the
            // marker is still underneath on a later frame, it halts in attack state 1 until
            // turnDirection clears DelayDirection 1.5 s later.
            if(!DelayDirection){
                DelayDirection=checkTurn=true;transform.localScale=new Vector2(transform.localScale.x*-1,1);Speed=DefSpeed*transform.localScale.x;}
            else if(checkTurn){StartCoroutine(turnDirection());checkTurn=false;Speed=0f;ani.SetInteger("Attacks",1);}
            
        }
        if(hm.currentHealth<=0){checkPlayer=false;}
        // A touching player, with no freeze or dash running, cancels the pending cycle and
        // triggers attack 2 unless EnmitysHealth reports a hit.
        if(checkPlayer && useSpeed && !jobAttack3){
            if(crt!=null){
            StopCoroutine(crt);
            }
            checkAttack3=false;
            Speed=0;
            if(!eh.hit){ani.SetInteger("Attacks",2);}
        }
        else if(chase && useSpeed && !jobAttack3){
            // checkAttack3 blocks a second start during the cycle's first 1.5 s wait; crt is the
            // handle the other branches stop.
            if(!checkAttack3){
                crt= StartCoroutine(userAttack3());
            }
            ani.SetInteger("Attacks",0);
        }
        if(!useSpeed){
            Speed=0;
        }
        rig.velocity= new Vector2(Speed,rig.velocity.y);
        if(!jobAttack3){
        ani.SetFloat("Speed",Mathf.Abs(Speed));
        }
    }
    IEnumerator userAttack3(){
        checkAttack3=true;
        yield return new WaitForSeconds(1.5f);
        checkAttack3=false;
        useSpeed=false;
        ani.SetInteger("Attacks",1);
        yield return new WaitForSeconds(1.0f);
        useSpeed=true;
        // hitPlayer sets jobAttack3 when a hit lands while useSpeed is false, i.e. during the
        // freeze; only then, and only if still chasing, the dash runs at DefSpeed 25 for 0.6 s.
        if(jobAttack3 && chase){
        ani.SetInteger("Attacks",3);
        DefSpeed=25;
        yield return new WaitForSeconds(.6f);
        DefSpeed=RDSpeed; jobAttack3=false;

        }
        else{
            DefSpeed=RDSpeed; jobAttack3=false;
            ani.SetInteger("Attacks",0);
            Speed=RDSpeed*transform.localScale.x;
        }
        
        
    }
    public void HandleAttack3(){
        if(IsPlayer()){
            Audio.clip = Punchs[Random.Range(0, Punchs.Length)];
            if(!Audio.isPlaying){Audio.Play();}
            
            DefSpeed=RDSpeed;
            jobAttack3=false;
            ani.SetInteger("Attacks",0);
            hm.MinusHealth(40,transform.localScale.x,new Vector2(0,0),15);
        }
    }
    public void HandleAttack1(){
        float direction=transform.localScale.x;
        // Spawns the effect 0.8 units ahead of Right and 0.23 above, multiplies its scale by the
        // facing sign, and sends its third child forward at 50.
        GameObject effect= Instantiate(Effect_1,new Vector2(Right.position.x+0.8f*direction,Right.position.y+0.23f),Right.rotation);
        effect.transform.localScale=effect.transform.localScale*direction;
        GameObject shot=effect.transform.GetChild(2).gameObject;
        shot.GetComponent<Rigidbody2D>().velocity= new Vector2(direction*50f,0);
        hitPlayer(17f,30,new Vector2(0,0.1f));
       
    }
    public void HandleAttack2(){
        Audio.clip = Punchs[Random.Range(0, Punchs.Length)];
        Audio.Play();
        hitPlayer(1.5f,5,new Vector2(0,0.1f));
    }
    void hitPlayer(float Distance,int MinusHP,Vector2 fix){
        // Casts from the body centre along the facing for Distance units; each Player-tagged
        // collider hit deals MinusHP.
        RaycastHit2D[] Checks=Physics2D.RaycastAll(transform.position,Vector2.right*transform.localScale.x, Distance);
        for(int i=0;i<Checks.Length;i++){
        if(Checks[i].collider.tag.Equals("Player")){
            hm.MinusHealth(MinusHP,transform.localScale.x,fix,5f);
            if(!useSpeed){
                jobAttack3=true;
            }
            }
        }
    }
    bool CalculaterPos(){
        if(player!=null){
            // The span starts at ground.position.x and runs for the collider's local size.x, e.g.
            // x 4 with size 10 covers [4, 14).
            float size=ground.GetComponent<BoxCollider2D>().size.x;
            float startX=ground.position.x;
            float posPlayerX=player.position.x;
            if(startX<=posPlayerX && posPlayerX<startX+size){
                return true;
            }
           
        }
        return false;
    }
    IEnumerator turnDirection(){
        yield return new WaitForSeconds(1.5f); 
        ani.SetInteger("Attacks",0);
        DelayDirection=false;
    }
}

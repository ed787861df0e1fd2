/*
 * Runs a hopping enemy: whenever it is grounded with no hop pending, Update starts Walk. Walk
 * waits 0.7 s, turns at a patrol marker unless chasing, then launches a hop of 6 along the facing
 * and 6 upward. Update starts chasing when the body is vertically still and the player is within 3
 * units of Right, and keeps it facing the player while chasing. The Attack animator flag follows
 * whether the player is within 1 unit and alive. frogDead runs the death once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity3 : MonoBehaviour
{
    private Rigidbody2D rig;
    public int dame=10;

    public Transform Right;
    public Transform Bottom;
    public LayerMask mask_ground;
    public LayerMask mask_pos;
    public LayerMask mask_player;
    public LayerMask mask_dead;
    public LayerMask mask_endpos;
  
    private bool IsWalk;
    private bool Chase;
    private bool CallDead;
   
    private Animator ani;
    private Transform Player;
    private HealthManager hm;
    private EnmitysHealth eh;

    private AudioSource Audio; 
    public AudioClip Attack;

    // Start is called before the first frame update
    void Start()
    {
        rig=GetComponent<Rigidbody2D>();
        ani=GetComponent<Animator>();
        eh=GetComponent<EnmitysHealth>();
        GameObject p=GameObject.Find("Player");
        Player=p.transform;
        hm=p.GetComponent<HealthManager>();
        Audio=GetComponent<AudioSource>();
    }
    bool IsGround(){
        return Physics2D.OverlapCircle(Bottom.transform.position,0.1f,mask_ground);
    }
    bool IsPOS(){
       return Physics2D.OverlapCircle(Bottom.transform.position,0.1f,mask_pos);
    }
    bool IsPlayer1(){
        return Physics2D.OverlapCircle(Right.transform.position,3f,mask_player);
    }
    bool IsPlayer2(){
        return Physics2D.OverlapCircle(Right.transform.position,1f,mask_player);
    }
    bool IsEndPos(){
        return Physics2D.OverlapCircle(Right.transform.position,1f,mask_endpos);
    }
    bool IsDead(){
        return Physics2D.OverlapCircle(Bottom.transform.position,0.1f,mask_dead);
    }
    /// <summary>
    /// Clears the pending-hop flag so Update can start a new Walk once the object is enabled again.
    /// </summary>
    void OnDisable(){
        IsWalk=false;
    }
    // Update is called once per frame
    void Update()
    {
        bool checkIsGround = IsGround();
        bool checkPlayer2=IsPlayer2();
        bool checkEndPos=IsEndPos();

        if(checkIsGround && !IsWalk){
            IsWalk=true;StartCoroutine(Walk());
        }
       
        // Only vertical speed feeds the animator and the chase trigger, so chasing can begin only
        // when vertical velocity is exactly zero, as when resting on ground.
        float speed=Mathf.Abs(rig.velocity.y);
        ani.SetFloat("Speed",speed);
        if(speed==0){
            if(IsPlayer1()){
                Chase=true;
            }
        }
        // At an end marker with the player out of range, chasing stops and the body is pushed 0.3
        // units back against its facing, e.g. x 10 with scale.x 1 becomes 9.7.
        if(checkEndPos && !IsPlayer1()){
            Chase=false;
            transform.position=new Vector2(transform.position.x +-0.3f*transform.localScale.x,transform.position.y);
        }
        if(Chase){
            if(Player!=null){
                float posEnemy=transform.position.x;
                float posPlayer=Player.transform.position.x;
                float distanceX=posEnemy-posPlayer;
                // Faces right only when the player is more than 0.1 units to the right; every
                // other case, including a near-equal x, faces left.
                if(distanceX<0 && Mathf.Abs(posEnemy-posPlayer)>0.1f){
                    transform.localScale=new Vector2(1,1);
                }
                else{
                    transform.localScale=new Vector2(-1,1);
                }
            }
            else{
                Chase=false;
            }

        }
        if(hm.currentHealth<=0){
            checkPlayer2=false;
        }
        // Touching the dead layer removes all remaining health at once.
        if(IsDead()){
        eh.MinusHealth(eh.CurrentHealth,Vector2.zero,true);
        }
        ani.SetBool("Attack",checkPlayer2);
    }
    IEnumerator Walk(){
        yield return new WaitForSeconds(0.7f);
        if(IsPOS() && !Chase){

            transform.localScale=new Vector2(transform.localScale.x*-1,transform.localScale.y);
        }
        float Speed=6f; float Jump=6f;
            // No hop is made while the player is within 1 unit, after frogDead, or on the dead
            // layer; the zero velocity also stops sideways motion.
            if(IsPlayer2() || CallDead || IsDead()){
            Jump=Speed=0;
        }
        rig.velocity=new Vector2(Speed*transform.localScale.x,Jump);
        IsWalk=false;
    }
    public void HandleAttack(){
        Audio.clip = Attack;
        Audio.Play();
        hm.MinusHealth(5,-transform.localScale.x,new Vector2(0.1f,-0.35f),0);

    }
    public void frogDead(){
        if(!CallDead){
            CallDead=true;
            rig.velocity=new Vector2(0,10);
            GetComponent<BoxCollider2D>().enabled=false;
            GetComponent<CircleCollider2D>().enabled=false;
            StartCoroutine(eh.AutoDestroy(2.0f));
        }
          
        
    }
}

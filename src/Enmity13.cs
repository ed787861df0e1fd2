/*
 * Runs a ground boss over a platform bounded by Ground's BoxCollider2D. It patrols, pausing 0.7 s
 * to turn at Pos markers, and follows the player along x while the player is over the platform. It
 * triggers "Flash" once when the player stands near platform height. When the player is airborne
 * over the platform it triggers "Attack1", rearmed 0.5 s after HanleAttack1. A player at the Right
 * probe starts melee combos numbered 1 to 3, with EndAttack unlocking the next. Each Update ends
 * by feeding the absolute speed to the animator and setting x velocity.
 */
using UnityEngine;
using System.Collections;
  
public class Enmity13 : MonoBehaviour {
    private Rigidbody2D rig;
    private Animator ani;
    // xac dinhn toc do gio
    public float MinSpeed = 6f;
    public float MaxSpeed = 7f;
    private float Speed;
    private float DefSpeed;
    // tim phia truoc
    public Transform Bottom;
    // xac dinh phia sau
    public Transform Right;
    // xac dinh tam  boss
    public Transform Ground;
	// mask phia truoc
    public LayerMask Pos;
    // mask player
    public LayerMask mask_player;
    // tim vi tri player
    private Transform Player;
    private Controller ctl;
    private HealthManager hm;
    // vu no hat xuat hien
    public GameObject Explosion;
    // xac dinh neu tri dang danh
    private bool IsAttack1;
    // xac dinh danh lan 2 danh lan 3
	private bool OnAttack;
    // em so bua xu dung
    private int UseAttack;
    	// Use this for initialization
	void Start () {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        Player = GameObject.Find("Player").transform;
        ctl = Player.GetComponent<Controller>();
        hm = Player.GetComponent<HealthManager>();   
        // Rolled once, so each instance keeps its own speed between MinSpeed and MaxSpeed.
        Speed = DefSpeed = Random.Range(MinSpeed, MaxSpeed);

	}
    bool IsPos()
    {
        return Physics2D.OverlapCircle(Bottom.transform.position,0.1f,Pos); 
    }
    bool IsPlayer()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, mask_player);
    }
    bool IsPlayerInGround()
    {
        if (Player != null)
        {
            // Probes at the player's x but at Ground's height, so this is false when the player is
            // above that level by more than the circle reaches.
            return Physics2D.OverlapCircle(new Vector2(Player.position.x, Ground.position.y), 0.5f, mask_player);
        }
        return false;
    }
    bool useFlash;
    bool IsTurn;
    bool CalculaterPos()
    {
        if (Player != null)
        {
            // Treats Ground's position as the left edge: Ground at x 10 with a box 8 wide accepts
            // player x from 10 up to but not including 18.
            float sizeX = Ground.GetComponent<BoxCollider2D>().bounds.size.x;
            float startX = Ground.position.x;
            float PlayerX = Player.position.x;
            if (startX <= PlayerX && PlayerX < (startX + sizeX))
            {
                return true;
            }
        } 
        return false;
    }
	// Update is called once per frame
	void Update () {

        bool inpos = CalculaterPos();
        bool ground = IsPlayerInGround();
        // IsTurn blocks restarting the turn coroutine while it is waiting.
        if (IsPos() && !IsTurn)
        {
            StartCoroutine(WaitSpeed());
        }
        // useFlash is never cleared, so Flash fires once per boss.
        if (inpos && !useFlash && ground)
        {
            Speed = 0;
            ani.SetTrigger("Flash");
            useFlash = true;
            Speed = DefSpeed * transform.localScale.x;
           
        }
       if(inpos)
		{
			float passx = (transform.position.x);
			float gotox = (Player.position.x);
			float distanceX = passx-gotox;
			// Example: boss at x 5 and player at 3 give a distance of 2, above 0.5, so the boss
			// faces left with Speed -DefSpeed.
			if(distanceX > 0 && Mathf.Abs(passx - gotox) > 0.5f)
			{
				transform.localScale = new Vector2(-1,1);
                Speed = DefSpeed * -1;
			}
			else
			{
				transform.localScale = new Vector3(1, 1);
                Speed = DefSpeed;
			}
            // While the player is airborne and not directly overhead, the boss holds still instead
            // of walking under them.
            if (!ground && Mathf.Abs(passx - gotox) > 0.5f)
            {
                Speed = 0;
            }
		}
		if(IsPlayer())
		{
				Speed = 0;
			// OnAttack latches until EndAttack; UseAttack goes 1, 2, 3, then wraps to 0 so the
			// next combo starts at 1 again.
			if(!OnAttack)
			{
				OnAttack = true;
				UseAttack ++;
				ani.SetInteger("Attacks",UseAttack);
				if(UseAttack == 3)
				{
					UseAttack = 0;
				}
			}
		}
        // so sanh vj tri player
         if (!ground && inpos  && !IsAttack1)
        {
             IsAttack1 = true;
            ani.SetTrigger("Attack1");
            Speed = 0;
         }
         ani.SetFloat("Speed", Mathf.Abs(Speed));
         rig.velocity = new Vector2(Speed,rig.velocity.y); 
	}
	public void HanleAttack1()
	{
        // trai dat
	    hm.MinusHealth(50, transform.localScale.x, new Vector2(0f, 0), 0,Explosion);
        //  cho cau vu no
	    StartCoroutine(Wait(0.5f));
	}
	public void HanleAttack(int Minus)
	{
        // nhan nhat thuong
	     hm.MinusHealth(Minus, transform.localScale.x, new Vector2(0f, 0), 0);
	} 
	public void EndAttack()
	{
        // ket thuc danh roi
		ani.SetInteger("Attacks",0);
		OnAttack = false; 
	}
	
	IEnumerator Wait(float time)
	{
		yield return new WaitForSeconds(time);
		IsAttack1 = false;
	}
	IEnumerator WaitSpeed()
	{
		IsTurn = true;
		Speed = 0;
		yield return new WaitForSeconds(0.7f);
		// Reverses facing and moves off at full speed in the new direction.
		float PosX = transform.localScale.x * -1;
		transform.localScale = new Vector2(PosX,transform.localScale.y);
		Speed = DefSpeed * PosX;
		IsTurn = false;

	}
    public void UseFlash()
    {
        if (Player != null)
        { 
            // Moves the boss onto the player's position.
            transform.position = Player.transform.position;
        }
    }
}

/*
 * Drives the player character each frame. Update reads keyboard and joystick input through
 * CF2Input, turns it into horizontal speed, flying, single or double jumps and grounded attacks,
 * and writes the result to the Rigidbody2D and the Animator. An attack starts in handleAttack only
 * if PowerManager has enough power. While UseAttack is non-zero, movement and attack input are
 * ignored until EndAttack clears it. Effect spawning, dashes and animation pauses run through
 * public methods and coroutines. Death is latched once in Update, and Dead then Revival either
 * restore health or open the lose menu when hearts run out.
 */
using UnityEngine;
using System.Collections;
using ControlFreak2;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{

    Rigidbody2D rig;
    Animator ani;
    public LayerMask mask_ground,mask_deadGround;
    public Transform Right, Bottom;
    /// <summary>
    /// Offsets for spawned skill effects, indexed by skill number minus one; the x part is mirrored
    /// by the facing sign in localScale.x.
    /// </summary>
    public Vector2[] fixPosEffect;
    /// <summary>
    /// Horizontal speed given to a spawned effect's Rigidbody2D, indexed like fixPosEffect.
    /// </summary>
    public float[] SpeedSkill;
    /// <summary>
    /// PlusDame multiplies damage in DamesManager; Jump is the vertical velocity set by each jump.
    /// </summary>
    public float PlusDame = 1, Jump = 10;
    /// <summary>
    /// Both are reset to zero at the start of every Update; Speed becomes horizontal velocity
    /// unless LockX is set.
    /// </summary>
    public float Speed, fly;

    /// <summary>
    /// DoubleJump is armed by a ground jump and allows one air jump; isdead latches so the death
    /// animation and effect are spawned once per death.
    /// </summary>
    bool DoubleJump, isdead;
    public bool plusPW;

    /// <summary>
    /// Set while the trigger overlaps any collider whose tag contains "Ground"; while true,
    /// horizontal speed is forced to zero.
    /// </summary>
    bool RightGround;

    /// <summary>
    /// AttackJ is the skill fired by J and cycles 1, 2, 3 through PlusSkillJ; AttackK counts K
    /// presses for the combo.
    /// </summary>
    int AttackJ = 1, AttackK;
    /// <summary>
    /// CurrentAttack keeps the last skill started even after EndAttack; UseAttack is the running
    /// skill and is 0 when idle.
    /// </summary>
    public int CurrentAttack, UseAttack;
    public bool FixAttack7, UseShadow, fixDirection;

    PowerManager pm;
    HealthManager hm;
    SoundPlayer sp;

    public GameObject Effect_skill_3, Effect_skill_5, Effect_skill_6, Effect_skill_7, DeadEffect,deadEffect;
    GameObject ctf;
    public GameObject Shadow;
    public ParticleSystem ps;

    public bool IsJumpWalk;
    public bool LockX;

    public Material Mdefault, MFullPower;

    public Text heart;

    ADS admob;

    /// <summary>
    /// Collected once in Start; hidden while a shadow attack is active.
    /// </summary>
    GameObject[] bridges;

    private void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        pm = GetComponent<PowerManager>();
        hm = GetComponent<HealthManager>();
        sp = GetComponent<SoundPlayer>();
        ctf = GameObject.Find("Control Freark");
        ps = GameObject.Find("Life effect").GetComponent<ParticleSystem>();
        ps.GetComponent<Renderer>().sortingOrder = 49;
        GroundFx = transform.FindChild("GroundFX");
        Warning = GameObject.Find("Information").transform.FindChild("Warning").GetComponent<Text>();
        heart = GameObject.Find("THeart").GetComponent<Text>();
        // Two-digit format, so 3 hearts show as "03".
        heart.text = string.Format("{0:00}", Library.heart);
        admob = Camera.main.gameObject.GetComponent<ADS>();

        bridges = GameObject.FindGameObjectsWithTag("Bridge");

        // Only in level13 a fly hint is shown; CloseTextWarning destroys the text object after 3
        // seconds.
        if (SceneManager.GetActiveScene().name.Equals("level13"))
        {
            Warning.text = "you can use the fly, try to key UP.";
            Warning.enabled = true;
            Invoke("CloseTextWarning", 3f);
        }
    }
    //PlayerManager Function
    public bool IsGround()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, mask_ground);
    }
    bool IsGroundFX()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, LayerMask.GetMask("GroundFX"));
    }
    bool ISDead()
    {
        // Much smaller radius than IsGround, so Bottom must be nearly inside deadly ground to
        // count.
        return Physics2D.OverlapCircle(Bottom.position, 0.01f, mask_deadGround);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Contains("Ground"))
        {

            RightGround = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Contains("Ground"))
        {

            RightGround = false;
        }
    }

    bool IsDustJump;
    public GameObject DustJump;
    GameObject dustJump;

    bool IsTextWarning;
    Text Warning;
    /// <summary>
    /// Only one dust object exists at a time, because the previous one is destroyed first. With
    /// IsParent the dust follows the player. Scale is then reset to 1 in local space.
    /// </summary>
    void intDustJump(bool IsParent)
    {
        float derection = transform.localScale.x;

        if (dustJump != null)
        {
            Destroy(dustJump);
        }

        // The x offset is mirrored by facing, e.g. FixDustPosition.x 0.5 while facing left puts
        // the dust 0.5 to the left.
        dustJump = Instantiate(DustJump, new Vector2(transform.position.x + FixDustPosition.x * derection, Bottom.transform.position.y + 0.3f + FixDustPosition.y), DustJump.transform.rotation) as GameObject;
        if (IsParent)
        {
            dustJump.transform.parent = transform;
        }
        dustJump.transform.localScale = new Vector3(1, 1, 1);
    }

    public bool IsFly;
    Transform GroundFx;
    public Vector2 FixDustPosition;
    public float WaitAttack7;
    public float WaitAttack6;
    public float WaitAttack5;
    void Update()
    {
        Speed = fly = 0;
        bool isground = IsGround();
        // IsDustJump stays true while airborne, so the landing dust spawns exactly on the first
        // grounded frame.
        if (IsDustJump && isground)
        {
            intDustJump(true);
            IsDustJump = false;
        }
        else if (!isground)
        {
            IsDustJump = true;
        }


        // Touching real ground while flying hides the GroundFX platform and releases the Y freeze
        // set by hovering.
        if (IsFly && isground)
        {
            GroundFx.gameObject.SetActive(false);
            RightGround = false;
            rig.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
        // The GroundFX layer counts as ground for attacks, jumps and the animator, but not for the
        // landing dust above.
        if (IsFly && IsGroundFX())
        {
            isground = true;
        }
        bool dead = ISDead();
        // All movement and attack input is skipped while an attack runs or the player is dead.
        if (UseAttack == 0 && !hm.dead && !dead)
        {
            // Facing is stored as the sign of localScale.x; effects, dashes and damage casts read
            // it.
            if (CF2Input.GetKey(KeyCode.D) || CF2Input.GetKey(KeyCode.Joystick1Button8))
            {
                Speed = 8;
                transform.localScale = new Vector2(1, 1);
            }
            else if (CF2Input.GetKey(KeyCode.A) || CF2Input.GetKey(KeyCode.Joystick1Button7))
            {
                Speed = -8;

                transform.localScale = new Vector2(-1, 1);
            }

            // Fly up or down sets vertical velocity to ±10 and shows the GroundFX platform under
            // the player.
            if ((CF2Input.GetKey(KeyCode.W) || CF2Input.GetKey(KeyCode.Joystick1Button5)) && IsFly)
            {
                GroundFx.gameObject.SetActive(true);
                rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                fly = 10;
                rig.velocity = new Vector2(rig.velocity.x, fly);
            }
            else if ((CF2Input.GetKey(KeyCode.S) || CF2Input.GetKey(KeyCode.Joystick1Button6)) && IsFly)
            {
                GroundFx.gameObject.SetActive(true);
                rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                fly = -10;
                rig.velocity = new Vector2(rig.velocity.x, fly);
            }
            else if ((CF2Input.GetKey(KeyCode.W) || CF2Input.GetKey(KeyCode.Joystick1Button5)) && !IsFly && !IsTextWarning)
            {
                Warning.enabled = true;
                IsTextWarning = true;
                Invoke("CloseTextWarning", 3f);
            }
            else if (CF2Input.GetKeyUp(KeyCode.W) || CF2Input.GetKeyUp(KeyCode.S) || CF2Input.GetKeyUp(KeyCode.Joystick1Button5) || CF2Input.GetKeyUp(KeyCode.Joystick1Button6))
            {
                if (IsFly && !IsGround())
                {
                    rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                }
            }

            // Attacks start only on ground; the else-if chain allows one attack key per frame.
            if (CF2Input.GetKeyDown(KeyCode.J) || CF2Input.GetKeyDown(KeyCode.Joystick1Button17))
            {
                if (isground)
                {
                    handleAttack(AttackJ);
                }
            }
            else if (CF2Input.GetKey(KeyCode.I) || CF2Input.GetKey(KeyCode.Joystick1Button15) || CF2Input.GetKey(KeyCode.Joystick1Button11))
            {
                if (isground)
                {
                    handleAttack(4);
                }
            }
            else if (CF2Input.GetKeyDown(KeyCode.K) || CF2Input.GetKeyDown(KeyCode.Joystick1Button18))
            {
                if (isground)
                {
                    // Combo counter: presses 1 and 2 fire skill 5, press 3 fires skill 6 and
                    // resets to 0.
                    AttackK++;
                    if (AttackK <= 2)
                    {
                        handleAttack(5);
                    }
                    else
                    {
                        handleAttack(6);
                        AttackK = 0;
                    }
                }
            }
            else if (CF2Input.GetKeyDown(KeyCode.L) || CF2Input.GetKeyDown(KeyCode.Joystick1Button19))
            {
                if (isground)
                {
                    handleAttack(7);
                }
            }
            // While holding a fly key in fly mode, Space is ignored.
            bool jumpOrFLy = (CF2Input.GetKey(KeyCode.W) || CF2Input.GetKey(KeyCode.S) || CF2Input.GetKey(KeyCode.Joystick1Button5) || CF2Input.GetKey(KeyCode.Joystick1Button6)) && IsFly;
            if ((CF2Input.GetKeyDown(KeyCode.Space) || CF2Input.GetKeyDown(KeyCode.Joystick1Button16)) && !jumpOrFLy)
            {
                if (isground || DoubleJump)
                {
                    intDustJump(false);
                }
                if (isground)
                {
                    rig.velocity = new Vector2(rig.velocity.x, Jump);
                    DoubleJump = true;
                    sp.PlaySound(7, false, 1);
                }
                else if (DoubleJump)
                {
                    rig.velocity = new Vector2(rig.velocity.x, Jump);
                    DoubleJump = false;
                    sp.PlaySound(7,false,1);
                }
                // In fly mode an air jump re-arms DoubleJump, so jumps in the air are unlimited.
                if (!isground && IsFly)
                {
                    DoubleJump = true;
                }
                // A jump always releases the hover freeze and hides the platform.
                rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                GroundFx.gameObject.SetActive(false);
            }
        }
        if (CF2Input.GetKeyUp(KeyCode.I) || CF2Input.GetKeyUp(KeyCode.Joystick1Button15) || CF2Input.GetKeyUp(KeyCode.Joystick1Button11))
        {
            EndAttack();
        }
        if (RightGround)
        {
            Speed = 0;
        }
        // Either a deadly ground check or zero health triggers the death; isdead makes it run once
        // until a revival clears it.
        if (dead || hm.dead)
        {
            if (!isdead)
            {
                hm.currentHealth = 0;
                hm.UpdataUI();
                ani.Play("Dead");
                deadEffect =Instantiate(DeadEffect,transform.position,transform.rotation)as 	 GameObject;
				deadEffect.transform.parent = transform;
				deadEffect.transform.localScale = new Vector3(1, 1, 1);
                isdead = true;
            }
        }



        // IsJumpWalk is false only when airborne with no horizontal input.
        if (!isground && Speed == 0)
        {
            IsJumpWalk = false;
        }
        else
        {
            IsJumpWalk = true;
        }
        ani.SetBool("Ground", isground);
        ani.SetFloat("Speed", Mathf.Abs(Speed));
        // With LockX set, handleWA owns horizontal velocity.
        if (!LockX)	
        {
            rig.velocity = new Vector2(Speed, rig.velocity.y);
        }
    }
    void CloseTextWarning()
    {
        Destroy(Warning.gameObject);
    }
    void PlusPower()
    {
        StartCoroutine(UsePlusPower());
    }

    /// <summary>
    /// Loops a sound for the current skill on channel 0 and adds 3 power about every 0.01 seconds
    /// until plusPW is cleared, then stops the sound.
    /// </summary>
    IEnumerator UsePlusPower()
    {
        sp.PlaySound(UseAttack - 1, true, 0);
        while (plusPW)
        {
            yield return new WaitForSeconds(0.01f);
            pm.PlusPower(3);
        }
        sp.CloseSound(0);
    }
    /// <summary>
    /// Freezes the body and animation. If an interstitial ad is loaded it is shown and the next one
    /// requested, and revival then waits 2 seconds instead of 1.
    /// </summary>
    public void Dead()
    {
        ani.speed = 0;
		Destroy(deadEffect);
        hm.dead = true;
        rig.constraints = RigidbodyConstraints2D.FreezeAll;
		
		bool isADs = false;
		
		if(admob.FullScreenAD != null && admob.FullScreenAD.IsLoaded())
		{
			admob.FullScreenAD.Show();
			admob.RequestInterstitial();
			isADs = true;
		}
		
        if (!isADs)
        {
            StartCoroutine(Revival(1f));
        }
        else
        {
            StartCoroutine(Revival(2f));
        }
    }

    /// <summary>
    /// Computes one heart fewer than Library.heart. At 0, controls are hidden, the lose menu shown
    /// and audio muted; otherwise health is refilled and death flags cleared. Example:
    /// Library.heart 3 gives 2, shown as "02".
    /// </summary>
    IEnumerator Revival(float newTime)
    {
        yield return new WaitForSeconds(newTime);
        if (CurrentAttack != 0)
        {
            EndAttack();
        }
        transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        rig.constraints = RigidbodyConstraints2D.None;
        rig.freezeRotation = true;
        ani.speed = 1;
        int nheart = Library.heart-1;
        if (nheart == 0)
        {
            ctf.SetActive(false);
            GameObject.Find("Information").GetComponent<Information>().loseMenu.SetActive(true);
            AudioListener.volume = 0;
        }
        else
        {
            hm.dead = isdead = hm.IsPlayingSound = false;
            hm.PlusHealth(hm.totalHealth);
        }
        heart.text = string.Format("{0:00}", nheart);
        Library.RevivalPlayer(this.gameObject);
        if (plusPW)
        {
            plusPW = false;
        }
        ps.Play();
        ani.Play("Idlea");

    }
    /// <summary>
    /// Continues from the lose menu: clears death flags, re-enables controls, closes the menu and
    /// refills health; HideButton hides its Continue button.
    /// </summary>
    public void PlusRevival(bool HideButton)
    {
        if (CurrentAttack != 0)
        {
            EndAttack();
        }
        hm.dead =isdead= hm.IsPlayingSound = false;
        ctf.SetActive(true);
        GameObject Information = GameObject.Find("Information");
        Information.transform.FindChild("Lose Menu").FindChild("Continue").gameObject.SetActive(!HideButton);
        Information.GetComponent<Information>().loseMenu.SetActive(false);
        hm.PlusHealth(hm.totalHealth);
        if (plusPW)
        {
            plusPW = false;
        }
        ps.Play();
        ani.Play("Idlea");
    }

    /// <summary>
    /// 1 starts charging only if not already charging, so no second coroutine runs; 0 stops it;
    /// other values are ignored.
    /// </summary>
    public void StatePlusPW(int check)
    {
        if (check == 1 && !plusPW)
        {
            plusPW = true;
            PlusPower();
        }
        else if (check == 0)
        {
            plusPW = false;
        }
    }
    /// <summary>
    /// Cycles 1 → 2 → 3 → 1.
    /// </summary>
    public void PlusSkillJ()
    {
        AttackJ++;
        if (AttackJ >= 4)
        {
            AttackJ = 1;
        }
    }

    /// <summary>
    /// Skill numbers are 1-based, so the cost is SkillPower[Skill - 1]. With too little power
    /// nothing happens. Skill 4 plays no one-shot sound here. Skill 7 with UseShadow spawns the
    /// shadow canvas at the origin and hides bridges until EndAttack.
    /// </summary>
    void handleAttack(int Skill)
    {
        int PowerSkill = pm.SkillPower[Skill - 1];
        if (PowerSkill <= pm.CurrentPower)
        {
            UseAttack = CurrentAttack = Skill;
            if (UseAttack != 4)
            {
                sp.PlaySound(UseAttack - 1, false, 0);
            }
            if (UseAttack == 7 && UseShadow)
            {
                shadows = Instantiate(Shadow, new Vector2(0,0), Shadow.transform.rotation) as GameObject;
                shadows.GetComponent<Canvas>().worldCamera = Camera.main;
                SetBridges(false);
            }
            ani.SetInteger("Attacks", Skill);
            pm.UsePower(PowerSkill);
        }
    }
    GameObject shadows;
    void SetBridges(bool set)
    {
        if (bridges.Length != 0)
        {
            foreach (GameObject b in bridges)
            {
                b.SetActive(set);
            }
        }
    }
    /// <summary>
    /// Clears UseAttack but not CurrentAttack; removes the shadow and restores bridges; animator
    /// "Attacks" returns to 0.
    /// </summary>
    public void EndAttack()
    {
        UseAttack = 0;
        if (UseShadow && shadows != null)
        {
			Destroy(shadows);	
			SetBridges(true);
        }
        ani.SetInteger("Attacks", UseAttack);
    }

    public void WalkAttack(float time)
    {
        StartCoroutine(handleWA(time));
    }

    /// <summary>
    /// Dash: locks X, pauses the animation and moves at 30 in the facing direction for time
    /// seconds. It then slows from 30 to 0 in 31 steps of at least 0.01 seconds before unlocking.
    /// </summary>
    IEnumerator handleWA(float time)
    {
        LockX = true;
        ani.speed = 0f;
        setSpeedX(30);
        yield return new WaitForSeconds(time);
        for (int i = 30; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.01f);
            setSpeedX(i);
        }
        ani.speed = 1;
        LockX = false;
    }
    void setSpeedX(float X)
    {
        rig.velocity = new Vector2(X * transform.localScale.x, rig.velocity.y);
    }

    public void Effects(int Skill)
    {
        IntEffectKill(Skill - 1);
    }


    /// <summary>
    /// Spawns the effect at the body position plus the mirrored offset and copies the facing scale.
    /// </summary>
    void InitEffectKillFX(int Index)
    {
        GameObject ob = GetEffectByIndex(Index);
        if (ob != null)
        {
            float derection = transform.localScale.x;
            GameObject main = Instantiate(ob, new Vector2(transform.position.x + fixPosEffect[Index].x * derection, transform.position.y + fixPosEffect[Index].y), ob.transform.rotation) as GameObject;
            main.transform.localScale = transform.localScale;
        }

    }
    /// <summary>
    /// Only indices 2, 4, 5 and 6 (skills 3, 5, 6 and 7) have effect prefabs; any other index
    /// returns null.
    /// </summary>
    GameObject GetEffectByIndex(int index)
    {
        GameObject ob = null;
        switch (index)
        {
            case 2:
                ob = Effect_skill_3;
                break;
            case 4:
                ob = Effect_skill_5;
                break;
            case 5:
                ob = Effect_skill_6;
                break;
            case 6:
                ob = Effect_skill_7;
                break;
        }
        return ob;
    }
    /// <summary>
    /// Spawns at Right plus the mirrored offset. If the spawned object has children, its third
    /// child is the part that moves and takes damage settings. Without a passed effect, the
    /// animation is also paused: index 3 for 0.3 s, higher indices for WaitAttack5/6/7 when
    /// non-zero, else 0.5 s; indices 0 to 2 get no pause.
    /// </summary>
    public void IntEffectKill(int index, GameObject effect = null, bool IsDamage = false)
    {
        bool hasEffect = effect != null;
        float derection = transform.localScale.x;
        if (effect == null)
        {
            effect = GetEffectByIndex(index);
        }
        if (effect != null)
        {
            GameObject main = Instantiate(effect, new Vector2(Right.position.x + fixPosEffect[index].x * derection, Right.position.y + fixPosEffect[index].y), Right.rotation) as GameObject;
            // Multiplying by the facing sign mirrors the prefab's own scale when facing left.
            main.transform.localScale *= derection;
            GameObject ob = main;
            if (main.transform.childCount != 0)
            {
                ob = main.transform.GetChild(2).gameObject;
            }
            Rigidbody2D mrig = ob.GetComponent<Rigidbody2D>();
            if (mrig != null)
            {
                mrig.velocity = new Vector2(derection * SpeedSkill[index], 0);
            }

            if (IsDamage)
            {
                Skills s = ob.GetComponent<Skills>();
                s.IsDamage = true;
                s.Index = index;
            }
        }
        if (!hasEffect)
        {
            float wait = 0.5f;
            if (index == 6 && WaitAttack7 != 0)
            {
                wait = WaitAttack7;
            }
            else if (index == 5 && WaitAttack6 != 0)
            {
                wait = WaitAttack6;
            }
            else if (index == 4 && WaitAttack5 != 0)
            {
                wait = WaitAttack5;
            }
            if (index == 3)
            {
                StartCoroutine(WaitAni(0.3f));
            }
            else if (index > 3)
            {
                StartCoroutine(WaitAni(wait));
            }

        }

    }


    /// <summary>
    /// After the pause the attack ends, except when FixAttack7 is set and skill 7 is running, which
    /// then keeps going.
    /// </summary>
    IEnumerator WaitAni(float time)
    {
        ani.speed = 0f;
        yield return new WaitForSeconds(time);
        if (!FixAttack7)
        {
            EndAttack();
        }
        if (FixAttack7 && UseAttack != 7)
        {
            EndAttack();
        }
        ani.speed = 1;
    }
}

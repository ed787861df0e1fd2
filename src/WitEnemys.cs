/*
 * Controls a flying melee enemy that patrols between marker colliders and fights the player inside
 * a rectangular zone. Each frame Update does one of three things: turns the patrol around at EP or
 * EMP markers; faces the player, flies toward them and starts combo or distance attacks while they
 * are in the zone; or steers back into the zone's height band. CurrentAttack holds the shared
 * attack state: 0 is idle, 1..AttackCombat are combo steps, higher values are distance attacks and
 * -1 is the random default attack. This state gates movement and facing, and EndAttack clears it.
 * Speed is the signed horizontal velocity, and DefSpeed is the signed patrol speed restored after
 * stops.
 */
using UnityEngine;
using System.Collections;

public class WitEnemys : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator ani;
    private EnemyDames ed;
    private EnemysHealth eh;
    private HealthManager hm;
    private float DefSpeed;
    private Transform Bottom;
    private Transform Right;
    private bool IsChangedDirection;
    private bool FixDirection;
    public float Speed = 5f;
    public float Fly = 7f;
    public float waitChangedDirection = 0.5f;
    public Coroutine waitHit;
    public Transform EMP1;
    public Transform EMP2;
    public Transform EMPT1;
    public Transform EMPT2;
    private GameObject player;
    public float waitAttackCombat = 0.2f;
    public int AttackCombat;
    public int CurrentAttack;
    public int CurrentDefAttack;
    public float[] Distaces;
    public int[] DAMES;
    private int CurrentCombat;
    private int Count;
    private bool IsEqual;
    private bool IsAttackCombat;
    private bool IsMoreAttack;
    public bool UsedAttackDefault;
    public Vector2 RamdonAttackDefault;
    public float TimeAttackDefault = 0.5f;
    private bool IsUedAD;
    public float DistaceAD;
    public float DameAD;
    private bool IsPlaySound;
    private EnemySounds es;
    private bool IsHit;
    void Start()
    {
        Bottom = transform.FindChild("Bottom");
        Right = transform.FindChild("Right");
        player = GameObject.Find("Player");
        eh = GetComponent<EnemysHealth>();
        ed = GetComponent<EnemyDames>();
        hm = player.GetComponent<HealthManager>();
        es = GetComponent<EnemySounds>();
        // Turns the base speed into a signed patrol speed from the starting facing, and GetSpeed
        // then scales it to 80-120%: 5 with scale -1 gives -5, and a roll of 80 gives -4.
        DefSpeed = Speed = Speed * transform.localScale.x;
        rig = GetComponent<Rigidbody2D>();
        ani = GetComponent<Animator>();
        GetSpeed();
    }
    void OnEnable()
    {
        // A turn that was pending at disable time is restarted here; Count skips the first enable,
        // which runs before Start.
        if (IsChangedDirection && Count != 0)
        {
            StartCoroutine(WaitChangedDirection());
        }
        Count ++;
    }
    void OnDisable()
    {
        if (eh.IsDead)
        {
            Destroy(gameObject);
        }
        // Clears the attack state so a re-enabled enemy starts idle.
        CurrentAttack = CurrentDefAttack = 0;
        IsUedAD = IsAttackCombat = IsMoreAttack = false;
    }
    void GetSpeed()
    {
        Speed = DefSpeed = Random.Range(80f, 120f) * (Speed / 100f);
        Fly = Random.Range(80f, 120f) * (Fly / 100f);
    }
    private bool IsEndPostion()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, LayerMask.GetMask("EP"));
    }
    private bool IsEndMapPostion()
    {
        return Physics2D.OverlapCircle(Bottom.position, 0.1f, LayerMask.GetMask("EMP"));
    }
    void Update()
    {
        bool isEnPos = IsEndPostion();
        bool isEndMapPos = IsEndMapPostion();
        bool isCP = CheckPlayerPositon();
        if (eh.CurrentHealth > 0)
        {
            if ((isEnPos || isEndMapPos) && !IsChangedDirection && !isCP)
            {
                // An EMP marker always turns the enemy and sets FixDirection. While FixDirection
                // is set, an EP marker causes no turn and only starts waitEndFixDirection, which
                // clears the flag 0.5s later.
                if (!FixDirection || isEndMapPos)
                {
                    if (isEndMapPos)
                    {
                        FixDirection = true;
                    }
                    IsChangedDirection = true;
                    Speed = 0;
                    StartCoroutine(WaitChangedDirection());
                }
                else if (isEnPos)
                {
                    StartCoroutine(waitEndFixDirection());
                }
            }
            else if (isCP)
            {
                float x = player.transform.position.x - transform.position.x;
                // Facing follows the player only while idle and not stunned, so an attack keeps
                // the direction it started with.
                if (CurrentAttack == 0 && !IsHit)
                {
                    if (x > 0)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                        Speed = DefSpeed = Mathf.Abs(DefSpeed);
                    }
                    else
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                        Speed = DefSpeed = Mathf.Abs(DefSpeed) * -1;
                    }
                }
                // Within 0.7 units horizontally the enemy stops and counts as aligned, which combo
                // attacks require.
                if (Mathf.Abs(x) < 0.7f)
                {
                    Speed = 0;
                    IsEqual = true;
                }
                else
                {
                    IsEqual = false;
                }
                float y = player.transform.position.y - transform.position.y;
                if (Mathf.Abs(y) > 0.05f)
                {
                    rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                    if (y > 0)
                    {
                        Fly = Mathf.Abs(Fly);
                    }
                    else
                    {
                        Fly = Mathf.Abs(Fly) * -1;
                    }
                    // During an attack the Y position is frozen instead of flying, so the enemy
                    // holds its height.
                    if (CurrentAttack == 0)
                    {
                        rig.velocity = new Vector2(rig.velocity.x, Fly);
                        rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                    }
                    else
                    {
                        rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                    }
                    IsEqual = false;
                }
                else
                {
                    rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                }
                if (IsEqual && CurrentAttack == 0 && !IsAttackCombat && hm.currentHealth > 0)
                {
                    IsAttackCombat = true;
                    StartCoroutine(waitAttack());
                }
                // Entries of Distaces from index AttackCombat on are distance attacks.
                // Random.Range with ints excludes the upper bound, so with AttackCombat 3 and five
                // distances it picks 3 or 4, which means attack 4 or 5.
                if (AttackCombat - Distaces.Length != 0 && CurrentAttack == 0)
                {
                    int ramdon = Random.Range(AttackCombat, Distaces.Length);
                    if (CheckDistace(ramdon) && !IsMoreAttack)
                    {
                        IsMoreAttack = true;
                        StartCoroutine(WaitMoreAttack(ramdon));
                    }
                }
            }
            else if (!isCP)
            {
                rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                // Patrol speed resumes only after a stop that was not caused by a marker, an
                // attack or a hit.
                if (Speed == 0 && !isEnPos && !isEndMapPos && CurrentAttack == 0 && !IsHit)
                {
                    Speed = DefSpeed;
                }
                float y = CalculatorYPos();
                if (y != 0 && CurrentAttack == 0)
                {
                    rig.velocity = new Vector2(rig.velocity.x, y);
                    rig.constraints = RigidbodyConstraints2D.FreezeRotation;
                }
            }
            if (UsedAttackDefault && !IsUedAD)
            {
                IsUedAD = true;
                StartCoroutine(HandleAttackDefault());
            }
            // Applied after all branches, so any Speed set above takes effect this frame; while an
            // attack runs, Speed is forced to 0 for the following frames.
            rig.velocity = new Vector2(Speed, rig.velocity.y);
            if (eh.CurrentHealth > 0 && CurrentAttack == 0)
            {
                ani.SetFloat("Speed", Mathf.Abs(Speed));
            }
            else
            {
                Speed = 0;
            }
        }
        else
        {
            rig.velocity = new Vector2(0, 0);
        }
    }
    IEnumerator HandleAttackDefault()
    {
        yield return new WaitForSeconds(TimeAttackDefault);
        // Random.Range excludes the upper bound, so RamdonAttackDefault (0, 4) rolls 0-3. The
        // attack fires on one roll in four, and only while idle and not aligned.
        int result = Random.Range((int)RamdonAttackDefault.x, (int)RamdonAttackDefault.y);
        if (result == 1 && CurrentAttack == 0 && !IsEqual)
        {
            ani.SetInteger("Attacks", -1);
            CurrentAttack = CurrentDefAttack = -1;
            es.PlayAudiokill(CurrentAttack);
        }
        IsUedAD = false;
    }
    private bool CheckDistace(int index)
    {
        float playerDistace = Mathf.Abs(player.transform.position.x - transform.position.x);
        // ed.Distances is indexed from the first distance attack, so index AttackCombat reads
        // entry 0, and the player must be strictly inside its (x, y) range.
        Vector2 distaces = ed.Distances[index - AttackCombat];
        if (playerDistace > distaces.x && playerDistace < distaces.y)
        {
            return true;
        }
        return false;
    }
    IEnumerator WaitMoreAttack(int index)
    {
        yield return new WaitForSeconds(ed.WaitTimeAttack);
        // Re-checks distance, hit and idle state after the wait; if the attack is dropped,
        // IsMoreAttack clears so another can be chosen.
        if (CheckDistace(index) && !IsHit && CurrentAttack == 0)
        {
            Speed = 0;
            rig.velocity = new Vector2(Speed, rig.velocity.y);
            CurrentDefAttack = CurrentAttack = index + 1;
            es.PlayAudiokill(CurrentAttack);
            ani.SetInteger("Attacks", index + 1);
        }
        else
        {
            IsMoreAttack = false;
        }
    }
    IEnumerator waitAttack()
    {
        yield return new WaitForSeconds(waitAttackCombat);
        if (IsEqual)
        {
            es.PlayAudioPunch();
            // Cycles the combo through 1..AttackCombat: with 3 steps it sets 1, 2, 3, then resets
            // the counter so the next hit is 1 again.
            CurrentCombat++;
            ani.SetInteger("Attacks", CurrentCombat);
            CurrentDefAttack = CurrentAttack = CurrentCombat;
            if (CurrentCombat == AttackCombat)
            {
                CurrentCombat = 0;
            }
        }
        IsAttackCombat = false;
    }
    public void HandleAttack()
    {
        // Reads the range and damage for the current attack from entry CurrentDefAttack - 1, so
        // attack 1 uses entry 0.
        ed.RayCastDame(Distaces[CurrentDefAttack - 1], DAMES[CurrentDefAttack - 1], true);
    }
    public void EndAttack()
    {
        // Returns to idle; after a distance attack it also restores the patrol speed, which
        // WaitMoreAttack set to 0.
        CurrentAttack = 0;
        ani.SetInteger("Attacks", 0);
        if (IsMoreAttack)
        {
            IsMoreAttack = false;
            Speed = DefSpeed;
            rig.velocity = new Vector2(Speed, rig.velocity.y);
        }
    }
    IEnumerator waitEndFixDirection()
    {
        yield return new WaitForSeconds(0.5f);
        FixDirection = false;
    }
    private bool CheckPlayerPositon()
    {
        if (player == null)
        {
            return false;
        }
        float x = player.transform.position.x;
        float y = player.transform.position.y;
        // x1 and x2 are the left edges of the EMP1 and EMP2 colliders, and y1 and y2 are the
        // bottom edges of EMPT1 and EMPT2; the player must lie strictly between them.
        float x1 = EMP1.position.x - EMP1.GetComponent<BoxCollider2D>().bounds.size.x / 2;
        float x2 = EMP2.position.x - EMP2.GetComponent<BoxCollider2D>().bounds.size.x / 2;
        float y1 = EMPT1.position.y - EMPT1.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        float y2 = EMPT2.position.y - EMPT2.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        if (x > x1 && x < x2 && y < y1 && y > y2)
        {
            return true;
        }
        return false;
    }
    private float CalculatorYPos()
    {
        float y1 = EMPT1.position.y - EMPT1.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        float y2 = EMPT2.position.y - EMPT2.GetComponent<BoxCollider2D>().bounds.size.y / 2;
        // Tests a point 0.85 below the pivot: above the top bound it returns -8, below the bottom
        // bound 8, otherwise 0.
        float y = transform.position.y - 0.85f;
        if (y1 < y)
        {
            return -8f;
        }
        else if (y2 > y)
        {
            return 8f;
        }
        return 0;
    }
    public IEnumerator WaitHit()
    {
        // Stuns the enemy for 0.3s; meanwhile IsHit blocks facing changes, speed resume and
        // distance attacks.
        if (eh.CurrentHealth > 0)
        {
            ani.Play("Hit");
            Speed = 0;
            IsHit = true;
            yield return new WaitForSeconds(0.3f);
            if (eh.CurrentHealth > 0)
            {
                ani.Play("Idle");
            }
            IsHit = false;
            Speed = DefSpeed;
        }
    }
    IEnumerator WaitChangedDirection()
    {
        yield return new WaitForSeconds(waitChangedDirection);
        // The turn is skipped while a distance attack runs, but IsChangedDirection is still
        // cleared so a marker can trigger another turn.
        if (!IsMoreAttack)
        {
            DefSpeed = DefSpeed * -1;
            transform.localScale = new Vector3(transform.localScale.x * -1, 1, 1);
            Speed = DefSpeed;
        }
        IsChangedDirection = false;
    }
    public void OnDestroy()
    {
        Destroy(gameObject);
    }
    public void iniShake(float shake)
    {
        Camera.main.GetComponent<MainCamera>().ShakeCamera(shake, 0.3f);
    }
}

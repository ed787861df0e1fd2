/*
 * Moves a spider along a surface and turns it around for 0.3 seconds whenever the Right probe
 * touches Ground-FX. When TrenDuoi is true it moves along y with x frozen. Otherwise it walks
 * along x and, after a random delay, drops on the sibling Ray sprite, whose y scale grows step by
 * step, then climbs back and repeats. Touching the player plays Flicker and applies Damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spider : MonoBehaviour {
    Rigidbody2D rig;
    Animator anim;
    SpriteRenderer sr;
    SpriteRenderer RaySR;
    public float TocDo = 6f;
    public bool TrenDuoi = true;
    Transform Right;
    Transform Ray;
    GameObject Player;
    HealthManager hm;
    public int Damage = 30;
    /// <summary>
    /// Holds TocDo while it is zeroed for a turn or a drop, so both can restore it.
    /// </summary>
    float DefSpeed;
    bool IsTurn;
    bool IsDropDown;
    int Count;
    Vector2 DefPosition;

    public Vector2 ThoiGianXuong;
    public Vector2 DoDaiCuaToNhen;

    // Use this for initialization
    void Start () {
        rig = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        Right = transform.FindChild("Right");
        Ray = transform.parent.FindChild("Ray");
        sr = GetComponent<SpriteRenderer>();
        RaySR = Ray.GetComponent<SpriteRenderer>();
        Player = GameObject.Find("Player");
        hm = Player.GetComponent<HealthManager>();
        if (!TrenDuoi)
        { 
            StartCoroutine(WaitDropDown());            
        }

        OnLockRigidbody();      
    }

    private void OnEnable()
    {
        // Count skips the first enable, because Start launches the coroutines then. Deactivating
        // the object stops coroutines, so later enables restart them.
        if (Count != 0)
        {
            if (!TrenDuoi)
            {
                StartCoroutine(WaitDropDown());
            }
            if (IsTurn && TocDo == 0)
            {
                StartCoroutine(WaitTurn());
            }
        }
        Count++;
    }

    void OnDisable()
    {
        // A drop cut short by disabling is undone here: the thread collapses and position, speed
        // and rotation return to their pre-drop values.
        if (!TrenDuoi && IsDropDown)
        {
            Ray.transform.localScale = new Vector3(Ray.transform.localScale.x, 0, 1);
            transform.position = DefPosition;
            IsDropDown = false;
            TocDo = DefSpeed;
            transform.rotation = Quaternion.Euler(0, 0, 180);
        }  
    }

    void OnLockRigidbody()
    {
        if (TrenDuoi)
        {
            rig.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
        else
        {
            rig.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }
    }

    bool IsGround()
    {
        return Physics2D.OverlapCircle(Right.position, 0.1f, LayerMask.GetMask("Ground-FX"));
    }

    // Update is called once per frame
    void Update () {
        bool IsFront = IsGround();

        // A turn saves the speed and stops the spider, and WaitTurn reverses it. Turns are skipped
        // during a drop, which zeroes TocDo itself.
        if (IsFront && !IsTurn && !IsDropDown)
        {
            IsTurn = true;
            DefSpeed = TocDo;
            TocDo = 0;
            StartCoroutine(WaitTurn());
        }

        if (!IsDropDown)
        {
            Ray.position = new Vector2(transform.position.x, Ray.position.y);
        }

        anim.SetFloat("Speed",Mathf.Abs(TocDo));   
        anim.SetBool("Dropdown", IsDropDown);

        if (!TrenDuoi)
        {
            rig.velocity = new Vector2(TocDo, rig.velocity.y);
        }
        else
        {
            rig.velocity = new Vector2(rig.velocity.x, TocDo);
        }
    }

    IEnumerator WaitDropDown()
    {
        float Time = Random.Range(ThoiGianXuong.x,ThoiGianXuong.y);
        yield return new WaitForSeconds(Time);
        // Polls every 0.1 seconds, so the drop waits while the probe still touches ground.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (!IsGround())
            {
                break;
            }
        }

        IsDropDown = true;
        transform.rotation = Quaternion.Euler(0, 0, 360 * -transform.localScale.x);
        DefSpeed = TocDo;
        TocDo = 0;
        DefPosition = transform.position;
        // Each step below puts the spider the thread's rendered height minus FixY below its start,
        // keeping it at the thread's end.
        float FixY = transform.position.y - Ray.transform.position.y - 0.217018f;
        // The int cast truncates, so a roll of 4.7 gives 4 steps. Each step lasts 0.01 seconds and
        // adds one unit of thread scale.
        int DoDai = (int)Random.Range(DoDaiCuaToNhen.x, DoDaiCuaToNhen.y);
        for (int i = 1; i <= DoDai; i++)
        {
            yield return new WaitForSeconds(0.01f);
            Ray.transform.localScale = new Vector2(Ray.transform.localScale.x,i);
            transform.position = new Vector2(DefPosition.x, DefPosition.y - ((RaySR.bounds.size.y) - FixY));
        }
        yield return new WaitForSeconds(1);
        for (int i = DoDai - 1; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.01f);
            Ray.transform.localScale = new Vector2(Ray.transform.localScale.x, i);
            transform.position = new Vector2(DefPosition.x, DefPosition.y - ((RaySR.bounds.size.y) - FixY));
        }
        transform.position = DefPosition;
        TocDo = DefSpeed;
        // Restarts itself, so drops repeat for as long as the spider stays active.
        StartCoroutine(WaitDropDown());
        transform.rotation = Quaternion.Euler(0, 0, 180);
        IsDropDown = false;
    }    

    IEnumerator WaitTurn()
    {
        rig.constraints = RigidbodyConstraints2D.FreezeAll;
        yield return new WaitForSeconds(0.3f);
        OnLockRigidbody();
        // Flipping the x scale also mirrors the Right child probe to the new front.
        transform.localScale = new Vector2(-transform.localScale.x,1);
        TocDo = -DefSpeed;
        IsTurn = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && Player != null)
        {    
            anim.Play("Flicker");
            hm.MinusHealth(Damage, transform.localScale.x, Vector2.zero);
        }
    }
}

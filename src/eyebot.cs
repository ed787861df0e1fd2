/*
 * Runs a bomb-like enemy that rolls at a fixed horizontal Speed. It explodes on touching the
 * player or the ground, or on dying, and reports the outcome to an optional BossPC counter: -1 for
 * the player, 0 for the ground, 1 when killed. While a BossPC is set, it shows that counter as
 * count/total and mirrors the counter's IsPlayer flag onto the health component. It also removes
 * the bot once the total is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class eyebot : MonoBehaviour
{
    private Rigidbody2D rig;
    private Animator anim;
    private EnemysHealth eh;
    private bool Explosion;
    private GameObject player;
    public float Speed = 6f;
    public float TimeDestroy = 0.5f;
    public int Minus = 70;
    private Transform Right;
    public BossPC bc;
    private Text text;
    private int CurrentCount;
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        eh = GetComponent<EnemysHealth>();
        text = transform.FindChild("info kills").GetChild(0).GetComponent<Text>();
        if (bc != null)
        {
            UpdateInfoKill();
        }
        player = GameObject.Find("Player");
        Right = transform.FindChild("Right");
        // After TimeDestroy seconds OnDestroy runs and destroys the bot unless it has already
        // exploded.
        Invoke("OnDestroy", TimeDestroy);
    }
    private bool IsPlayer()
    {
        return Physics2D.OverlapCircle(Right.transform.position, 0.1f, LayerMask.GetMask("Player"));
    }
    private bool IsGround()
    {
        return Physics2D.OverlapCircle(Right.position, 0.1f, LayerMask.GetMask("Ground"));
    }
    private void HandleCount(int value)
    {
        if (bc != null)
        {
            bc.ChangedKills(value);
        }
    }
    private void OnExplosion(bool IsPlayer)
    {
        eh.PlayerKill = false;
        Explosion = true;
        anim.Play("Explosion");
        // Only an explosion caused by touching the player deals Minus damage.
        if (player != null && IsPlayer)
        {
            player.GetComponent<HealthManager>().MinusHealth(Minus, transform.localScale.x, new Vector2(0, 0));
        }
    }
    private void UpdateInfoKill()
    {
        CurrentCount = bc.CountKillEnemys;
        text.text = CurrentCount + "/" + bc.TotalKill;
    }
    void Update()
    {
        if (IsPlayer() && !Explosion)
        {
            HandleCount(-1);
            OnExplosion(true);
        }
        else if (IsGround() && !Explosion)
        {
            HandleCount(0);
            OnExplosion(false);
        }
        if (bc != null)
        {
            // The label is rewritten only when the counter has changed since the last update.
            if (CurrentCount != bc.CountKillEnemys)
            {
                UpdateInfoKill();
            }
            if (bc.CountKillEnemys == bc.TotalKill)
            {
                Destroy(gameObject);
            }
            if (bc.IsPlayer)
            {
                eh.IsActive = true;
            }
            else
            {
                eh.IsActive = false;
            }
        }
        if (!Explosion)
        {
            // Speed is used as given, so its sign alone sets the direction.
            rig.velocity = new Vector2(Speed, rig.velocity.y);
        }
        else
        {
            rig.velocity = new Vector2(0, rig.velocity.y);
        }
        // The Explosion flag lets only the first trigger act, so each bot is counted once.
        if (eh.IsDead && !Explosion)
        {
            HandleCount(1);
            OnExplosion(false);
        }
    }
    void OnDestroy()
    {
        if (!Explosion)
        {
            Destroy(gameObject);
        }
    }
    void DestroyThis()
    {
        Destroy(gameObject);
    }
}

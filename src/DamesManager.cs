/*
 * Applies player attack damage to enemies. HandleDames reads the current skill, box-casts along
 * the facing direction and damages each tagged enemy hit. HandleDamageIndex damages one given
 * collider. HandledMinus randomizes the amount, routes it to the enemy's health component and
 * spawns a damage number under its health bar.
 */
using UnityEngine;

public class DamesManager : MonoBehaviour {

    /// <summary>
    /// All three arrays are indexed by skill number minus one.
    /// </summary>
    public int[] dames;
    public float[] distances;
    public bool[] single;
    public GameObject Attack;
    Controller ctl;
    HealthManager hm;
    public GameObject HMText;
    public bool fixDirection;
    void Start()
    {
        ctl = GetComponent<Controller>();
        hm = GetComponent<HealthManager>();
    }

    public void HandleDames()
    {
        int index = ctl.CurrentAttack-1;
        bool Fix = false;
        if (fixDirection && index == 6)
        {
            Fix = true;
        }
        // Damage is scaled by PlusDame and truncated, e.g. 50 × 1.5 gives 75.
        handleAttackDame(distances[index],(int)(dames[index] * ctl.PlusDame),single[index],Fix);
    }

    public void HandleDamageIndex(Collider2D other,int index)
    {
        // An empty hit makes HandledMinus fall back to the collider and its position.
        HandledMinus(new RaycastHit2D(), other, (int)(dames[index] * ctl.PlusDame));
    }

    void handleAttackDame(float distance, int Minus,bool CastSingle = false,bool fixDirection = false,Collider2D other = null)
    {
        float fixX = 0;
        float fixDi = 0.2f;
        Vector2 pos = Attack.transform.position;
        // The box origin moves back by fixX along facing and the box becomes 10 tall. Example:
        // distance 6 with collider width 1 gives fixX 2.
        if (fixDirection)
        {
            fixX = distance / 2 - GetComponent<BoxCollider2D>().bounds.size.x;
            pos = new Vector2(transform.position.x - fixX * transform.localScale.x,transform.position.y);	
            fixDi=10;
        }
        RaycastHit2D[] RayCasts = Physics2D.BoxCastAll(pos, new Vector2(1, fixDi), 0, Vector2.right * transform.localScale.x, distance);
        GameObject Last = null;
        foreach (RaycastHit2D rs in RayCasts)
        {
            string tag = rs.collider.tag;
            bool isE = tag.Equals("Enemys");
            if (tag.Equals("Enmitys") || tag.Equals("Bird") || isE)
            {
                // Last skips only consecutive hits on the same object; with CastSingle the loop
                // stops at the first matching hit.
                bool _continue = false;
                if (Last != null && Last == rs.collider.gameObject)
                {
                    _continue = true;
                }
                if (!_continue)
                {
                    HandledMinus(rs, null, Minus);
                }
                Last = rs.collider.gameObject;
                if (CastSingle)
                {
                    break;
                }
            }
        }
    }

    void HandledMinus(RaycastHit2D ray, Collider2D other, int Minus)
    {
        // Zero damage spawns nothing.
        if(Minus == 0)
        {
            return;
        }
        string HMTag = "Health Bar";
        float fixY = 0.25f;
        Collider2D col = null;
        Vector2 point;
        if (ray.collider != null)
        {
            col = ray.collider;
            point = ray.point;
        }
        else
        {
            col = other;
            point = col.transform.position;
        }
        bool isEnemys0 = col.tag.Equals("Enemys");
        int[] handledNumbers = HandleNumberMinus(Minus);
        // "Enemys" use EnemysHealth and a "HealthBar" child at height 1; other tags use
        // EnmitysHealth and "Health Bar" at 0.25.
        if (isEnemys0)
        {
            col.GetComponent<EnemysHealth>().ChangedHealth(-handledNumbers[1]);
            Instantiate(hm.minusHealth, point, hm.minusHealth.transform.rotation);
			HMTag = "HealthBar";
			fixY = 1f;
        }
        else
        {
            col.GetComponent<EnmitysHealth>().MinusHealth(handledNumbers[1], new Vector2(point.x + 0.3f * transform.localScale.x, point.y));
        }
        Transform TEnemyHealthManager = col.transform.FindChild(HMTag);
        if (TEnemyHealthManager != null)
        {
            GameObject hmtext = Instantiate(HMText, new Vector3(0, 0, 0), HMText.transform.rotation) as GameObject;
            hmtext.transform.SetParent(TEnemyHealthManager.transform);
            hmtext.transform.localPosition = new Vector3(0, fixY, 0);
            hmtext.transform.localScale = new Vector3(hmtext.transform.parent.parent.localScale.x * 0.01f, 0.01f, 0.01f);
            HMHandle h = hmtext.GetComponent<HMHandle>();
            h.Minus = handledNumbers[1];
            h.percent = handledNumbers[0];
        }
    }
    int[] HandleNumberMinus(int Minus)
    {
        // The integer overload gives 80 to 119 percent. A critical roll of 0 gives 150 to 179;
        // with Library.lucky of 1, every hit is critical. Example: 100 at 90% gives 90.
        float percentStar = Random.Range(80, 120);
        int lucky = Random.Range(0, Library.lucky);
        if (lucky == 0)
        {
            percentStar = Random.Range(150, 180);
        }
        Minus = (int)((Minus / 100f) * percentStar);
        return new int[] { (int)percentStar, Minus };
    }
}

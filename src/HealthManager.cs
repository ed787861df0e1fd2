/*
 * Holds the player's health. MinusHealth subtracts damage, spawns a hit effect, applies knockback
 * and latches dead at zero; PlusHealth heals up to the maximum. UpdataUI scales the life bar and,
 * on reaching zero, plays a death sound once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthManager : MonoBehaviour {

    public GameObject minusHealth;
    public int totalHealth = 1000, currentHealth = 1000;
    Rigidbody2D rig;
    public Image lifeBar;
    public bool dead,IsPlayingSound;
    SoundEffects sf;
    SoundPlayer sp;
    Controller ctl;
    public bool lockHealth;
    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        sf = GameObject.Find("Sound Effects").GetComponent<SoundEffects>();
        sp = GetComponent<SoundPlayer>();
        ctl = GetComponent<Controller>();
        lifeBar = GameObject.Find("Life").GetComponent<Image>();
    }

    /// <summary>
    /// lockHealth skips only the subtraction; the hit effect and knockback still happen. Knockback
    /// sets vertical speed to zero and is skipped while LockX is set.
    /// </summary>
    public void MinusHealth(int Minus,float Derection,Vector2 fix,float speed = 5,GameObject obj = null,bool IntEffect = true)
    {
        if (!lockHealth)
        {
            currentHealth -= Minus;
        }
        if (obj == null)
        {
            obj = minusHealth;
        }
        if (IntEffect)
        {
            Instantiate(obj, new Vector2(transform.position.x + fix.x, transform.position.y + fix.y), transform.rotation);
        }
        if (!GetComponent<Controller>().LockX)
        {
            rig.velocity = new Vector2(speed * Derection, 0);
        }
        if (currentHealth <= 0)
        {
            dead = true;
            currentHealth = 0;
        }
        UpdataUI();
    }

    public void PlusHealth(int PlusHP)
    {
        currentHealth += PlusHP;
        if (currentHealth > totalHealth)
        {
            currentHealth = totalHealth;
        }
        UpdataUI();
    }

    /// <summary>
    /// The bar's x scale is the health fraction, e.g. 250/1000 gives 0.25. At zero the death sound
    /// plays once; IsPlayingSound latches until a revival clears it. A looping skill sound and
    /// power charge are stopped first.
    /// </summary>
    public void UpdataUI()
    {
        float percent = (float)currentHealth / (float)totalHealth;
        if (percent <= 0 && !IsPlayingSound)
        {
            percent = 0f;
            if (sp.IsLoop)
            {
                sp.CloseSound(sp.index);
                ctl.EndAttack();
                ctl.plusPW = false;
            }
            sf.PlaySound(1);
            IsPlayingSound = true;
        }
        lifeBar.transform.localScale = new Vector2(percent, 1);
    }

}

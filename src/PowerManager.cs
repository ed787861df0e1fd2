/*
 * Tracks the player's power meter, draws it on two stacked bars, and switches the player between
 * two configuration levels. UsePower spends power and PlusPower restores it. The value maps to a
 * percent from 0 to 2: 0–1 fills the first bar and 1–2 the second. Each UI update restarts
 * WaitChagedLevel. That coroutine waits until Controller.UseAttack is 0 or 4, swaps the animator
 * controller, and copies the ConfigLevel tables into Controller, DamesManager, SoundPlayer and
 * SkillPower. CloseMaxPower counts 30 seconds of max power before restoring normal settings, and
 * OnEnable resumes it from the saved count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerManager : MonoBehaviour
{
    //Power Skill
    public int[] SkillPower;

    /// <summary>
    /// Normal and max-power colors for the two bars, set in Start and applied by FxColorBar.
    /// </summary>
    private Color defultColor;
    private Color defultColor1;
    private Color MaxColor;
    private Color MaxColor1;

    //Bar power
    public Image powerbar;
    public Image powerbar1;

    //Controller
    private Controller ctl;

    //Sound Effects
    private SoundEffects sf;

    public Coroutine closeMaxPower;

    public Coroutine AniMinus;

    /// <summary>
    /// Shown power during the drain animation; moves from the old value down to CurrentPower.
    /// </summary>
    private int CurrentDefPower;

    private bool IsAniMinus;

    //Change Level
    public RuntimeAnimatorController Level1;
    public RuntimeAnimatorController Level2;

    //Animator
    private Animator anim;

    private Coroutine waitChangedLevel;

    private DamesManager dm;

    private ConfigLevel cl;

    private SoundPlayer sp;

    private HealthManager hm;

    //Plus Count Time MaxPower
    private int CountTimeMaxPower;

    //Max Power
    public int TotalPower = 1000;
    /// <summary>
    /// Percent is CurrentPower / TotalPower * 2.
    /// </summary>
    public int CurrentPower = 1000;

    //Cap do
    private int CurrentLevel = 1;

    //Fix Recuperate Anim
    public bool FixRecuperateAnim;
    void Start()
    {
        anim = GetComponent<Animator>();
        cl = GetComponent<ConfigLevel>();
        sp = GetComponent<SoundPlayer>();
        hm = GetComponent<HealthManager>();

        defultColor = Library.HexColor("#FFB800FF");
        defultColor1 = Library.HexColor("#A700FFFF");
        MaxColor = Library.HexColor("#00BFFFFF");
        MaxColor1 = Library.HexColor("#FF6900FF");

        powerbar = GameObject.Find("power").GetComponent<Image>();
        powerbar1 = GameObject.Find("power (1)").GetComponent<Image>();
        ctl = GetComponent<Controller>();
        dm = GetComponent<DamesManager>();
        sf = GameObject.Find("Sound Effects").GetComponent<SoundEffects>();

        // 1000 / 1000 * 2 = 2 fills both bars; 250 gives 0.5, half of the first bar.
        float percent = ((float)CurrentPower / (float)TotalPower)*2;
        UpdataUI(percent,true);
    }

    public bool UsePower(int Minus)
    {
        // Fails without changes when the cost exceeds the power; spending exactly down to zero is
        // allowed.
        if (CurrentPower >= Minus)
        {
            CurrentDefPower = CurrentPower;

            CurrentPower -= Minus;

            IsAniMinus = false;

            // A running drain is stopped; the new one starts from the value recorded above.
            if(AniMinus != null)
            {
                StopCoroutine(AniMinus);
            }

            IsAniMinus = true;
            AniMinus = StartCoroutine(AniMinusPower());

            return true;
        }
        return false;
    }

    IEnumerator AniMinusPower()
    {
        // Step is a twentieth of the drop, at least 1: spending 300 drains 15 every 0.01 s, about
        // 20 ticks.
        int step = Mathf.Max(1, (CurrentDefPower - CurrentPower) / 20);

        while (IsAniMinus)
        {
            yield return new WaitForSeconds(0.01f);

            if((CurrentDefPower - CurrentPower) >= step)
            {
                CurrentDefPower -= step;
            }
            else
            {
                // The last step is clipped so the shown value lands exactly on CurrentPower and
                // the loop ends.
                CurrentDefPower -= (CurrentDefPower - CurrentPower);
            }

            var percent = ((float)CurrentDefPower / (float)TotalPower) * 2;
            UpdataUI(percent,false);

            if (CurrentDefPower == CurrentPower)
            {
                break;
            }
        }

        IsAniMinus = false;
    }

    //Update UI MaxPower
    public void FxColorBar(bool isMax)
    {
        if (isMax)
        {
            powerbar.color = MaxColor;
            powerbar1.color = MaxColor1;
        }
        else
        {
            powerbar.color = defultColor;
            powerbar1.color = defultColor1;
        }
    }

    //Update UI
    public void PlusPower(int Plus)
    {
        // Adding power updates the bar at once with no animation and is capped at TotalPower.
        CurrentPower += Plus;

        if(CurrentPower > TotalPower)
        {
            CurrentPower = TotalPower;
        }

        var percent = ((float)CurrentPower / (float)TotalPower) * 2;
        UpdataUI(percent,true);
    }

    public IEnumerator CloseMaxPower(int current = 0)
    {
        // current lets the count resume partway: starting at 12 waits 18 more seconds, and each
        // second is saved in CountTimeMaxPower.
        for (int i = current; i < 30; i++)
		{
            yield return new WaitForSeconds(1f);
            CountTimeMaxPower++;
        }

        
        // Ends max power: hides the first child, restores Controller.Mdefault, resets PlusDame to
        // 1 and puts back the normal bar colors.
        transform.GetChild(0).gameObject.SetActive(false);
        GetComponent<SpriteRenderer>().material = ctl.Mdefault;
        ctl.PlusDame = 1f;
        FxColorBar(false);

        // Entries 4 and 5 of both level tables are doubled; SkillPower holds a reference to one of
        // these arrays, so the active level changes too.
        cl.SkillPowers1[4] = cl.SkillPowers1[4]*2;
        cl.SkillPowers1[5] = cl.SkillPowers1[5]*2;

        cl.SkillPowers2[4] = cl.SkillPowers2[4] * 2;
        cl.SkillPowers2[5] = cl.SkillPowers2[5] * 2;

        sf.PlaySound(0);

        // Reset so OnEnable does not start the countdown again.
        CountTimeMaxPower = 0;
    }

    private void OnEnable()
    {
        // Coroutines stop when the object is deactivated, so this restarts the countdown from the
        // saved seconds.
        if(CountTimeMaxPower != 0)
        {
            closeMaxPower = StartCoroutine(CloseMaxPower(CountTimeMaxPower));
        }
    }

    public void UpdataUI(float percent,bool plus)
    {
        
        // Percent 1.4 fills the first bar and sets the second to 0.4.
        if (percent <= 1)
        {
            powerbar1.transform.localScale = new Vector2(0f, 1);
            powerbar.transform.localScale = new Vector2(percent, 1);
        }
        else
        {
            powerbar1.transform.localScale = new Vector2(percent - 1, 1);
            powerbar.transform.localScale = new Vector2(1, 1);
        }
        

        // Only the latest level check is kept running.
        if (waitChangedLevel != null)
        {
            StopCoroutine(waitChangedLevel);
        }

        waitChangedLevel = StartCoroutine(WaitChagedLevel(percent));
    }

    IEnumerator WaitChagedLevel(float percent)
    {
        // Polls every 0.01 s; the level never switches while UseAttack has any value other than 0
        // or 4.
        while (ctl.UseAttack != 0 && ctl.UseAttack != 4)
        {
            yield return new WaitForSeconds(0.01f);
        }

        // Level 1 applies whenever percent ≤ 1, and level 2 only at exactly 2; between them the
        // level stays, so draining from 2 to 1.5 keeps level 2.
        if (CurrentLevel != 1 && percent <= 1)
        {
            anim.runtimeAnimatorController = Level1;
            // After the controller swap, Attacks is set again and, with no attack running,
            // SetAnimator picks the movement state.
            anim.SetInteger("Attacks", ctl.UseAttack);
            if (ctl.UseAttack == 0)
            {
                SetAnimator();
            }

            CurrentLevel = 1;
            setConfigLevel(1);
        }
        else if (CurrentLevel != 2 && percent == 2)
        {
            anim.runtimeAnimatorController = Level2;
            anim.SetInteger("Attacks", ctl.UseAttack);
            if (ctl.UseAttack == 0)
            {
                SetAnimator();
            }
            else if (ctl.UseAttack == 4)
            {
                // When UseAttack is 4, FixRecuperateAnim chooses which recuperate state plays
                // under the new controller.
                if (FixRecuperateAnim)
                {
                    anim.Play("Recuperate2");
                }
                else
                {
                    anim.Play("Recuperate");
                }
            }

            CurrentLevel = 2;
            setConfigLevel(2);
        }
    }

    void SetAnimator()
    {
        // Walk when moving on ground, Jump in the air, Idlea when still on ground; Dead overrides
        // all of these.
        bool isGround = ctl.IsGround();
        anim.SetBool("Ground", isGround);
        anim.SetFloat("Speed", Mathf.Abs(ctl.Speed));
        if (ctl.Speed != 0 && isGround)
        {
            anim.Play("Walk");
        }
        else if (!isGround)
        {
            anim.Play("Jump");
        }
        else if (ctl.Speed == 0 && isGround)
        {
            anim.Play("Idlea");
        }

        if (hm.dead)
        {
            anim.Play("Dead");
        }
    }

    void setConfigLevel(int level)
    {
        // Assigns the ConfigLevel arrays and objects themselves for the level; any level other
        // than 1 or 2 does nothing.
        switch (level)
        {
            case 1:
                ctl.fixPosEffect = cl.FixPosEffect1;
                ctl.SpeedSkill = cl.SpeedKills1;
                SkillPower = cl.SkillPowers1;
                dm.dames = cl.Dames1;
                dm.distances = cl.Distances1;
                dm.single = cl.singles1;

                ctl.Effect_skill_3 = cl.effect_skill_3_1;
                ctl.Effect_skill_5 = cl.effect_skill_5_1;
                ctl.Effect_skill_6 = cl.effect_skill_6_1;
                ctl.Effect_skill_7 = cl.effect_skill_7_1;

                if(cl.Acs2.Length != 0)
                {
                    sp.acs = cl.Acs1;
                }

                if(cl.Shadow2 != null)
                {
                    ctl.Shadow = cl.Shadow1;
                }

                dm.fixDirection = cl.FixDirection1;
                break;
            case 2:
                ctl.fixPosEffect = cl.FixPosEffect2;
                ctl.SpeedSkill = cl.SpeedKills2;
                SkillPower = cl.SkillPowers2;
                dm.dames = cl.Dames2;
                dm.distances = cl.Distances2;
                dm.single = cl.singles2;

                ctl.Effect_skill_3 = cl.effect_skill_3_2;
                ctl.Effect_skill_5 = cl.effect_skill_5_2;
                ctl.Effect_skill_6 = cl.effect_skill_6_2;
                ctl.Effect_skill_7 = cl.effect_skill_7_2;

                if (cl.Acs2.Length != 0)
                {
                    sp.acs = cl.Acs2;
                }

                if (cl.Shadow2 != null)
                {
                    ctl.Shadow = cl.Shadow2;
                }

                dm.fixDirection = cl.FixDirection2;
                break;
        }
    }
}

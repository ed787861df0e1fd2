/*
 * Runs the star-upgrade screen for the current character. BtUpgrade shows the rate and price from
 * OnUpgrade(true) in the Warning dialog and locks both buttons. On acceptance, Warning calls
 * OnUpgrade(false), which passes the negated price to Library.SetCoins and starts a timed chain.
 * FixedUpdate wobbles the icon, then Step2Upgrade, Step3Upgrade, ClosePanel and HandledUpgrade
 * follow one another through Invoke delays until a random roll decides the star. Names and Icons
 * are indexed by character; Stars, proportions and Olds are indexed by zero-based star index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    int Count;
    /// <summary>
    /// Target angle of the icon wobble; FixedUpdate flips it between +10 and -10 degrees on each
    /// arrival, and ClosePanel resets it to +10.
    /// </summary>
    Quaternion NewPos = Quaternion.Euler(0, 0, 10);
    Animator anim;
    Animator PanelAnim;
    Animator IconAnim;
    Animator StarAnim;
    Text Coins;
    Text text;
    Text TextUpgrade;
    Text TextInfo;
    Image star;
    Image icon;
    GameObject panel;
    Transform Damages;
    Transform Critical;
    Button UpgradeButton;
    Button CancelButton;
    public Sprite[] Stars;
    public Sprite[] Icons;
    /// <summary>
    /// Success chance in percent per zero-based star index, compared against a roll of 0 to 99 in
    /// HandledUpgrade.
    /// </summary>
    public int[] proportions;
    /// <summary>
    /// Upgrade price per zero-based star index, shown by OnUpgrade(true) and checked against the
    /// coin balance by OnUpgrade(false).
    /// </summary>
    public int[] Olds;
    public string[] Names;
    public Warning warning;
    public bool IsIconRotation;

    //For the Rotation Animation
    bool IsRotation;
    /// <summary>
    /// Counts arrivals at the wobble target; ClosePanel must zero it, or the == 11 test would never
    /// match on the next upgrade.
    /// </summary>
    int CountRotation;
    Coroutine CloseMsgbox;

    void Start()
    {
        anim = GetComponent<Animator>();
        star = transform.FindChild("1").FindChild("Star").GetComponent<Image>();
        icon = transform.FindChild("ICon").GetComponent<Image>();
        Coins = transform.FindChild("1").FindChild("Coins").GetComponent<Text>();
        panel = transform.FindChild("Panel").gameObject;
        text = transform.FindChild("Text").GetComponent<Text>();
        TextUpgrade = transform.FindChild("1").FindChild("Upgrade").GetChild(0).GetComponent<Text>();
        TextInfo = transform.FindChild("1").FindChild("Info").GetComponent<Text>();
        Damages = transform.FindChild("2").FindChild("Damages").FindChild("Bar");
        Critical = transform.FindChild("2").FindChild("Critical").FindChild("Bar");
        UpgradeButton = transform.FindChild("1").FindChild("Upgrade").GetComponent<Button>();
        CancelButton = transform.FindChild("1").FindChild("Cancel").GetComponent<Button>();
        PanelAnim = panel.GetComponent<Animator>();
        IconAnim = icon.GetComponent<Animator>();
        StarAnim = star.GetComponent<Animator>();
        UpdateAll();
    }

    void ClearAllStar()
    {
        for (int i = 0; i < Names.Length; i++)
        {
            Library.StartPlayer(Names[i], 1);
        }
    }

    /// <summary>
    /// Does nothing until Start has cached the child references, because text is only assigned
    /// there.
    /// </summary>
    public void UpdateAll()
    {
        if(text != null)
        {
            text.gameObject.SetActive(false);
            UpdateCoins();
            UpdateStar();
            UpdateIcon();
            UpdateButtonUpgrade();
            UpdateBars();
        }
    }
    
    void FixedUpdate()
    {
        if (IsIconRotation)
        {
            if (icon.transform.rotation==NewPos)
            {
                CountRotation++;
                // Arrivals alternate +10, -10, +10 and so on, so the eleventh lands at +10 before
                // Step2Upgrade takes over.
                if (CountRotation == 11)
                {
                    IsIconRotation = false;
                    Step2Upgrade();
                }

                IsRotation = !IsRotation;
                if (IsRotation)
                {
                    NewPos = Quaternion.Euler(0, 0, -10);
                }
                else
                {
                    NewPos = Quaternion.Euler(0, 0, 10);
                }
            }
            
            // In FixedUpdate, Time.deltaTime is the fixed step, so with a 0.02 s step the icon
            // covers 0.6 of the remaining angle per step.
            icon.transform.rotation = Quaternion.Lerp(icon.transform.rotation, NewPos, 30 * Time.deltaTime);
        }
        else
        {
            icon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
    }

    void MessageBox(string Message, float Time)
    {
        text.text = Message;
        text.gameObject.SetActive(true);
        // Stopping the earlier timer keeps it from hiding this newer message before its own time
        // is up.
        if (CloseMsgbox != null)
        {
            StopCoroutine(CloseMsgbox);
        }
        CloseMsgbox = StartCoroutine(CloseMessageBox(Time));
    }

    IEnumerator CloseMessageBox(float time)
    {
        yield return new WaitForSeconds(time);
        text.gameObject.SetActive(false);
    }

    void Step2Upgrade()
    {
        PanelAnim.enabled = true;
        IconAnim.Play("Step2");
        Invoke("Step3Upgrade", 1);
    }

    void Step3Upgrade()
    {
        IconAnim.Play("Step3");
        Invoke("ClosePanel", 0.7f);
    }

    void ClosePanel()
    {
        PanelAnim.enabled=false;
        IconAnim.enabled = false;
        IconAnim.Play("Icon");

        //Close Panel Star
        NewPos = Quaternion.Euler(0, 0, 10);
        CountRotation = 0;
        panel.SetActive(false);
        
        //Animation Point
        StarAnim.enabled=true;
        StarAnim.Rebind();
        Invoke("HandledUpgrade", 0.5f);
    }

    void HandledUpgrade()
    {
        StarAnim.enabled = false;
        // Buttons come back before the roll; on success, UpdateButtonUpgrade disables the upgrade
        // button again once the last star is reached.
        SetEnabledButtons(true, true);
        // The integer Random.Range excludes 100, so roll is 0 to 99; with proportions 30, rolls 0
        // to 29 succeed, which is a 30 percent chance.
        int roll = Random.Range(0, 100);
        if (roll < proportions[GetIndexStar()])
        {
            // GetIndexStar()+2 is one above the one-based value GetIndexStar reads back, e.g.
            // index 1 (value 2) stores 3.
            Library.StartPlayer(Names[Library.GetCharacter()], GetIndexStar() + 2);
            UpdateStar();
            UpdateButtonUpgrade();
            UpdateBars();
            MessageBox("successful upgrade", 3);
        }
        else
        {
            MessageBox("upgrade fails", 3);
        }
    }

    public void SetEnabledButtons(bool upgrade,bool cancel)
    {
        UpgradeButton.enabled = upgrade;
        if (upgrade)
            UpgradeButton.GetComponent< Animator>().Rebind();
        CancelButton.enabled = cancel;
        if (cancel)
            CancelButton.GetComponent< Animator>().Rebind();
    }

    void UpdateBars()
    {
        // Bars grow by 0.15 per star index: index 0 gives 0.4 and 0.2, and index 4 gives 1.0 and
        // 0.8.
        float damageScale = 0.4f + (0.15f * GetIndexStar());
        float criticalScale = 0.2f + (0.15f * GetIndexStar());
        Damages.localScale = new Vector3(damageScale, 1, 1);
        Critical.localScale = new Vector3(criticalScale, 1, 1);
    }

    void UpdateButtonUpgrade()
    {
        // Indexes 0 to 3 can still rise and index 4 is the last, so Stars needs five sprites and
        // proportions at least four entries.
        if (GetIndexStar()+1<5)
        {
            TextUpgrade.transform.parent.GetComponent<Button>().enabled=true;
            TextUpgrade.text = "Upgrade " + (GetIndexStar() + 2) + " star";
            TextInfo.text = "Success rates of upgrading " + proportions[GetIndexStar()] + "%";
        }
        else
        {
            SetEnabledButtons(false,true);
            TextUpgrade.text = "Max Star";
            TextInfo.text = "you have reached the limit of the upgrade";
        }
    }

    void UpdateCoins()
    {
        // The {0:00} format pads to at least two digits, so 7 coins shows as 07$.
        Coins.text = string.Format("{0:00}", Library.GetCoins())+"$";
    }

    void UpdateStar()
    {
        star.sprite = Stars[GetIndexStar()];
    }

    int GetIndexStar()
    {
        // The value from StartPlayer with 0 is treated as one-based, so one star gives index 0.
        return (Library.StartPlayer(Names[Library.GetCharacter()], 0) - 1);
    }

    void UpdateIcon()
    {
        icon.sprite = Icons[Library.GetCharacter()];
        icon.SetNativeSize();
    }

    public void CountPage()
    {
        Count++;
        // Every second call hides the screen and restarts the count.
        if (Count >= 2)
        {
            Count = 0;
            gameObject.SetActive(false);
        }
    }

    public void Cancel()
    {
        text.gameObject.SetActive(false);
        anim.Play("Cancel");
    }

    public void BtUpgrade()
    {
        // OnUpgrade(true) only builds the rate-and-price text; the purchase happens later, when
        // Warning calls OnUpgrade(false).
        warning.Message(OnUpgrade(true), "Upgrade");
        warning.gameObject.SetActive(true);
        SetEnabledButtons(false,false);
    }

    public string OnUpgrade(bool get)
    {
        int index = Library.StartPlayer(Names[Library.GetCharacter()], 0) - 1;
        if (get)
            return "Upgrade rate of " + proportions[index] + "%\n"
                   + "Price " + Olds[index] + "$";
        
        // With too few coins, nothing is charged and the panel never opens.
        if (Library.GetCoins() < Olds[index])
            MessageBox("you don't have enough coins",1);
        else
        {
            text.gameObject.SetActive(false);
            Library.SetCoins(-Olds[index]);
            UpdateCoins();
            IconAnim.enabled = true;
            panel.SetActive(true);
            Invoke("AnimRotationICon",1);
        }
            

        return null;
    }

    void AnimRotationICon()
    {
        IsIconRotation = true;
    }
}

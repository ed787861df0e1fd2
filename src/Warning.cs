/*
 * Confirmation dialog whose action depends on a command word. Message stores the text, command,
 * amount and index; OnAccept marks acceptance and triggers the Close animation, and ClosePage then
 * runs the command, so the upgrade path ends in Upgrade.OnUpgrade(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour
{
    int Count;
    Animator ani;
    public Text content;
    string command;
    public Store store;
    public Upgrade upgrade;
    int old;
    int index;
    [HideInInspector]
    public string url;
    bool IsAccept;

    void Start()
    {
        ani = GetComponent<Animator>();
    }

    public void Message(string content, string command,int old=0,int index=0)
    {
        this.command = command;
        this.content.text = content;
        this.old = old;
        // The index is stored one higher, so an index of 0 passed here reaches Library.Setowned as
        // 1.
        this.index = index+1;
    }

    public void OnAccept()
    {
        IsAccept = true;
        OnClose();
    }

    public void OnClose()
    {
        ani.SetTrigger("Close");
    }

    public void ClosePage()
    {
        if (IsAccept)
        {
            IsAccept = false;
            if (command.Equals("quit"))
                Application.Quit();
            if (command.Equals("buy"))
            {
                Library.SetCoins(-old);
                Library.Setowned(index);
                store.Buy();
            }
            if (command.Equals("Upgrade"))
                upgrade.OnUpgrade(false);

            if (command.Equals("Server") && url != null)
                Application.OpenURL(url);

        }
            

        Count++;
        // Every second ClosePage call hides the dialog and, for upgrades, unlocks Upgrade's
        // buttons.
        if (Count == 2)
        {
            if (command.Equals("Upgrade"))
                upgrade.SetEnabledButtons(true,true);
            gameObject.SetActive(false);
            Count = 0;
        }


    }


}

using UnityEngine;

public class ThemNgoc : MonoBehaviour 
{
    //Enemy
    private EnemysHealth eh;
    private EnmitysHealth emh;

    //DragonBall
    public GameObject dragonball;

    //Bool
    private bool Check;

    //Is Create
    private bool IsCreate;
    void Start()
    {
        eh = GetComponent<EnemysHealth>();
        emh = GetComponent<EnmitysHealth>();

        Check = eh != null;
    }

    void Update()
    {
        if (Check)
        {
            if (eh.CurrentHealth == 0 && !IsCreate)
            {
                Instantiate(dragonball, transform.position, dragonball.transform.rotation);
                IsCreate = true;
            }
        }
        else
        {
            if (emh.CurrentHealth == 0 && !IsCreate)
            {
                Instantiate(dragonball, transform.position, dragonball.transform.rotation);
                IsCreate = true;
            }
        }
    }
}

/*
 * Creates the dragonball prefab at this enemy's position once its health reaches zero. It reads
 * EnemysHealth, or EnmitysHealth when that is absent.
 */
using UnityEngine;

public class ThemNgoc : MonoBehaviour 
{
    //Enemy
    private EnemysHealth eh;
    private EnmitysHealth emh;

    //DragonBall
    public GameObject dragonball;

    //Bool
    private bool HasEnemysHealth;

    //Is Create
    private bool IsCreate;
    void Start()
    {
        eh = GetComponent<EnemysHealth>();
        emh = GetComponent<EnmitysHealth>();

        // Which health component to read is chosen once here; IsCreate limits each object to one
        // spawn.
        HasEnemysHealth = eh != null;
    }

    void Update()
    {
        if (HasEnemysHealth)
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

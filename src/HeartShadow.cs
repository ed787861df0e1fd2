/*
 * After the player enters this object's trigger, spawns ShadowBoss copies near the player and
 * keeps fewer than three of them alive. Update calls the parent's InstanceHole once when the
 * parent's health reports death. It also prunes destroyed copies from objs and starts OnCreate,
 * which waits a second, places a copy and adds it to objs. IsCreate keeps only one OnCreate
 * pending at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeartShadow : MonoBehaviour {

    public GameObject ShadowBoss;
    GameObject Player;
    EnemysHealth eh;
    int PlayerIndex = -1;
    CallHole ch;
    float limit;

    bool IsCreate;
    bool IsDead;
    bool SetCreate;

    ArrayList objs = new ArrayList();

    // Use this for initialization
    void Start () {
        eh = transform.parent.GetComponent<EnemysHealth>();
        ch = transform.parent.GetComponent<CallHole>();
        Player = GameObject.Find("Player");
        limit = transform.FindChild("LimitBottom").position.y;
    }
	
	// Update is called once per frame
	void Update () {
        if (eh.IsDead && !IsDead)
        {
            ch.InstanceHole();
            IsDead = true;
        }

        for (int i = 0; i < objs.Count; i++)
        {
            // Destroyed Unity objects compare equal to null after the cast, so this catches copies
            // that were destroyed but are still held in the list.
            if ((GameObject)objs[i] == null)
            {
                objs.RemoveAt(i);
                             
                if (i == PlayerIndex)
                {
                    PlayerIndex = -1;
                }
            }
        }


        if (!IsCreate && Player != null && objs.Count < 3 && SetCreate == true)
        {
            IsCreate = true;
            if (!eh.IsDead)
            {
                StartCoroutine(OnCreate());
            }
        }      
	}

    IEnumerator OnCreate()
    {
        yield return new WaitForSeconds(1);
        if (Player == null || eh.IsDead)
        {
            yield break;
        }
        // Subtracting the player's x scale puts the spawn one unit behind the player. For example,
        // scale 1 at x 5 gives x 4.
        Vector2 Position = new Vector2(Player.transform.position.x+(-1*Player.transform.localScale.x),Player.transform.position.y);

        // Only the first copy after PlayerIndex is reset lands exactly behind the player. Later
        // copies get integer offsets from -3 to 2 on each axis, because the int overload of
        // Random.Range excludes its maximum.
        if (PlayerIndex != -1)
        {
            float x = Random.Range(-3, 3);
            float y = Random.Range(-3, 3);
            Position += new Vector2(x,y);
        }
        else
        {
            PlayerIndex = 0;
        }

        // The y value is clamped between the LimitBottom child's height and 99.
        GameObject shadow = Instantiate(ShadowBoss, new Vector2(Position.x, Mathf.Clamp(Position.y, limit, 99)), ShadowBoss.transform.rotation) as GameObject;
        objs.Add(shadow);
        IsCreate = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            SetCreate = true;
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}

/*
 * When the player enters the trigger, activates obj and then waits until every entry in CheckObjs
 * is destroyed. Then it spawns a hole, destroys the object named Boss and removes itself. An empty
 * CheckObjs counts as all destroyed.
 */
using UnityEngine;

public class PlayerCheck : MonoBehaviour {
    public GameObject obj;
    public GameObject[] CheckObjs;

    bool IsActive;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && !IsActive)
        {
            IsActive = true;
            obj.SetActive(true);
        }
    }

    void Update()
    {
        if (!IsActive)
        {
            return;
        }

        bool AnyRemaining = false;

        foreach (GameObject co in CheckObjs)
        {
            if (co != null)
            {
                AnyRemaining = true;
            }
        }

        if (!AnyRemaining)
        {
            GetComponent<CallHole>().InstanceHole();
            Destroy(GameObject.Find("Boss"));
            Destroy(this.gameObject);
        }
    }
}

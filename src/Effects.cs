/*
 * Attaches itself to the player. After WaitTime, it asks the player's Controller to spawn the
 * effect prefab Total times, TimeCreate seconds apart, and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Effects : MonoBehaviour
{
    //Effect
    public GameObject effect;

    private Controller ctl;

    public int Total = 5;

    public float TimeCreate = 0.2f;

    public float WaitTime;
    void Start()
    {
        var Player = GameObject.Find("Player");
        ctl = Player.GetComponent<Controller>();

        transform.SetParent(Player.transform);
        // Scale is reset after parenting so the spawner takes the player's facing.
        transform.localScale = new Vector3(1f, 1f, 1f);

        // With Total 0 nothing is scheduled and this object is never destroyed.
        if (Total != 0)
        {
            Invoke("StartCreate", WaitTime);
        }
    }

    void StartCreate()
    {
        StartCoroutine(CreateEffects());
    }

    IEnumerator CreateEffects()
    {
        // The zero-based attack index is read once when the burst starts, so every copy uses the
        // same attack.
        var index = ctl.CurrentAttack - 1;
        for (int i = 0; i < Total; i++)
        {
            ctl.IntEffectKill(index, effect, true);
            yield return new WaitForSeconds(TimeCreate);
        }

        Destroy(gameObject);
    }
}

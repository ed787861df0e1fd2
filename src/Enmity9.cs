/*
 * Damages the player repeatedly while they stay inside this trigger: entering restarts a coroutine
 * that deals minusHealth every TimeMinus seconds until the player leaves or their health is
 * exactly 0, e.g. 3 every 0.1 s is 30 per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity9 : MonoBehaviour
{
    HealthManager hm;
    public Vector2 FixPosition= Vector2.zero;
    public float TimeMinus=0.1f;
    public int minusHealth=3;
    bool IsPlayer;
    Coroutine crt;
    // Start is called before the first frame update
    void Start()
    {
        hm=GameObject.Find("Player").GetComponent<HealthManager>();
    }
      void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag.Equals("Player") && hm!=null){
            IsPlayer=true;
            if(hm.currentHealth !=0){
                // Stopping the old loop first keeps a re-entry from running two damage loops at
                // once.
                if(crt!=null){StopCoroutine(crt);}
                crt=StartCoroutine(MinusHealth());
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag.Equals("Player")){
            IsPlayer=false;
        }
    }
    IEnumerator MinusHealth(){
        while (IsPlayer && hm.currentHealth !=0)
        {
            if(IsPlayer){hm.MinusHealth(minusHealth,transform.localScale.x,FixPosition,0);}
            yield return new WaitForSeconds(TimeMinus);
        }
    }
}

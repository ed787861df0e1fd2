/*
 * Runs a stationary enemy that attacks while the player's x lies within the world-space width of
 * the ground collider. Every time seconds it spawns one tentacles object under the player and two
 * at random x positions across that span, each linked back through ojbE8.minion. While it is off
 * the ground layer, its health is refilled every frame. IsNewPos holds until it first touches
 * ground, and NewPos lowers it only until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enmity8 : MonoBehaviour
{
    Animator ani;
    public Transform ground;
    public float time=0.5f;
    public GameObject tentacles;
    private GameObject Player;
    private bool IsNewPos=true;
    private bool IsAttack;
    public Transform bottom;
    public LayerMask mask_ground;
    private EnmitysHealth eh;
    // Start is called before the first frame update
    void Start()
    {
        Player=GameObject.Find("Player");
        eh=GetComponent<EnmitysHealth>();
    }
    /// <summary>
    /// Cached by CalculaterPos; RandomPos uses the values from the check Attack makes just before
    /// spawning.
    /// </summary>
    float sizeX;
    float startX;
    bool CalculaterPos(){
        if(Player!=null){
            sizeX=ground.GetComponent<BoxCollider2D>().bounds.size.x;
            startX=ground.position.x;
            float posPlayerX=Player.transform.position.x;
            if(startX<=posPlayerX && posPlayerX<startX+sizeX){
                return true;
            }
           
        }
        return false;
    }
    bool IsGround(){
        return Physics2D.OverlapCircle(bottom.position,0.1f,mask_ground);
    }
    // Update is called once per frame
    void Update()
    {
        if(!IsGround()){
            eh.CurrentHealth=eh.TotalHealth;
        }
        if(CalculaterPos() && !IsAttack){
            StartCoroutine(Attack());
        }
        if(IsGround() && IsNewPos){IsNewPos=false;}
    }
    public void NewPos(){
        if(IsNewPos){
            transform.position=new Vector2(transform.position.x,transform.position.y-0.1f);
        }
    }
     IEnumerator Attack() {
         IsAttack=true;
         yield return new WaitForSeconds(time);
        if(CalculaterPos()){
            // Sets y to the ground's y plus the prefab's collider height minus 0.3, e.g. 2 + 1.5 -
            // 0.3 = 3.2; random spawns subtract 0.4.
            GameObject s=Instantiate(tentacles,new Vector2(Player.transform.position.x,ground.transform.position.y+tentacles.GetComponent<BoxCollider2D>().size.y-0.3f),tentacles.transform.rotation);
            s.GetComponent<ojbE8>().minion=this;
            
           GameObject s2=Instantiate(tentacles,RandomPos(),tentacles.transform.rotation);
           s2.GetComponent<ojbE8>().minion=this;
            GameObject s3=Instantiate(tentacles,RandomPos(),tentacles.transform.rotation);
            s3.GetComponent<ojbE8>().minion=this;
            
        }
         // Clearing the flag only after the wait lets Update start the next cycle, so attacks
         // repeat about every time seconds while the player stays in the span.
         IsAttack=false;

    }
    Vector2 RandomPos(){
        return (new Vector2 (Random.Range(startX,startX+sizeX),ground.transform.position.y+tentacles.GetComponent<BoxCollider2D>().size.y-0.4f));
    }
}

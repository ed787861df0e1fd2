/*
 * Throws bombs: Attack spawns the boom prefab offset by -0.6 times scale.x, sets its Enmity5 to
 * self-destruct, launches it at a random Mindistace–Maxdistance speed times scale.x and 5 upward,
 * and parents it under Temp.
 */
using UnityEngine;

public class Enmity6 : MonoBehaviour
{
    public GameObject boom;
    private GameObject Temp;
    
    public float Mindistace=-5f;
    public float Maxdistance=-7f;
    public float distance;


    void Start()
    {
        Temp=GameObject.Find("Temp"); 
    }
    public void Attack(){
        distance=Random.Range(Mindistace,Maxdistance);
        GameObject s=Instantiate(boom,new Vector2(transform.position.x+-0.6f*transform.localScale.x,transform.position.y),transform.rotation);
        s.GetComponent<Enmity5>().AutoDead=true;
        Rigidbody2D sig=s.GetComponent<Rigidbody2D>();
        sig.velocity=new Vector2(distance*transform.localScale.x,5.0f);
        s.transform.SetParent(Temp.transform);
    }
}

/*
 * Drops bombs while the player stands over the ground box. Each volley drops one boom at the
 * player's x and two at random x across the box, all at height PosY with gravity 10 and AutoDead
 * set. After 0.7 s IsCreate is cleared, so volleys repeat for as long as the player stays inside.
 */
using UnityEngine;
using System.Collections;

public class Enmity16 : MonoBehaviour {
    private GameObject Player;
    public float PosY = 6;
    public Transform ground;
    public GameObject boom;
    // Auto Create 
    private bool IsCreate;
    private float sizeX, startX;
	void Start () {
        Player = GameObject.Find("Player");
	}
 

	// Update is called once per frame
	void Update () {

        bool inpos = CalculaterPos();        
        if (inpos && !IsCreate)
        {
            IsCreate = true;
            StartCoroutine(CreateBoom(new Vector2(Player.transform.position.x, PosY)));
        } 
	}
    IEnumerator CreateBoom(Vector2 SnapPosition)
    {
        GameObject obj = Instantiate(boom, SnapPosition, boom.transform.rotation) as GameObject;
        obj.GetComponent<Rigidbody2D>().gravityScale = 10;
        obj.GetComponent<Enmity5>().AutoDead = true;
        for (int i = 0; i < 2; i++)
        {
            // startX and sizeX are cached by CalculaterPos earlier in the same Update, so they
            // describe the current box.
            float randomX = Random.Range(startX, startX + sizeX);
             obj = Instantiate(boom, new Vector2(randomX, PosY), boom.transform.rotation) as GameObject;
            obj.GetComponent<Rigidbody2D>().gravityScale = 10;
            obj.GetComponent<Enmity5>().AutoDead = true;
        }
        yield return new WaitForSeconds(0.7f);
        IsCreate = false;
    }
    bool CalculaterPos()
    {
        if (Player != null)
        {
            sizeX = ground.GetComponent<BoxCollider2D>().bounds.size.x;
            startX = ground.position.x;
            float PlayerX = Player.transform.position.x;
            // Example: ground at x 0 with a box 12 wide accepts player x from 0 up to but not
            // including 12.
            if (startX <= PlayerX && PlayerX < (startX + sizeX))
            {
                return true;
            }
        }

        return false;
    }
}

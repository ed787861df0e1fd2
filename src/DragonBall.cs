/*
 * Collectible dragon ball. When the player touches it, it attaches to the camera and flies to the
 * on-screen "IDragonball" icon, and the count shown in "TDragonball" goes up. The count lives in
 * the static Library.TotalDragonball. At seven the count goes back to zero, and the CallHole
 * component is told which scene to open and creates its hole. When the ball reaches the icon, it
 * hides, fires the icon's "Plus" trigger and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DragonBall : MonoBehaviour
{
    //Call Hole
    private CallHole ch;

    private Text text;

    //Rigidbody 2D
    private Rigidbody2D rig;

    private Transform IDragonball;

    //Vector 2
    private Vector2 Distance;

    //Check player 
    private bool IsPlayer;

    void Start()
    {
        ch = GetComponent<CallHole>();
        rig = GetComponent<Rigidbody2D>();

        // Both lookups need an "Information" object with these children to exist when Start runs.
        text = GameObject.Find("Information").transform.FindChild("TDragonball").GetComponent<Text>();
        IDragonball = GameObject.Find("Information").transform.Find("IDragonball");
    }

    void SetParent()
    {
        // Parenting to the camera keeps the ball's flight relative to the screen while the camera
        // moves.
        transform.SetParent(Camera.main.transform);
    }

    void Update()
    {
        if (IsPlayer)
        {
            // Distance points from the icon to the ball; multiplying by -10 below sends the ball
            // toward the icon at speed 10.
            Distance = transform.position - IDragonball.position;
            Distance.Normalize();
            // Arrival is checked on x alone: the flight ends once the ball is level with or right
            // of the icon.
            if (transform.position.x >= IDragonball.position.x)
            {
                rig.velocity = Vector2.zero;
                GetComponent<SpriteRenderer>().enabled = false;
                IDragonball.GetComponent<Animator>().SetTrigger("Plus");
                Destroy(gameObject);
            }
            else
            {
                rig.velocity = Distance * -10;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player") && !IsPlayer)
        {
            SetParent();
            IsPlayer = true;
            Library.TotalDragonball = Library.TotalDragonball + 1;
            // "{0:00}" pads to two digits, so a count of 3 shows "03".
            text.text = string.Format("{0:00}", Library.TotalDragonball);
            if(Library.TotalDragonball == 7)
            {
                Library.TotalDragonball = 0;
                // The next scene is the following build index: index 2 becomes "level3", but only
                // while it does not exceed Library.currentLevel; otherwise "Main Scene" is used.
                int indexScene = SceneManager.GetActiveScene().buildIndex + 1;
                string SCene = "Main Scene";
                if(indexScene <= Library.currentLevel)
                {
                    SCene = "level" + indexScene;
                }
                ch.SetScene(SCene);
                ch.InstanceHole();
            }
        }
    }
}

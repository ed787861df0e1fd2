/*
 * Moves horizontally at Speed in the direction of its x scale every frame, keeping vertical
 * velocity.
 */
using UnityEngine;

public class WalkEffect : MonoBehaviour
{
    //Rigidbody2D
    private Rigidbody2D rig;

    //Speed
    public float Speed;

	void Start ()
    {
        rig = GetComponent<Rigidbody2D>();
	}
	
	void Update ()
    {
        rig.velocity = new Vector2(transform.localScale.x * Speed, rig.velocity.y);
	}
}

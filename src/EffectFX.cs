/*
 * Moves horizontally in its facing direction and destroys itself after TimeDestroy seconds. If
 * DistanceDestroy is not zero, it also does so once it has travelled that far from its start x.
 */
using UnityEngine;

public class EffectFX : MonoBehaviour
{
    //RigidBody
    private Rigidbody2D rig;

    //Speed Handle
    public float Speed = 5f;

    //Time Destroy
    public float TimeDestroy = 2f;

    //Distance Destroy
    public float DistanceDestroy;
    private float DefPositionX;

    void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        if (DistanceDestroy != 0)
        {
            // Start x is recorded only when a distance limit is used; zero turns the check off.
            DefPositionX = transform.position.x;
        }
        Invoke("OnDestroy", TimeDestroy);
    }

 
    void Update()
    {
        // Velocity is reapplied every frame, keeping the vertical part.
        rig.velocity = new Vector2(Speed * transform.localScale.x, rig.velocity.y);
        if (DistanceDestroy != 0)
        {
            var positionX = transform.position.x;
            if (transform.localScale.x > 0)
            {
                // Facing right ends at start + distance: start 2 and distance 5 end at x ≥ 7;
                // facing left ends at x ≤ -3.
                if(positionX >= DefPositionX + DistanceDestroy)
                {
                    OnDestroy();
                }
            }
            else
            {
                if(positionX <= DefPositionX - DistanceDestroy)
                {
                    OnDestroy();
                }
            }
        }
    }

    //DestroyThis
    void OnDestroy()
    {
        // Freezing stops movement for the rest of the frame, since Destroy takes effect only at
        // the end of the frame.
        rig.constraints = RigidbodyConstraints2D.FreezeAll;
        Destroy(gameObject);
    }
}

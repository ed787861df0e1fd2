/*
 * Spawner that creates Total copies of Obj at its own position, one per TimeCreate seconds, and
 * plays its audio each time. When done, it destroys itself once the sound has stopped.
 */
using UnityEngine;

public class inits : MonoBehaviour
{
    AudioSource Audio;

    public GameObject Obj;

    float NextTime; //Time Count

    public int Total;

    int Current;

    public float TimeCreate = 0.05f;

    bool IsComplete;
    void Start()
    {
        Audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (IsComplete)
        {
            if (!Audio.isPlaying)
            {
                Destroy(gameObject);
            }
            return;
        }

        // Frame time builds up in NextTime; the spawn happens on the first frame it is no longer
        // below TimeCreate, then the timer resets.
        if (TimeCreate > NextTime)
        {
            NextTime += Time.deltaTime;
        }
        else
        {
            if (Audio != null)
                Audio.Play();
            Current++;
            var copy = Instantiate(Obj, transform.position, Quaternion.identity);
            // Copies take only this spawner's x facing.
            copy.transform.localScale = new Vector3(transform.localScale.x, 1f, 1f);
            if (Current == Total)
            {
                // Without an AudioSource the spawner is destroyed at once; otherwise IsComplete
                // waits for the sound to end.
                if (Audio == null)
                {
                    Destroy(gameObject);
                }

                IsComplete = true;
            }
            NextTime = 0;
        }
    }
}

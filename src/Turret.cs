/*
 * Once this object's health reports death, deactivates the child gun turret, plays its explosion
 * sound and plays its Dead animation. The isDead flag makes this happen only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Turret : MonoBehaviour
{
    EnemysHealth eh;
    bool isDead;
    // Use this for initialization
    void Start () {
        eh = GetComponent<EnemysHealth>();
	}

    void Update ()
    {
        if (eh.IsDead && isDead == false)
        {
            isDead = true;
            Transform t = transform.FindChild("gun turret");
            gunturret g = t.GetComponent<gunturret>();
            g.IsActive = false;
            g.SoundExplosion();
            t.GetComponent<Animator>().Play("Dead");
        }
    }

    public void OnDestroy()
    {
        Destroy(this.gameObject);
    }
}

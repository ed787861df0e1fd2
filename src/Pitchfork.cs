/*
 * Reacts once when this object's health reports death. As a boss part it drains the linked Health
 * by its full total; otherwise it activates obj.
 */
using UnityEngine;

public class Pitchfork : MonoBehaviour {
    public EnemysHealth Health;
    public GameObject obj;
    public bool IsBoss;
    bool IsDead;
    EnemysHealth eh;

    // Use this for initialization
    void OnEnable () {
        eh = GetComponent<EnemysHealth>();
    }
	
	// Update is called once per frame
	void Update () {
		if (eh.IsDead && !IsDead)
        {
            if (IsBoss)
            {                
                Health.ChangedHealth(-Health.TotalHealth);
            }
            else
            {
                obj.SetActive(true);              
            }
            // This flag stops the reaction from repeating on later frames.
            IsDead = true;
        }
	}
    
    void DestroyThis()
    {
        Destroy(this.gameObject);
    }    
}

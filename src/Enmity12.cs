/*
 * Toggles a skill effect and a bridge together. Index 0 hides every child of skill at once; any
 * other index shows them one by one, 0.02 s apart.
 */
using UnityEngine;
using System.Collections;
public class Enmity12 : MonoBehaviour {
    public GameObject skill;
    public GameObject bridge; 
    // Use this for initialization
	void Start () {
	
	}
	
    public void OnAttack(int index)
    {
        if (index == 0) 
        { 
            StartCoroutine(Fire(false));
            bridge.SetActive(false);  
        }
        else 
        {   StartCoroutine(Fire(true)); 
            bridge.SetActive(true);
        }
    }
    IEnumerator Fire(bool Set)
    {
        for (int i = 0; i < skill.transform.childCount; i++) 
        {
            skill.transform.GetChild(i).gameObject.SetActive(Set);
            // The delay applies only when showing, so hiding completes in one frame.
            if (Set) { yield return new WaitForSeconds(0.02f); }
        }
    }
}

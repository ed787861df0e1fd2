/*
 * Keeps every slot of objs filled. When a slot's object is destroyed, it waits one second and
 * spawns a new copy of obj at this position into that slot, one slot at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class e14Plus : MonoBehaviour {

	public GameObject[] objs;
	public GameObject obj;
	private bool IsCreate = false;
	private int CurrentCreate;

	void Start () {
		
	}
	
	void Update () {
		for(int i = 0; i < objs.Length; i++)
		{
			if(objs[i] == null)
			{
				// IsCreate allows only one pending spawn, so other empty slots are picked up on
				// later frames.
				if(!IsCreate)
				{
					CurrentCreate = i;
					StartCoroutine(Create());
				}
			}
		}
	}

	IEnumerator Create()
	{
		IsCreate = true;
		yield return new WaitForSeconds(1);
		IsCreate = false;
		objs[CurrentCreate] = Instantiate(obj, transform.position, obj.transform.rotation);
	}
}

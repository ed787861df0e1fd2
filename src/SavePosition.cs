/*
 * When a player collider enters, stores this checkpoint's position in Library.SavePosition and, if
 * both Obj and the Optimization Manager exist, runs the manager's big optimization on Obj.
 */
using UnityEngine;

public class SavePosition : MonoBehaviour
{
	OptimizationManager om;
	public GameObject Obj;

	void Start()
	{
		GameObject o = GameObject.Find("Optimization Manager");
		if(o != null)
		{
			om = o.GetComponent<OptimizationManager>();
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Contains accepts any tag that includes "Player", not only the exact tag.
		if(other.tag.Contains("Player"))
		{
			if(Obj != null && om != null)
			{
				om.CallBigOptimization(Obj);
			}
			if(Library.SavePosition != transform.position)
			{
				Library.SavePosition = transform.position;
			}
		}
	}
}

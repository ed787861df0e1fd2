/*
 * Gathers every grandchild of BQ, meaning each child of each group under it, whose lowercased name
 * contains none of the listed keywords. It hands the result to NPClv9 as the enemies it counts.
 * This runs in Awake, so the array is filled before NPClv9's Start reads it. If BQ is null, the
 * inspector's array is left as it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetEnemys : MonoBehaviour {
	private NPClv9 script;
	public GameObject BQ;
	List<GameObject> list = new List<GameObject>();

	void Awake () {
		script = GetComponent<NPClv9>();
		if(BQ != null)
		{
			for(int i = 0; i < BQ.transform.childCount; i++)
			{
				Transform group =  BQ.transform.GetChild(i);
				for(int j = 0; j < group.childCount; j++)
				{
					GameObject enemy = group.GetChild(j).gameObject;
					string name = enemy.name.ToLower();
					if(!name.Contains("spider") && !name.Contains("fire") && !name.Contains("fire") && !name.Contains("bossbeetle") && !name.Contains("eggalien"))
					{
						list.Add(enemy);
					}
				}
			}
			script.enemys = list.ToArray();
		}
	}
}

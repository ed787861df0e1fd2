/*
 * Builds the character list and, when Active, spawns the saved choice at the "sp0" point. The
 * Inspector array comes first and four Resources prefabs are appended in a fixed order, so the
 * index from Library.GetCharacter maps into that combined list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Config : MonoBehaviour {

	public GameObject[] Character;
	public bool Active;
	public bool IsFly;
	void Awake () {
		List<GameObject> roles = new List<GameObject>();
		roles.AddRange(Character);
		roles.Add(Resources.Load("Goku Black",typeof(GameObject))as GameObject);
		roles.Add(Resources.Load("Vegito",typeof(GameObject))as GameObject);
		roles.Add(Resources.Load("Gotenks",typeof(GameObject))as GameObject);
		roles.Add(Resources.Load("Ssjb Vegito",typeof(GameObject))as GameObject);

		new GameObject("Temp");
		if(Active){
			GameObject role=roles[Library.GetCharacter()];
			role=Instantiate(role,new Vector2(0,0),role.transform.rotation)as GameObject;
			// The spawned root's first child is the part that moves and holds the Controller.
			role = role.transform.GetChild(0).gameObject;
			role.transform.position=GameObject.Find("sp0").transform.position;
			if(IsFly){
				role.GetComponent<Controller>().IsFly=true;
			}
		}

	}

}

/*
 * Fills Parallaxing's background array with this object's direct children in Awake; Parallaxing's
 * Start later replaces that array with every object tagged BackGround.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetObjs : MonoBehaviour {
	private Parallaxing prl;

	void Awake () {
		prl = GetComponent<Parallaxing>();
		List<GameObject> backgrounds = new List<GameObject>();
		for(int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			backgrounds.Add(child);
		}
		prl.backgrounds = backgrounds.ToArray();
	}
}

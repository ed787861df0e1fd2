using UnityEngine;
using System.Collections.Generic;

public class GetObjs : MonoBehaviour {
	private Parallaxing prl;

	void Awake () {
		prl = GetComponent<Parallaxing>();
		List<GameObject> goss = new List<GameObject>();
		for(int i = 0; i < transform.childCount; i++)
		{
			GameObject fr = transform.GetChild(i).gameObject;
			goss.Add(fr);
		}
		prl.backgrounds = goss.ToArray();
	}
}

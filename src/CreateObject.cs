using UnityEngine;

/// <summary>
/// Waits until the health on this object reads exactly 0, then activates obj. It then removes only
/// this component, which ends the check.
/// </summary>
public class CreateObject : MonoBehaviour {

	public GameObject obj;
	private EnmitysHealth eh;
	// Use this for initialization
	void Start () {
		eh = GetComponent<EnmitysHealth> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (eh.CurrentHealth == 0) {
			obj.SetActive (true);
			Destroy (this);
		}
	}
}

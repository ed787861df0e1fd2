/*
 * Spawns a copy of the hole object at a cached or current position, after writing this component's
 * scene name onto that object's hole component so each copy carries it.
 */
using UnityEngine;

public class CallHole : MonoBehaviour {

	public GameObject hole;
	public string scene;
	private hole hl;
	public Vector3 FixPosition;
	public Vector3 Position = Vector3.zero;

	void Start () {
		SetScene(scene);
	}

	public void SetScene(string scene){
		this.scene = scene;
		hl = hole.GetComponent<hole>();
		hl.scene = scene;
	}

	public void InstanceHole()
	{
		if(hole != null)
		{
			// A zero Position means unset, so the first spawn caches the current transform
			// position and later spawns reuse it even if this object has moved.
			if(Position == Vector3.zero)
			{
				Position = transform.position;
			}
			Instantiate(hole, Position + FixPosition, transform.rotation);
		}
	}
}

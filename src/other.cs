/*
 * Exposes a public method that destroys the GameObject this component is on.
 */
using UnityEngine;

public class other : MonoBehaviour {

	public void DestroyThis()
	{
		Destroy(gameObject);
	}
}

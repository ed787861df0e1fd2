/*
 * Watches this object's children each frame. While one child is left, it caches that child's
 * EnemysHealth and records the child's position once IsDead is set. When no children are left, it
 * removes "Lock Ground", spawns Dragonball at the recorded spot, calls InstanceHole and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class BossMore : MonoBehaviour {
	private EnemysHealth eh;
	public GameObject Dragonball;
	// Update is called once per frame
	private Vector3 Position = Vector3.zero;
	void Update () {
		int count = transform.childCount;
		if(count == 1)
		{
			if(eh == null)
			{
				eh = transform.GetChild(0).GetComponent<EnemysHealth>();
			}
			else
				if(eh.IsDead)
				{
					Position = eh.transform.position;
				}
		}
		else if(count == 0)
		{
			Destroy(GameObject.Find("Lock Ground"));
			if(Dragonball != null)
			{
				Instantiate(Dragonball,Position,Dragonball.transform.rotation);
			}
			GetComponent<CallHole>().InstanceHole();
			Destroy(gameObject);
		}
	}
}

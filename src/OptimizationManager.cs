using UnityEngine;

public class OptimizationManager : MonoBehaviour {

	public BigOptimization[] BigOptimizations;

	/// <summary>
	/// Activates the given zone and every zone that shares its Obj, and deactivates all the others.
	/// Obj must carry a BigOptimization component.
	/// </summary>
	public void CallBigOptimization(GameObject Obj){
		BigOptimization bop = Obj.GetComponent<BigOptimization> ();
		foreach (BigOptimization f in BigOptimizations) {
			if (f.gameObject.Equals (Obj) || bop.Obj == f.Obj) {
				f.SetObjActive (true);
			} else {
				f.SetObjActive (false);
			}
		}
	}
		
}

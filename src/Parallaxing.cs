/*
 * Each frame, moves every background by the camera's movement since the last frame, scaled by that
 * background's negated z, so layers at different depths shift by different amounts.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
	public GameObject[] backgrounds;
	public float Smoothing = 1;
	float[] ParallaxingScale;
	Transform cam;
	Vector3 CameraPos;

	void Start ()
	{
		cam = Camera.main.transform;
		CameraPos = cam.position;
		// The tag search replaces any array assigned beforehand, including one filled by GetObjs.
		backgrounds = GameObject.FindGameObjectsWithTag("BackGround");
		ParallaxingScale = new float[backgrounds.Length];
		for(int i = 0; i < backgrounds.Length; i++)
		{
			// The scale is -z: a layer at z -0.5 follows half the camera's shift, z 0 stays put,
			// and a positive z moves against the camera.
			ParallaxingScale[i] = backgrounds[i].transform.position.z * -1;
		}
	}
	
	void Update () {
		for(int i = 0; i < backgrounds.Length; i++)
		{
			float parallax = (cam.position.x - CameraPos.x) * ParallaxingScale[i];
			float parallaxy = (cam.position.y - CameraPos.y) * ParallaxingScale[i];
			Vector3 backgoundTartgetPos = new Vector3(backgrounds[i].transform.position.x + parallax, backgrounds[i].transform.position.y + parallaxy, backgrounds[i].transform.position.z );

			// Smoothing is a Lerp factor. At 1 the layer jumps to the target; below 1 only that
			// fraction of this frame's offset is applied, since CameraPos is updated regardless.
			backgrounds[i].transform.position = Vector3.Lerp(backgrounds[i].transform.position, backgoundTartgetPos, Smoothing);
		}
		CameraPos = cam.position;
	}
}

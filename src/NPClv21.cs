/*
 * Runs a kill-count challenge. Every destroyed frog is counted and replaced at a random x between
 * Left and Right until Total is reached. The coroutine then moves the camera to CameraPosition,
 * freezes the player and its health, opens Doors, releases everything and plays "Dead". That
 * animation's keyframe calls OnDestroyParent, which drops the dragon ball and removes the whole
 * group.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class NPClv21 : MonoBehaviour {

	Animator anim;
	Text info;
	MainCamera mc;
	Controller ctl;
	HealthManager hm;
	Rigidbody2D rig;
	GameObject Player;
	public GameObject dragonBall;
	public GameObject[] Frogs;
	public GameObject Frog;
	List<GameObject> ListFrogs = new List<GameObject>();
	public int Total;
	int Current;
	public Vector2 CameraPosition;
	Transform Left;
	Transform Right;
	bool IsComplete;
	RigidbodyConstraints2D CurrentState;

	// Use this for initialization
	void Start () {
		info = transform.parent.FindChild("info").FindChild("Text").GetComponent<Text>();
		anim = GetComponent<Animator>();
		mc = Camera.main.GetComponent<MainCamera>();
		Player = GameObject.Find("Player");
		hm=Player.GetComponent<HealthManager>();
		ctl=Player.GetComponent<Controller>();
		rig=Player.GetComponent<Rigidbody2D>();
		Left=transform.parent.FindChild("Left");
		Right=transform.parent.FindChild("Right");
		foreach(var f in Frogs){
			ListFrogs.Add(f);
		}
		UpdateInfo();
	}

	void UpdateInfo(){
		info.text=string.Format("{0}/{1}",Current,Total);
	}
	// Update is called once per frame
	void Update () {
		if(IsComplete){
			return;
		}
		for (int i = 0; i < ListFrogs.Count; i++) {
			// Destroyed Unity objects compare equal to null. After RemoveAt(i), the element moved
			// into slot i is checked on a later frame.
			if(ListFrogs[i]==null){
				Current++;
				UpdateInfo();
				ListFrogs.RemoveAt(i);
				if(Current>=Total){
					IsComplete=true;
					StartCoroutine(CloseMoveCamera());
				}
				// On completion the remaining frogs are destroyed and no replacement is spawned.
				if(IsComplete){
					foreach(var f in ListFrogs){
						Destroy(f);
					}
					return;
				}

				// The replacement spawns at this NPC's own y.
				Vector2 po = new Vector2(Random.Range(Left.position.x,Right.position.x),transform.position.y);
				GameObject go = Instantiate(Frog,po,Frog.transform.rotation)as GameObject;
				ListFrogs.Add(go);
			}
		}
	}
	IEnumerator CloseMoveCamera(){
		mc.MoveCamera=true;
		mc.MovePos = CameraPosition;
		ctl.LockX = hm.lockHealth = true;
		LockRigidbodyPlayer(true);
		yield return new WaitForSeconds(1);
		transform.parent.FindChild("Doors").gameObject.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		mc.MoveCamera=false;
		ctl.LockX = hm.lockHealth = false;
		LockRigidbodyPlayer(false);
		anim.Play("Dead");
	}
	void LockRigidbodyPlayer(bool Islock){
		if(Islock){
			// The player's constraints are saved only on the first lock, while CurrentState is
			// still None. Unlock restores them, or just freezes rotation if they were None.
			if(CurrentState==RigidbodyConstraints2D.None){
				CurrentState=rig.constraints;
			}
			rig.constraints=RigidbodyConstraints2D.FreezeAll;
		}else{
			if(CurrentState!=RigidbodyConstraints2D.None){
				rig.constraints=CurrentState;
			}else{
				rig.freezeRotation=true;
			}
		}
	}
	/// <summary>
	/// Animation keyframe Dead.
	/// </summary>
	void OnDestroyParent(){
		if(dragonBall!=null){
			Instantiate(dragonBall,transform.position,dragonBall.transform.rotation);
		}
		Destroy(transform.parent.gameObject);
	}
}

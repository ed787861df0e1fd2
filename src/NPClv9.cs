/*
 * Tracks a wave of enemies, counting how many in the enemys array have been destroyed and showing
 * the tally on a sibling text. Once none remain, it pans the camera to CameraPosition, freezes the
 * player and hides the Doors sibling. It then releases the player and plays its own Dead
 * animation. OnDestroyParent spawns an optional DragonBall and destroys the whole parent group.
 * GetEnemys may fill enemys in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class NPClv9 : MonoBehaviour {
	Text text;
	Animator anim;
	MainCamera mc;
	Controller ctl;
	HealthManager hm;
	Rigidbody2D rig;
	public Vector2 CameraPosition = new Vector2(55.8f,-14.79f);
	int Count;
	int Total;
	ArrayList list = new ArrayList();
	public GameObject[] enemys;
	public GameObject DragonBall;
	public bool LockPlayerX = true;
	GameObject player;
	bool IsComplete;
	RigidbodyConstraints2D CurrentState;
	
	void Start () {
		text = transform.parent.FindChild("info").FindChild("Text").GetComponent<Text>();
		anim = GetComponent<Animator>();
		mc = Camera.main.GetComponent<MainCamera>();
		player = GameObject.Find("Player");
		ctl = player.GetComponent<Controller>();
		hm = player.GetComponent<HealthManager>();
		rig = player.GetComponent<Rigidbody2D>();
		foreach(GameObject g in enemys)
		{
			list.Add(g);
		}
		Total = enemys.Length;
		UpdateText();
	}

	void Update()
	{
		for(int i = 0; i < list.Count; i++)
		{
			// Unity's overloaded == treats destroyed objects as null, so each one is removed and
			// counted once. RemoveAt shifts the next entry into slot i, and the loop reaches that
			// entry on a later frame.
			if(list[i] as GameObject == null)
			{
				list.RemoveAt(i);
				Count++;
				UpdateText();
			}
		}
		// IsComplete lets the closing sequence run only once; an empty enemys array starts it on
		// the first frame.
		if(list.Count == 0 && !IsComplete)
		{
			IsComplete = true;
			StartCoroutine(CloseMoveCamera());
		}
	}

	IEnumerator CloseMoveCamera()
	{
		mc.MoveCamera = true;
		mc.MovePos = CameraPosition;
		if(LockPlayerX)
			ctl.LockX = hm.lockHealth = true;
		LockRigidbodyPlayer(true);
		yield return new WaitForSeconds(1);
		transform.parent.FindChild("Doors").gameObject.SetActive(false);
		yield return new WaitForSeconds(.5f);
		mc.MoveCamera = false;
		ctl.LockX = hm.lockHealth = false;
		LockRigidbodyPlayer(false);
		anim.Play("Dead");
	}

	void LockRigidbodyPlayer(bool Islock)
	{
		if(Islock)
		{
			// CurrentState starts as None, so the player's own constraints are captured on the
			// first lock. They are restored on unlock, and if they were None, only rotation is
			// frozen.
			if(CurrentState == RigidbodyConstraints2D.None)
			{
				CurrentState = rig.constraints;
			}
			rig.constraints = RigidbodyConstraints2D.FreezeAll;
		}else{
			if(CurrentState != RigidbodyConstraints2D.None)
			{
				rig.constraints = CurrentState;
			}else{
				rig.freezeRotation = true;
			}
		}
	}

	void UpdateText()
	{
		// For example, 3 destroyed out of 8 shows "3/8".
		text.text = Count + "/" + Total;
	}

	void OnDestroyParent()
	{
		if(DragonBall != null)
		{
			Instantiate(DragonBall,transform.position,DragonBall.transform.rotation);
		}
		Destroy(transform.parent.gameObject);
	}
}

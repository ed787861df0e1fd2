/*
 * Runs a boss that keeps spawning eyebot enemies and tracks a kill counter shown as
 * "count/TotalKill". Each spawned eyebot gets a back-reference to this component. Kill changes
 * reported through ChangedKills move the counter. A zero or negative change starts a timed thunder
 * attack that hurts a player standing in the trigger.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BossPC : MonoBehaviour {
	Text text;
	Animator anim;
	AudioSource Audio;
	Controller ctl;
	HealthManager hm;
	CallHole ch;
	Transform BigThunders;
	GameObject Player;
	public GameObject eyebot;
	public float TimeOnThunders = 1;
	public float TimeAttack = 1;
	public float WaitInt = 2;
	public int TotalKill = 50;
	public bool IsPlayer;
	public int Minus = 20;
	bool IsAttack;
	bool IsMinus;
	bool IsCreate;
	bool IsOnAttack;
	bool IsDead;
	public int CountKillEnemys;

	void Start () {
		text = transform.FindChild("Info kills").GetChild(0).GetComponent<Text>();
		anim = GetComponent<Animator> ();
		Audio = GetComponent<AudioSource> ();
		ch = GetComponent<CallHole> ();
		Player = GameObject.Find ("Player");
		ctl = Player.GetComponent<Controller> ();
		hm = Player.GetComponent<HealthManager> ();
		BigThunders = transform.FindChild ("Big Thunders");
		text.text = "0/" + TotalKill;
	}
	
	// Update is called once per frame
	void Update () {
		// IsCreate keeps only one pending spawn at a time; intEyebot clears it, so the next frame
		// schedules the next one.
		if (!IsCreate && !IsDead) {
			IsCreate = true;
			Invoke ("intEyebot", WaitInt);
		}
	}
	
	void intEyebot() {
		float PosY = transform.position.y + Random.Range(-0.5f, 0.5f);
		GameObject eye = Instantiate (eyebot, new Vector2 (transform.position.x, PosY), eyebot.transform.rotation) as GameObject;
		eye.GetComponent<eyebot> ().bc = this;
		IsCreate = false;
	}

	public void ChangedKills(int value) {
		// Reports are ignored once the counter has reached TotalKill. Example with TotalKill 50:
		// 49 plus 1 gives 50, so the boss dies; 0 plus -1 is clamped to 0 and starts a thunder
		// attack.
		if (CountKillEnemys < TotalKill) {
			CountKillEnemys += value;
			if (CountKillEnemys < 0) {
				CountKillEnemys = 0;
			}
			
			if (CountKillEnemys == TotalKill) {
				IsDead = true;
				anim.Play("Dead");
			}
			
			if (value <= 0) {
				Audio.Play();
				BigThunders.gameObject.SetActive(true);
				IsAttack = true;
				Invoke("OffAttack", TimeAttack);
			}
			text.text = CountKillEnemys + "/" + TotalKill;
		}
	}

	void OffAttack() {
		Audio.Stop ();
		BigThunders.gameObject.SetActive (false);
		IsAttack = false;
	}

	void OnTriggerStay2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			IsPlayer = true;
			// IsOnAttack allows only one pending hit, so the player is hurt at most once every 0.3
			// seconds while the attack lasts.
			if (IsAttack && !IsOnAttack) {
				IsOnAttack = true;
				Invoke ("MinusHealthPlayer", 0.3f);
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.CompareTag ("Player")) {
			IsPlayer = false;
		}
	}

	void MinusHealthPlayer (){
		IsOnAttack = false;
		// IsPlayer is checked again here, so a player who leaves the trigger within the 0.3 second
		// delay is not hurt.
		if (IsPlayer && Player != null) {
			Player.GetComponent<HealthManager>().MinusHealth(Minus, transform.localScale.x, new Vector2(0, 0), 5);
		}
	}

	void OnDestroyThis() {
		if (ch != null) {
			ch.InstanceHole ();
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Locks the player and pans the camera. After one second it hides the child "Walls". Half a
	/// second later it unlocks the player, releases the camera and removes the boss.
	/// </summary>
	IEnumerator CloseWall() {
		LockPlayer (true);
		MainCamera mc = Camera.main.GetComponent<MainCamera> ();
		mc.MovePos = new Vector2 (-1.2f, -14.71f);
		mc.MoveCamera = true;
		yield return new WaitForSeconds (1);
		transform.FindChild ("Walls").gameObject.SetActive (false);

		yield return new WaitForSeconds (0.5f);
		LockPlayer (false);
		mc.MoveCamera = false;

		Destroy (gameObject);

		yield break;
	}

	void LockPlayer(bool Set) {
		if (Player != null) {
			ctl.LockX = Set;
			hm.lockHealth = Set;
		}
	}
}

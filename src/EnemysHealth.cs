/*
 * Holds an enemy's health. Negative changes are damage and positive changes heal. The bar's x
 * scale is the remaining fraction. On the first drop to zero, it runs the death sequence: hole,
 * animation, colliders off, sound and coin reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemysHealth : MonoBehaviour {
	WitEnemys witEmenys;
	Animator ani;
	Transform HealthBar;
	public GameObject coins;
	Text TCoins;
	public int MinCoins;
	public int MaxCoins;
	public int TotalHealth = 1000;
	public int CurrentHealth = 1000;
	public bool IsDead;
	public bool PlayerKill = true;
	public bool IsActive = true;
	public bool IsCallHole;
	GameObject Soundeffect;
	EnemySounds es;

	void Start () {
		witEmenys = GetComponent<WitEnemys> ();
		ani = GetComponent<Animator> ();
		es = GetComponent<EnemySounds> ();
		HealthBar = transform.FindChild ("HealthBar").transform.FindChild ("Bar");
		TCoins = GameObject.Find ("Information").transform.FindChild ("TCoins").GetComponent<Text>();
	}

	public void ChangedHealth(int value) {
		// An inactive enemy ignores all changes, including healing.
		if (!IsActive) {
			return;
		}
		
		CurrentHealth += value;
		// A hit that leaves the enemy alive while it is not attacking restarts the WitEnemys hit
		// reaction. The previous coroutine is stopped so only one runs.
		if (CurrentHealth > 0 && value < 0 && witEmenys != null && witEmenys.CurrentAttack == 0) {
			if (witEmenys.waitHit != null) {
				StopCoroutine(witEmenys.waitHit);
			}
			witEmenys.waitHit = StartCoroutine(witEmenys.WaitHit());
		}
		
		if (CurrentHealth > TotalHealth) {
			CurrentHealth = TotalHealth;
		} else if (CurrentHealth <= 0 && PlayerKill) {
			CurrentHealth = 0;

			// IsDead makes the death sequence run once, even if more damage arrives later.
			if (!IsDead) {
				if (IsCallHole) {
					GetComponent<CallHole>().InstanceHole();
				}
				ani.Play("Dead");
				GetComponent<BoxCollider2D>().enabled = false;
				CircleCollider2D Cc = GetComponent<CircleCollider2D>();
				if (Cc != null) {
					Cc.enabled = false;
				}

				if (es != null) {
					es.PlayAudioDead();
				}

				PlusCoins();

				IsDead = true;
			}
		}
		// Example: TotalHealth 1000, health 300 and value -400 give -100, which is clamped to 0,
		// so the bar shows 0.
		float percent = ((float)CurrentHealth / (float)TotalHealth);
		if (percent < 0) {
			percent = 0;
		}
		
		HealthBar.localScale = new Vector3 (percent, 1, 1);
	}

	void PlusCoins() {
		// MaxCoins 0 turns the reward off. The int Random.Range excludes its upper bound, so +1
		// makes MaxCoins reachable; 5 and 10 give 5 to 10.
		if (MaxCoins != 0) {
			int coin = Random.Range(MinCoins, MaxCoins + 1);
			Library.SetCoins(coin);
			TCoins.text = Library.GetCoins().ToString();
		}
		if (coins != null) {
			Instantiate(coins, new Vector2(transform.position.x, transform.position.y + 1), coins.transform.rotation);
		}
	}

}

/*
 * Runs a laser trap made of its children. Each child carries a _Laze and a SpriteRenderer, and the
 * lists are indexed in parallel. Each cycle picks one random safe laser shown in green and
 * flickers all lasers. Then, for two seconds, any red laser touching the player deals 150 damage,
 * at most once per 0.5 seconds. The cycle then restarts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Laze : MonoBehaviour {
	HealthManager hm;
	List<_Laze> Scripts = new List<_Laze>();
	List<SpriteRenderer> Sprites = new List<SpriteRenderer>();
	List<GameObject> Lazes = new List<GameObject>();
	int Index;
	bool IsTakeDamage;
	bool waitTakeDamage;
	
	void Start () {
		hm = GameObject.Find ("Player").GetComponent<HealthManager> ();
		for (int i=0; i<transform.childCount; i++) {
			GameObject child = transform.GetChild(i).gameObject;
			Lazes.Add(child);
			Scripts.Add(child.GetComponent<_Laze>());
			Sprites.Add(child.GetComponent<SpriteRenderer>());
		}
		StartCoroutine (Flicker ());
	}

	void Update () {
		if (IsTakeDamage) {
			for (int i=0; i<Sprites.Count; i++) {
				// The laser at Index is the safe one and never deals damage.
				if (i != Index && hm != null) {
					if (Scripts[i].IsTrigger && !waitTakeDamage) {
						hm.MinusHealth(150, 1, Vector2.zero, 5);
						StartCoroutine(WaitTakeDamage());
					}
				}
			}
		}
	}

	IEnumerator WaitTakeDamage() {
		waitTakeDamage = true;
		yield return new WaitForSeconds (0.5f);
		waitTakeDamage = false;
		yield break;
	}

	IEnumerator Flicker() {
		Index = Random.Range (0, Lazes.Count);
		// Seven toggles 0.3 seconds apart; even steps show and odd steps hide. Step 6 is the last
		// and shows, so the lasers are visible during the damage window.
		for (int i=0; i<7; i++) {
			yield return new WaitForSeconds (0.3f);
			if (i%2 == 0) {
				OnFlicker(Index, true);
			} else {
				OnFlicker(Index, false);
			}
		}
		
		IsTakeDamage = true;
		yield return new WaitForSeconds (2);
		IsTakeDamage = false;
		StartCoroutine (Flicker ());
		yield break;
	}

	void OnFlicker(int Index, bool isShow = true) {
		for (int i=0; i<Lazes.Count; i++) {
			// Colours are set only when showing, since hidden lasers are not seen.
			if (isShow) {
				if (i == Index) {
					Sprites[i].color = Color.green;
				} else {
					Sprites[i].color = Color.red;
				}
			}

			Lazes[i].SetActive(isShow);
		}
	}
}

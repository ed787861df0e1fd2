/*
 * Applies damage and spawns hit effects for an enemy whose facing is the sign of localScale.x.
 * IsUsedAttack, FixEffectPositions, EffectAttacks and PPlayer are parallel arrays indexed
 * together.
 */
using UnityEngine;

public class EnemyDames : MonoBehaviour {
	Transform Right;
	public GameObject EffectDame;
	GameObject player;
	HealthManager hm;
	public int[] RDAttack;
	public int[] IsUsedAttack;
	public Vector2[] Distances;
	public Vector2[] FixEffectPositions;
	public GameObject[] EffectAttacks;
	public bool[] PPlayer;
	public float WaitTimeAttack = 1;
	void Start () {
		Right = transform.FindChild ("Right");
		player = GameObject.Find ("Player");
		hm = player.GetComponent<HealthManager> ();
	}

	public void RayCastDame(float Distace, int Dame, bool fix = false) {
		// Casts from the "Right" child along the facing on the "Player" layer. A non-zero hit
		// point is taken as a hit.
		RaycastHit2D hit = Physics2D.Raycast (Right.transform.position, Vector2.right * transform.localScale.x, Distace, LayerMask.GetMask ("Player"));
		bool ok = false;
		if (hit.point != Vector2.zero) {
			GameObject Effect = Instantiate(EffectDame, hit.point, EffectDame.transform.rotation) as GameObject;
			Effect.transform.localScale = transform.localScale;
			ok = true;
		} else if (fix) {
			GameObject Effect = Instantiate(EffectDame, player.transform.position, EffectDame.transform.rotation) as GameObject;
			Effect.transform.localScale = transform.localScale;
			ok = true;
		}

		if (ok) {
			hm.MinusHealth(Dame , transform.localScale.x ,new Vector2(0, 0), 5, null, false);
		}
	}

	public void IntEffectAttack() {
		// Uses the first entry whose IsUsedAttack matches the WitEnemys attack. No effect spawns
		// when nothing matches.
		int CurrentAttack = GetComponent<WitEnemys> ().CurrentAttack;
		for (int i=0; i<IsUsedAttack.Length; i++) {
			if (CurrentAttack == IsUsedAttack[i]) {
				Vector2 EPosition = Right.position;
				if (PPlayer[i]) {
					EPosition = player.transform.position;
				}

				// The x offset is mirrored by facing. Example: base (2, 0), offset (1, 0.5) and
				// scale.x -1 give (1, 0.5).
				Vector2 Effectpos = new Vector2(EPosition.x + FixEffectPositions[i].x * transform.localScale.x, EPosition.y + FixEffectPositions[i].y);
				GameObject Effect = Instantiate(EffectAttacks[i], Effectpos, EffectAttacks[i].transform.rotation) as GameObject;
				Effect.transform.localScale = transform.localScale;
				EffectAE ea = Effect.GetComponent<EffectAE>();
				if (ea != null) {
					ea.we = GetComponent<WitEnemys>();
				}

				break;
			}
		}
	}
}

using UnityEngine;
using Prime31;

/// <summary>
/// Applies a pickup's effect when the player touches it, then removes the pickup. The effect is
/// health, power, or a timed max-power mode. Max power clears any running end timer, shows the
/// player's first child, swaps in the full-power material, sets the damage multiplier, halves
/// entries 4 and 5 of both skill arrays unless max power is already on, and plays sound 0. It then
/// starts a new end timer.
/// </summary>
public class Plus : MonoBehaviour {

	public bool PlusMP;
	public bool PlusHP;
	public int PlusObj = 100;
	public bool PlusMaxPower;
	public float PlusDame = 1.5f;

	private HealthManager hm;
	private PowerManager pw;
	private Controller ctl;
	public GameObject coins;
	private GameObject player;
	private SoundEffects sf;
	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
		hm = player.GetComponent<HealthManager> ();
		pw = player.GetComponent<PowerManager> ();
		ctl = player.GetComponent<Controller> ();
		sf = GameObject.Find ("Sound Effects").GetComponent<SoundEffects> ();
	}
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag.Equals ("Player")) {
			if (PlusHP) {
				hm.PlusHealth (PlusObj);
			} else if (PlusMP) {
				pw.PlusPower (PlusObj);
			} else if (PlusMaxPower) {
				ConfigLevel cf = player.GetComponent<ConfigLevel> ();
				if (pw.closeMaxPower != null)
					pw.StopCoroutine (pw.closeMaxPower);
				bool running = player.transform.GetChild(0).gameObject.activeSelf;
				player.transform.GetChild(0).gameObject.SetActive (true);
				player.GetComponent<SpriteRenderer> ().material = ctl.MFullPower;
				ctl.PlusDame = PlusDame;
				player.GetComponent<PowerManager> ().FxColorBar (true);

				if (!running) {
					cf.SkillPowers1 [4] = cf.SkillPowers1 [4] / 2;
					cf.SkillPowers1 [5] = cf.SkillPowers1 [5] / 2;
					cf.SkillPowers2 [4] = cf.SkillPowers2 [4] / 2;
					cf.SkillPowers2 [5] = cf.SkillPowers2 [5] / 2;
				}

				sf.PlaySound (0);

				// The timer runs on the player's PowerManager, so it keeps running after this
				// pickup is destroyed below.
				pw.closeMaxPower = pw.StartCoroutine(pw.CloseMaxPower (0));
			}
			Destroy (gameObject);
		}
	}
}

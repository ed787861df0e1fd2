/*
 * Scales a character's per-skill damage by its star level, sets the shared luck value and shows a
 * star badge. Awake strips "(Clone)" from the parent's name to get the key for
 * Library.StartPlayer, then runs the three steps in turn.
 */
using UnityEngine;

public class ConfigLevel : MonoBehaviour {
	public Vector2[] FixPosEffect1;
	public Vector2[] FixPosEffect2;

	public float[] SpeedKills1; 
	public float[] SpeedKills2; 
	public int[] SkillPowers1; 
	public int[] SkillPowers2; 
	public int[] Dames1;
	public int[] Dames2;
	public float[] Distances1;
	public float[] Distances2;
	public bool[] singles1;
	public bool[] singles2;
	public GameObject effect_skill_3_1;
	public GameObject effect_skill_3_2;
	public GameObject effect_skill_5_1;
	public GameObject effect_skill_5_2;
	public GameObject effect_skill_6_1;
	public GameObject effect_skill_6_2;
	public GameObject effect_skill_7_1;
	public GameObject effect_skill_7_2;
	public AudioClip[] Acs1;
	public AudioClip[] Acs2;
	public GameObject Shadow1;
	public GameObject Shadow2;
	public bool FixDirection1;
	public bool FixDirection2;
	public Sprite[] ImageStars;
	public GameObject Star;
	string NameCharacter;
	// Use this for initialization
	void Awake () {
		NameCharacter=transform.parent.name.Replace("(Clone)",string.Empty);
		GetConfigStar();
		GetLucky();
		IntStar();
	}

	void GetConfigStar(){
		for (int i = 0; i < Dames1.Length; i++) {
			// Damage becomes (70 + 10 × stars)% of the base: base 200 at 3 stars gives 200/100 ×
			// 100 = 200, at 1 star gives 160; the cast truncates. The arrays are overwritten in
			// place.
			int dame = (int)((Dames1[i]/100f)*(70+(Library.StartPlayer(NameCharacter,0)*10)));
			Dames1[i]=dame;
		}
		for (int i = 0; i < Dames2.Length; i++) {
			int dame = (int)((Dames2[i]/100f)*(70+(Library.StartPlayer(NameCharacter,0)*10)));
			Dames2[i]=dame;
		}
	}

	void GetLucky(){
		// Luck falls as stars rise: 3 stars gives 11 − 3 = 8.
		Library.lucky=11-Library.StartPlayer(NameCharacter,0);
	}

	void IntStar(){
		if(Star!=null){
			// The badge sits 1.2 units above the character and is parented to it, so it follows
			// it.
			GameObject star = Instantiate(Star,new Vector2(transform.position.x,transform.position.y+1.2f),Star.transform.rotation)as GameObject;
			// The index is stars − 1, so 1 star picks ImageStars[0].
			star.GetComponent<SpriteRenderer>().sprite=ImageStars[Library.StartPlayer(NameCharacter,0)-1];
			star.transform.SetParent(transform);
		}

	}
 
}

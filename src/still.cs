/*
 * Two-stage enemy wave. Update counts destroyed slots in the current stage's array, updates the
 * "dead/total" label and respawns one enemy at a time. Reaching the stage total sets a camera
 * target of (92, 0) and locks player health. After 0.3 s, stage 1 advances to 2 (frog enemies) or
 * stage 2 advances to 3, and camera and health are released a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class still : MonoBehaviour
{
	public GameObject[] enmitys1;
	public GameObject[] enmitys2;
	public int[] totals;
	bool IsCreate;
	bool IsComplete;
	int CountDead;
	int Step = 1;
	Text total;
	public GameObject robot;
	public GameObject Frog;
	HealthManager hm;
	MainCamera mc;
	public Sprite frog;
	void Start ()
	{
		this.total = this.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text> ();
		this.hm = GameObject.Find ("Player").GetComponent<HealthManager>();
		this.mc = Camera.main.GetComponent<MainCamera>();
		this.total.text = "0/" + this.totals[this.Step - 1];
	}

	void Update ()
	{
		GameObject[] temp_enmiys = this.enmitys1;
		if (this.Step == 2)
		{
			temp_enmiys = this.enmitys2;
		}



		for (int i = 0; i < temp_enmiys.Length; i++)
		{
			// A null slot means that enemy is gone. IsCreate blocks further counting until the
			// replacement spawns, so each gap is counted once.
			if (temp_enmiys[i] == null && !this.IsCreate)
			{
				this.CountDead++;
				if (this.totals.Length >= this.Step)
				{
					if (this.CountDead >= this.totals[this.Step - 1] && this.hm != null && !this.IsComplete )
					{
						this.mc.MovePos = new Vector2(92,0);
						// The chained assignment sets all three flags true at once.
						this.IsComplete = this.hm.lockHealth = this.mc.MoveCamera = true;
						StartCoroutine(showBoxs());
					}
					if (this.CountDead > this.totals[this.Step - 1])
					{
						// Caps the counter at the stage total, so the label never exceeds, for
						// example, 5/5.
						this.CountDead = this.totals[this.Step - 1];
					}
					this.total.text = this.CountDead + "/" + this.totals[this.Step - 1];
					if (!this.IsCreate)
					{
						this.IsCreate = true;
						// The delay is 1 / Step: 1 s in stage 1 and 0.5 s in stage 2.
						StartCoroutine (CreateEnmity (1f / this.Step, i , this.Step));
					} 
				} 
			}
		}
	}

	IEnumerator showBoxs ()
	{
		yield return new WaitForSeconds(0.3f);
		
		if (this.Step == 1)
		{
			this.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
			this.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().sprite = this.frog ;
			
			// Resets counting for stage 2 after swapping the icon to the frog sprite.
			this.Step = 2;
			this.CountDead = 0;
			this.total.text = "0/" + this.totals[this.Step - 1];
			this.IsComplete = false;
		}
		else if (this.Step == 2)
		{
			// Completing stage 2 reveals the second box and hides the counter display.
			this.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			this.transform.GetChild(0).gameObject.SetActive(false);
			this.Step = 3;
		}

		yield return new WaitForSeconds(1);
		this.mc.MoveCamera = false ;
		this.hm.lockHealth = false ;
	}

	IEnumerator CreateEnmity (float time,int index,int Step) {
		print(time);
		yield return new WaitForSeconds(time);
		GameObject Enmity = this.robot;
		
		if (Step == 2)
		{
			Enmity = this.Frog;
		}
		// If the stage changed during the wait, nothing spawns, but IsCreate is still cleared.
		if (this.Step == Step)
		{
			// Spawn zones are the last children: stage 1 uses the last one and stage 2 the one
			// before it. X is random between the zone and its first child.
			Transform ChildEnmity = this.transform.GetChild(this.transform.childCount - Step);
			float x =  Random.Range(ChildEnmity.GetChild(0).position.x,ChildEnmity.position.x);
			GameObject temp_object = Instantiate(Enmity,new Vector2(x,ChildEnmity.position.y),this.transform.rotation);
			
			if (Step == 1)
			{
				this.enmitys1[index] = temp_object;
			}
			else
			{
				this.enmitys2[index] = temp_object;
			}
		}
		
		
		this.IsCreate = false;
	}
}

/*
 * Runs a two-stage challenge. Stage one keeps 10 enemies in a box inset from four walls and
 * replaces each one destroyed until 20 kills. Stage two turns on Step2, tracks its children, and
 * after 6 more kills plays "Dead", whose keyframe calls OnDestroyParent. Current is one counter
 * shared by both stages and is reset at the switch.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NPClv6 : MonoBehaviour {
	Animator anim;
	Image image1;
	Image image2;
	Text text;

	public GameObject Left;
	public GameObject Right;
	public GameObject Top;
	public GameObject Bottom;
	public GameObject Enemy;
	GameObject Step2;
	public GameObject Dragonball;

	int Current;

	float LeftX;

	float RightX;

	float TopY;

	float BottomY;

	ArrayList Enemys = new ArrayList();
	bool IsStep2;
	bool IsComplete;
	int Total=20;

	// Use this for initialization
	void Start () {
		Transform tf = transform.parent.FindChild("Info");
		image1 = tf.FindChild("Image (1)").GetComponent<Image>();
		image2 = tf.FindChild("Image (2)").GetComponent<Image>();
		text = tf.FindChild("Text").GetComponent<Text>();

		Step2 = transform.parent.FindChild("Step2").gameObject;
		anim=GetComponent<Animator>();
		// Each side is inset by twice its collider's size, so enemies spawn away from the walls.
		LeftX = Left.transform.position.x+ Left.GetComponent<BoxCollider2D>().bounds.size.x*2;
		RightX = Right.transform.position.x- Right.GetComponent<BoxCollider2D>().bounds.size.x*2;
		TopY = Top.transform.position.y - Top.GetComponent<BoxCollider2D>().bounds.size.y*2;
		BottomY = Bottom.transform.position.y + Bottom.GetComponent<BoxCollider2D>().bounds.size.y*2;
		for (int i = 0; i < 10; i++) {
			InitEnemy();
		}
		UpdateText();
	}
	
	// Update is called once per frame
	void Update () {
		for (int i = 0; i < Enemys.Count; i++) {
			if((Enemys[i]as GameObject)==null){
				Current++;
				// On the 20th kill, the stage-one enemies still alive are destroyed and the list
				// is refilled with Step2's children, with Total set to 6 for the text.
				if(Current==20){
					Current=0;
					for (int j = 0; j < Enemys.Count; j++) {
						GameObject e = Enemys[j]as GameObject;
						if(e!=null){
							Destroy(e);
						}
					}
					Enemys.Clear();
					IsStep2=true;
					Step2.SetActive(true);
					Total=6;
					image1.gameObject.SetActive(false);
					image2.gameObject.SetActive(true);
					UpdateText();
					for (int j = 0; j < Step2.transform.childCount; j++) {
						Enemys.Add(Step2.transform.GetChild(j).gameObject);
					}
				}else if(IsStep2 && Current==6 &&!IsComplete){
					IsComplete=true;
					UpdateText();
					Enemys.Clear();
					anim.Play("Dead");
				}else{
					UpdateText();
					Enemys.RemoveAt(i);
					// Only stage one respawns; stage-two removals just shrink the list.
					if(!IsStep2){
						InitEnemy();
					}
				}
			}
		}
	}
	void OnDestroyParent(){
		Instantiate(Dragonball,transform.position,Dragonball.transform.rotation);
		Destroy(transform.parent.gameObject);
	}

	void InitEnemy(){
		GameObject go = Instantiate(Enemy,InitPosition(),Enemy.transform.rotation)as GameObject;
		Enemys.Add(go);
	}

	//设置敌人出生位置
	Vector2 InitPosition(){
		float x = Random.Range(LeftX,RightX);
		float y = Random.Range(BottomY,TopY);
		return new Vector2(x,y);
	}

	void UpdateText(){
		// Shows progress such as "7/20".
		text.text=Current+"/"+Total;
	}
}

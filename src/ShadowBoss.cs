/*
 * Drives one shadow boss copy. On Start it faces away from the player, fires five ShadowEffect
 * projectiles 0.3 seconds apart and plays Down after CloseDelay. OnDead starts a countdown on the
 * health bar's Time text and destroys the object when the count reaches zero. SetHide and
 * OnDestroy act only from their second call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class ShadowBoss : MonoBehaviour
{
    Animator anim;
    public GameObject EffectSkill;
    float CloseDelay = 3;
    GameObject Player;
    int CountTime = 5;
    Transform healthBar;
    SpriteRenderer sr;
    BoxCollider2D box;
    Transform TimeDown;

    /// <summary>
    /// Outline colours are indexed by CountTime - 1, so counts 4 down to 1 use entries 3 down to 0.
    /// </summary>
    string[] Colors = new string[] { "#FF0000FF", "#00FF4BFF", "#000000FF", "#0056FFFF" };
    int CountDestroy;
    int CountHide;
    bool IsDead;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        healthBar = transform.FindChild("HealthBar");
        TimeDown = healthBar.FindChild("Time");
        Player = GameObject.Find("Player");
        SetBoss();
    }

    void SetBoss()
    {     
        if (Player != null)
        {
            anim.enabled = sr.enabled = box.enabled = true;
            // Negating the player's x scale makes the boss face opposite the player. For example,
            // player scale 1 gives boss scale -1.
            transform.localScale = new Vector2(Player.transform.localScale.x * -1, 1);
            // Multiplying by the boss's own x scale cancels the parent's flip, so the world x
            // scale stays 0.01 and the countdown text isn't mirrored.
            TimeDown.transform.localScale = new Vector3(0.01f * transform.localScale.x, 0.01f);
            StartCoroutine(CreateSkill());
            Invoke("OnClose", CloseDelay);
        }
    }

    IEnumerator CreateSkill()
    {
        for(int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.3f);
            // Spawns one unit in front of the boss. With scale -1 the spawn is at x + 1 and the
            // effect's Speed is 20, so it moves right.
            GameObject g = Instantiate(EffectSkill, new Vector2(transform.position.x +(1*-transform.localScale.x), transform.position.y), EffectSkill.transform.rotation) as GameObject;
            g.transform.localScale = new Vector2(transform.localScale.x * -1, 1);
            g.GetComponent<ShadowEffect>().Speed = 20 * -transform.localScale.x;
        }
    }

    void OnClose()
    {
        if (!IsDead)
        {
            anim.Play("Down");
        }    
    }

    void OnDead()
    {
        if (!IsDead)
        {
            IsDead = true;
            StartCoroutine(CountTimeDown());
        }       
    }

    void SetHide()
    {
        CountHide += 1;
        if (CountHide >= 2)
        {
            box.enabled = false;
            healthBar.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        CountDestroy += 1;
        if (CountDestroy >= 2)
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator CountTimeDown()
    {
        TimeDown.gameObject.SetActive(true);
        Text TextTime = TimeDown.GetComponent<Text>();
        while(true)
        {
            yield return new WaitForSeconds(0.4f);
            CountTime -= 1;
            TextTime.text = CountTime.ToString();
            if (CountTime != 0)
            {
                // CountTime is between 1 and 4 here, which stays inside the four Colors entries.
                TextTime.GetComponent<Outline>().effectColor = Library.HexColor(Colors[CountTime - 1]);
            } 
            if(CountTime == 0)
            {
                break;
            }
        }
        Destroy(this.gameObject);
    }

    void ShowHealthBar()
    {
        healthBar.gameObject.SetActive(true);
    }
}

/*
 * Level-select panel with pages of ten buttons. TOTAL_BUTTON is the highest level number on the
 * current page (10 on page 1, 20 on page 2), and Next/Back shift it by 10 before redrawing button
 * art from stored stars and progress and relabelling the buttons. Picking a playable level plays
 * the close animation. The second ClosePage call then hides the panel, and if a level was picked
 * it shows the loading object, destroys the banner and loads the scene "level" plus the number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {
	public GameObject[] pages;
	public Sprite pagehide;
	public Sprite pageshow;
	public Sprite inext;
	public Sprite iback;
	public Sprite inext1;
	public Sprite iback1;
	// COUNT 
	public int TOTAL_PAGE = 2;
	public int CURRENT_PAGE = 1;
	public int TOTAL_BUTTON = 10;
	int current_level = 1;
	Animator ani;
	int Count;
	bool IsPlay;
	int level = 1;
	// Display Star 
	public Sprite Level1Star;
	public Sprite Level2Star;
	public Sprite Level3Star;
	public Sprite levellock;
	public GameObject loading;
	void Start ()
	{
		
		this.ani = GetComponent<Animator>();
		this.SetLevelInfomation();

		this.infoUpdate = GameObject.Find ("infoupdate");
	}

	void SetLevelInfomation ()
	{	
		int level = Library.GetLevel();
		this.current_level = level;
		// The page covers TOTAL_BUTTON - 9 to TOTAL_BUTTON. For example, 20 covers levels 11 to
		// 20, drawn on children 1 to 10 through Count.
		int M = this.TOTAL_BUTTON - 9;
		int Count = 0;
		for (int i = M; i < (this.TOTAL_BUTTON + 1); i++)
		{
			Count++;
			GameObject temp_obj = this.gameObject.transform.GetChild(Count).gameObject;
			temp_obj.transform.GetChild(1).gameObject.SetActive(false);
			Image temp_image = temp_obj.GetComponent<Image>();
			// Stars choose the sprite. With no stars, the level equal to Library.GetLevel() gets a
			// tint and no overlay, while every other starless level activates its second child.
			int stars = Library.GetStar(i);
			

			temp_image.color = Library.HexColor("#FFFFFFFF");
			
			if (stars == 1)
			{
				temp_image.sprite = Level1Star;
			}
			else if (stars == 2)
			{

				temp_image.sprite = Level2Star;
			}
			else if (stars == 3)
			{

				temp_image.sprite = Level3Star;
			}
			else 
			{
				

				if (i == Library.GetLevel())
				{
					temp_image.color = Library.HexColor("#A3FF10FF");
					temp_image.sprite = levellock;
				}else 
				{
					temp_obj.transform.GetChild(1).gameObject.SetActive(true);
					temp_image.sprite = levellock;
				}
			}
		}
	}

	public void OnPlayLevel (int level)
	{
		// Turns the button's 1 to 10 argument into a level number. For example, button 3 on page 2
		// gives 3 + 20 - 10 = 13.
		level = level + this.TOTAL_BUTTON - 10;
		
		// Levels beyond saved progress do nothing. Levels beyond Library.currentLevel show the
		// info text instead of playing.
		if (level <= this.current_level)
		{
			if (level <= Library.currentLevel)
			{
				this.level = level;
				this.ani.SetTrigger("Close");
				this.IsPlay = true;
			}
			else
			{
				this.ShowInfoUpdate();
			}
			
		}
	}

	public void OnClose ()
	{
		this.ani.SetTrigger("Close");
	}

	public void Next ()
	{
		Transform trans_next = this.transform.FindChild("Next");
		Transform trans_back = this.transform.FindChild("Back");
		
		// On the last page, Next shows the info text instead of paging.
		if (this.TOTAL_PAGE > this.CURRENT_PAGE)
		{
			this.CURRENT_PAGE++;
			this.TOTAL_BUTTON+=10;


			trans_next.GetComponent<Image>().sprite = this.inext;
			trans_back.GetComponent<Image>().sprite = this.iback1;
			this.SetLevelInfomation();
		}
		else
		{	
			this.ShowInfoUpdate();
		}
		// The last page gets inext1 as the next-button sprite.
		if (this.TOTAL_PAGE == this.CURRENT_PAGE)
		{
			trans_next.GetComponent<Image>().sprite = this.inext1;
		}
		this.HandlePage();
	}

	public void Back ()
	{
		Transform trans_next = this.transform.FindChild("Next");
		Transform trans_back = this.transform.FindChild("Back");
		if (this.CURRENT_PAGE > 1)
		{
			this.CURRENT_PAGE--;
			this.TOTAL_BUTTON-=10;
			trans_back.GetComponent<Image>().sprite = this.iback1;
			trans_next.GetComponent<Image>().sprite = this.inext;
			this.SetLevelInfomation();
		}

		// The first page gets iback as the back-button sprite.
		if (this.CURRENT_PAGE == 1)
		{
			trans_back.GetComponent<Image>().sprite = this.iback;
		}
	
		this.HandlePage();

	}
	void HandlePage ()
	{
		for (int i = 0; i < this.pages.Length; i++)
		{
			Image img = this.pages[i].GetComponent<Image>();
			// Only the indicator at CURRENT_PAGE - 1 shows pageshow, and each indicator is resized
			// to its new sprite.
			if (i == this.CURRENT_PAGE - 1)
			{
				img.sprite = this.pageshow;
				img.SetNativeSize();
			}
			else
			{
				img.sprite = this.pagehide;
				img.SetNativeSize();
			}
			
		}
		
		
		// Labels buttons 1 to 10 as M + i. For example, TOTAL_BUTTON 20 gives labels 11 to 20.
		int M = this.TOTAL_BUTTON - 10;
		for (int i = 1; i < 11; i++)
		{
			GameObject button = this.transform.GetChild(i).gameObject;
			Text text = button.transform.GetChild(0).GetComponent<Text>();
			text.text = (M + i).ToString();
		}
	}
	GameObject infoUpdate;
	Coroutine Wait;
	public void ShowInfoUpdate ()
	{
		
		this.infoUpdate.GetComponent<Text>().enabled = true;
		// Restarts the one-second hide timer, so repeated taps keep the text up a full second
		// after the last one.
		if (this.Wait != null)
		{
			StopCoroutine(this.Wait);
		}

		this.Wait = StartCoroutine(WaitClose());
		
	}

	IEnumerator WaitClose ()
	{
		yield return new WaitForSeconds (1.0f);
		this.infoUpdate.GetComponent<Text>().enabled = false;
	}

	/// <summary>
	/// Acts only on the second call, then resets the counter to 0.
	/// </summary>
	public void ClosePage() {
		this.Count++;
		if (this.Count == 2)
		{
			this.gameObject.SetActive(false);
			this.infoUpdate.GetComponent<Text>().enabled = false;
			this.Count = 0;
			if (IsPlay)
			{
				this.loading.SetActive(true);
				// The banner is read from the ADS component on the "Admob" object and destroyed
				// before the scene load when present.
				GoogleMobileAds.Api.BannerView banner  = GameObject.Find ("Admob").GetComponent<ADS>().bannerView;
				if (banner != null)
				{
					banner.Destroy();
				}
				SceneManager.LoadScene("level" + level);
			}
		}
	}
}

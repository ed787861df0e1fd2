/*
 * Character shop. Each child of Shop is an entry whose second child holds a price label and a lock
 * image. Ownership comes from Library.Getowned, with character 0 always owned. The selected
 * character shows "Used", other owned ones "Use", and unowned ones keep their price. Purchases go
 * through the warning panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Store : MonoBehaviour {
	public Text Coins;
	public Sprite OwnedButton;
	public Sprite BuyButton;
	public GameObject Shop;
	public GameObject Warning;
	Animator ani;
	int Count;
	void Start () {
		this.ani = GetComponent<Animator>();
		this.UpdateTotalCoins();
		this.StateCharacters();
	}
	void OnEnable ()
	{	
		if (this.Coins != null)
		{
			this.UpdateTotalCoins();
		}
	}
	void UpdateTotalCoins () {
		this.Coins.text = Library.GetCoins().ToString() + "$";
	}

	void StateCharacters ()
	{
		for (var i = 0; i < this.Shop.transform.childCount; i++)
		{
			GameObject children = this.Shop.transform.GetChild(i).gameObject;
			Text cost = children.transform.GetChild(1).GetChild(0).GetComponent<Text>();
			Image icon = children.transform.GetChild(1).GetComponent<Image>();
			GameObject lockImg =  children.transform.GetChild(1).GetChild(1).gameObject;
			if (this.GetState (i) == 1)
			{
				lockImg.SetActive (false);
			}
			if (i == Library.GetCharacter())
			{ 
				icon.sprite = this.OwnedButton;
				cost.text = "Used";
			}else 
			{
				icon.sprite = this.BuyButton;
				if (this.GetState (i) == 1)
				{
					cost.text = "Use";
				}
			}
			
		}
	}
 
	public void HanleClick (int index)
	{
		if (Library.GetCharacter() != index)
		{
			if (this.GetState(index) == 1)
			{
				Library.SetCharacter(index);
				this.StateCharacters();
			}
			else
			{	
				// The price is parsed from the entry's label, so an unowned entry's label must
				// hold a plain integer. Owned entries never reach this branch.
				var cost = int.Parse(this.Shop.transform.GetChild(index).GetChild(1).GetChild(0).GetComponent<Text>().text.ToString());
				// Only affordable characters open the confirmation; otherwise the click does
				// nothing.
				if (cost <= Library.GetCoins())
				{
					this.Warning.SetActive(true);
					this.Warning.GetComponent<Warning>().Message ("Do you really want to buy ?","buy",cost,index) ;
				}
			}
		}
	}
	public void Buy () {
		this.UpdateTotalCoins();
		this.StateCharacters();
	}




	int GetState (int i)
	{
		// Storage is read 1-based (character i uses i + 1), and index 0 is forced to owned.
		int state = Library.Getowned(i+1);
		if (i == 0)
		{
			state = 1;
		}
		return state;
	}
	
	public void Close ()
	{
		this.ani.SetTrigger("Close");
	}

	/// <summary>
	/// Hides the shop on the second call, then resets the counter.
	/// </summary>
	public void ClosePage ()
	{
		this.Count++;
		if (this.Count == 2)
		{
			this.gameObject.SetActive(false);
			this.Count = 0;
		}

	}
}

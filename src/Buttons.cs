/*
 * Main-menu button handlers. Each one opens one panel, but only while none of the five panels
 * (play select, store, warning, credit, upgrade) is active, so panels never stack.
 */
using UnityEngine;

public class Buttons : MonoBehaviour
{
	public GameObject playSelect;

	public GameObject Store;
	public GameObject Warning;
	public GameObject Credit;
	public GameObject upgrade;
	/// <summary>
	/// True only when all five panel objects are inactive. Every handler checks this before opening
	/// anything.
	/// </summary>
	bool IsAction ()
	{
		if (!this.Store.activeSelf && !this.playSelect.activeSelf && !this.Warning.activeSelf && !this.Credit.activeSelf && !this.upgrade.activeSelf)
		{
			return true;
		}else {
			return false;
		}
	}
	public void OnPlay ()
	{
		if (this.IsAction())
		{
			this.playSelect.SetActive(true);
		}
	}
	public void OnUpgrade ()
	{
		if (this.IsAction())
		{
			this.upgrade.SetActive(true);
			// Refreshes the upgrade panel's contents right after it becomes visible.
			this.upgrade.GetComponent<Upgrade>().UpdateAll();
		}
	}

	public void OnStore ()
	{
		
		if (this.IsAction())
		{
			this.Store.SetActive(true);
		}
	}

	public void OnCredit ()
	{
		
		if (this.IsAction())
		{
			this.Credit.SetActive(true);
		}
	}
	public void OnExit ()
	{
		if (this.IsAction())
		{
			this.Warning.SetActive(true);
			// The warning panel receives the prompt text and a "quit" tag.
			this.Warning.GetComponent<Warning>().Message ("Do you really want to quit ?","quit") ;
		}
	}
}

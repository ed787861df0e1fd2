/*
 * Credit panel: CloseGUI fires the "Close" animator trigger, and ClosePage hides the menu object.
 */
using UnityEngine;

public class Credit : MonoBehaviour {
	public GameObject Menu;
	private int Count;
	private Animator ani;
	void Start ()
	{
		this.ani = GetComponent<Animator>();
	}
	public void ShowGUI ()
	{
		Menu.SetActive(true);
	}

	public void CloseGUI ()
	{
		this.ani.SetTrigger("Close");
	}

	/// <summary>
	/// Menu is hidden only on the second call, after which the counter resets to 0.
	/// </summary>
	void ClosePage ()
	{
		this.Count++;
		if (this.Count >= 2)
		{
			Menu.SetActive(false);
			this.Count = 0;
		}

	}
}

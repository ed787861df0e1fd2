/*
 * Swaps an on-screen d-pad sprite and animation to match whichever of W, A, S, D is held, checked
 * in A, D, W, S priority order. It shows the d-pad only while the pause button's first child image
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class DPad : MonoBehaviour {

	public Sprite Default;
	public Sprite Left;
	public Sprite Right;
	public Sprite Top;
	public Sprite Bottom;
	Image UI;
	Animator anim;
	bool IsDefault;
	Image child;
	int index;
	void Start ()
	{
		this.UI = GetComponent<Image>();
		this.anim = GetComponent<Animator>();
		this.child = GameObject.Find("Pause-Button").transform.GetChild (0).GetComponent<Image>();
	}
	
	void Update ()
	{
		// The index check stops SetImage, and so the "Dpad Up" animation, from restarting every
		// frame while the same key stays held.
		if (ControlFreak2.CF2Input.GetKey(KeyCode.A))
		{
			if (this.index != 1)
			{
				this.SetImage(this.Left,1);
			}
		} 
		else if (ControlFreak2.CF2Input.GetKey(KeyCode.D))
		{
			if (this.index != 2)
			{
				this.SetImage(this.Right,2);
			}
		}
		else if (ControlFreak2.CF2Input.GetKey(KeyCode.W))
		{
			if (this.index != 3)
			{
				this.SetImage(this.Top,3);
			}
		}
		else if (ControlFreak2.CF2Input.GetKey(KeyCode.S))
		{
			if (this.index != 4)
			{
				this.SetImage(this.Bottom,4);
			}
		}
		else
		{
			// IsDefault starts false, so the first frame with no key held switches to the default
			// sprite.
			if (!IsDefault)
			{
				this.SetImage(this.Default,0,true);
			}
			
		}
		
		
		this.UI.enabled = this.child.enabled;
	}
	/// <summary>
	/// Index 0 with isDefault true is the released state; every key index plays "Dpad Up" instead.
	/// </summary>
	void SetImage (Sprite sprite,int index = 0,bool isDefault = false)
	{
		this.index = index;
		if (isDefault)
		{
			IsDefault = true;
			this.anim.Play("Dpad Down");
		}else {
			IsDefault = false;
			this.anim.Play("Dpad Up");
		}
		this.UI.sprite = sprite;
	}
}

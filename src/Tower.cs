/*
 * Base for the towers: Start caches the range sprite's height as FireRange, along with the shared
 * InRangeTarget set and the animator. Update refreshes the player-selected target and refills
 * Cooling. Subclasses call base.Start and base.Update first, treat Cooling at 1 as ready, and
 * reset it to 0 when they shoot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tower : MonoBehaviour {
	public int PriceBuy;
	public int PriceSell;
	public GameObject NextLevel;
	public GameObject TowerBullet;
	public float Rate;
	public AudioClip Shot;
	protected float Cooling = 1;
	protected GameObject TargetHurtable;
	protected int FireRange;
	protected tk2dSpriteAnimator Animator;
	protected HashSet<GameObject> InRangeTarget;
	protected Transform Img;

	// Use this for initialization
	public virtual void Start () {
		// With a child named Tower, the range and animator are looked up under it; otherwise they
		// are looked up directly under the tower. Only the first Range-tagged child is used.
		Img = this.transform.FindChild("Tower");
		if(Img!=null)
		{
			for(int i = 0;i<Img.childCount;i++)
			{
				Transform child = Img.GetChild (i);
				if(child.tag == "Range")
				{
					FireRange = (int)child.GetChild(0).GetComponent<tk2dSprite>().GetBounds().size.y;
					InRangeTarget = child.GetComponent<FireRange>().InRangeTarget;
					Animator = Img.GetComponent<tk2dSpriteAnimator>();
					break;
				}
			}
		}
		else
		{
			for(int i = 0;i<this.transform.childCount;i++)
			{
				Transform child = this.transform.GetChild (i);
				if(child.tag == "Range")
				{
					FireRange = (int)child.GetChild(0).GetComponent<tk2dSprite>().GetBounds().size.y;
					InRangeTarget = child.GetComponent<FireRange>().InRangeTarget;
					Animator = this.GetComponent<tk2dSpriteAnimator>();
					break;
				}
			}
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(GameCtrl.GameCtrlObj.SelectedTag!=null && GameCtrl.GameCtrlObj.SelectedTag)
		{
			// The parent of the selected marker becomes the preferred target.
			TargetHurtable = GameCtrl.GameCtrlObj.SelectedTag.transform.parent.gameObject;
		}
		else
		{
			TargetHurtable = null;
		}
		if(Cooling<1)
		{
			float Ratio = 1;
			for(int j = 0;j<this.transform.childCount;j++)
			{
				Transform c = this.transform.GetChild(j);
				if(c.tag=="FastAttackBuff")
				{
					Ratio = c.GetComponent<FastAttackBuff>().FastAttackRatio;
					break;
				}
			}
			// For example, Rate 2 with a 1.5 buff refills from 0 in about a third of a second. Any
			// overshoot is clamped back to 1 on the next frame.
			Cooling += Rate*Time.deltaTime*Ratio;
		}
		else
		{
			Cooling = 1;
		}
	}


}

/*
 * Skill effect driven by one Timer: the bar grows across the screen for 0.7 s, then is mirrored at
 * the right edge and shrinks for 0.7 s, while pad and logo scale in from 0.6 to 1.2 s and the pad
 * spins until 2 s. After 2 s a BuffPrefab copy carrying LiveTime is parented to the Avatar found
 * in the scene, at the prefab's x and y and the buff depth, and this object destroys itself.
 */
using UnityEngine;

public class DamageUp : MonoBehaviour
{
	public GameObject BuffPrefab;
	
	private Transform Bar;
	private Transform Pad;
	private Transform Logo;
	private float Timer = 0;
	internal float LiveTime;
	
	private bool Rotate = true;
	/// <summary>
	/// Degrees per second; over the 0.8 s spin phase the pad turns about 57.6 degrees clockwise.
	/// </summary>
	private float RotateSpeed = -72;
	
	void Start ()
	{
		Bar = transform.FindChild("Bar");
		Pad = transform.FindChild("Pad");
		Logo = transform.FindChild("Logo");
		
		Pad.localScale = Vector3.zero;
		Logo.localScale = Vector3.zero;
	}
	
	void Update ()
	{
		Timer += Time.deltaTime;
		
		if (Timer <= 0.7)
		{
			// 横向移动状态栏
			float rate = Timer / 0.7f;
			tk2dSlicedSprite sprite = Bar.GetComponent<tk2dSlicedSprite>();
			sprite.dimensions = new Vector2(Define.ScreenX * rate, sprite.dimensions.y);
		}
		else if (Timer > 0.7f && Timer <= 1.4f)
		{
			Bar.position = new Vector3(Define.ScreenX, Bar.position.y, Bar.position.z);
			if (Rotate)
			{
				// The Rotate flag makes this half turn happen only once; x 180 plus z 180 equals a
				// half turn about y, which mirrors the bar.
				Bar.Rotate(180, 0, 180);
				Rotate = false;
			}
			float rate = (1.4f - Timer) / 0.7f;
			tk2dSlicedSprite sprite = Bar.GetComponent<tk2dSlicedSprite>();
			sprite.dimensions = new Vector2(Define.ScreenX * rate, sprite.dimensions.y);
		}
		else if (Timer > 1.4f)
		{
			Bar.gameObject.SetActive(false);
		}
		
		if (Timer > 0.6f && Timer <= 1.2f)
		{
			// 生成技能标志
			float rate = (Timer - 0.6f) / 0.6f;
			Pad.localScale = new Vector3(rate, rate, 1);
			Logo.localScale = new Vector3(rate, rate, 1);
		}
		else if (Timer > 1.2f && Timer <= 2)
		{
			// 销毁技能标志
			Logo.gameObject.SetActive(false);
			Pad.Rotate(0, 0, Time.deltaTime * RotateSpeed);
		}
		else if (Timer > 2)
		{
			Pad.gameObject.SetActive(false);
			
			Avatar T = FindObjectOfType(typeof(Avatar)) as Avatar;
			GameObject go = Instantiate(BuffPrefab) as GameObject;
			go.GetComponent<Buff>().LiveTime = LiveTime;
			Vector3 V3 = new Vector3(BuffPrefab.transform.position.x, BuffPrefab.transform.position.y, Define.BuffFloatZ);
			Transform TransTemp = go.transform;
			TransTemp.parent = T.transform;
			TransTemp.localPosition = V3;
			
			Destroy(this.gameObject);
		}
	}
}

/*
 * Skill effect whose Timer sweeps a bar across and back over 1.4 s, grows pad and logo from 0.6 to
 * 1.2 s, then fades them while the pad swells to double size until 2 s. After 2 s each Enemy found
 * in the scene gets a DebuffPrefab copy carrying LiveTime, and the effect destroys itself.
 * TangTang's second skill spawns it and sets LiveTime from its skill data.
 */
using UnityEngine;

public class StopEnemy : MonoBehaviour
{
	public GameObject DebuffPrefab;	
	
	private Transform Bar;
	private Transform Pad;
	private Transform Logo;
	private float Timer = 0;
	internal float LiveTime;
	
	private bool Rotate = true;
	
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
			float rate = (Timer - 1.2f) / 0.8f;
			Pad.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1 - rate);
			Logo.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1 - rate);
			Pad.localScale = new Vector3(1 + rate, 1 + rate, 1);
		}
		else if (Timer > 2)
		{
			Enemy[] AllEnemy = FindObjectsOfType<Enemy>();
			// The offset is the same for every enemy, so it is computed once; only enemies present
			// at 2 s are affected.
			Vector3 V3 = new Vector3(DebuffPrefab.transform.position.x, DebuffPrefab.transform.position.y, Define.DebuffFloatZ);
			foreach (Enemy eachEnemy in AllEnemy)
			{
				GameObject go = Instantiate(DebuffPrefab) as GameObject;
				go.GetComponent<Buff>().LiveTime = LiveTime;
				Transform T = go.transform;
				T.parent = eachEnemy.transform;
				T.localPosition = V3;
			}
			Destroy(this.gameObject);
		}
	}
}

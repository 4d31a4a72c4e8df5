/*
 * Tower build button. Start reads PriceBuy from the ConstructTower prefab and shows it in three
 * digits. A click with enough coins spends them, spawns the tower at the grandparent's x/y at
 * Define.TowerZ, removes the grandparent and counts the build. Otherwise it opens the buy-gold
 * tip.
 */
using UnityEngine;
using Gameplay;

public class Construct : MonoBehaviour 
{
	public GameObject ConstructTower;
	public string TowerIcon;
	public AudioClip Build;
	private Tower TowerPrefab;
	void Start () 
	{
		TowerPrefab = ConstructTower.GetComponent<Tower>();
		tk2dSpriteAnimator[] animators = new tk2dSpriteAnimator[3];
		Gameplay.Util.GetNumberAnimator(animators, transform, "CoinsNumber");
		Gameplay.Util.FillNumber(animators, TowerPrefab.PriceBuy, Gameplay.Util.FillType.AlignRight);
		GetComponent<tk2dUIItem>().OnClick += OnClicked;
	}
	
	private void OnClicked()
	{
		if(TowerPrefab.PriceBuy <= GameCtrl.GameCtrlObj.Coins)
		{
			if(Global.GlobalObj.Effect)
				AudioSource.PlayClipAtPoint(Build, Vector3.zero);
			
			GameCtrl.GameCtrlObj.Coins -= TowerPrefab.PriceBuy;
			GameObject go = (GameObject)Instantiate(ConstructTower);
			go.transform.position = new Vector3(transform.parent.parent.position.x, transform.parent.parent.position.y, Define.TowerZ);
			// The tower's position was taken from the grandparent before it is destroyed.
			Destroy(transform.parent.parent.gameObject);
			Global.GlobalObj.BuildTower++;
		}
		else
		{
			Instantiate(GlobalPrefab.GlobalPrefabObj.TipsBuyGoldDialogPrefab);
		}
	}
}

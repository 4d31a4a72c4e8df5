/*
 * A scene object holding prefab references that other scripts reach through the static
 * GlobalPrefabObj, and playing background music from its required AudioSource. Only the first
 * instance to wake becomes GlobalPrefabObj.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GlobalPrefab : MonoBehaviour
{
    public GameObject PleaseWaitDialogPrefab;
    public GameObject StartTimerDialogPrefab;
    public GameObject LevelMenuDialogPrefab;
    public GameObject TipsBuyGoldDialogPrefab;
    public GameObject TipsBuyDiamondDialogPrefab;
    public GameObject ExchangeCoinsDialogPrefab;
    public GameObject LevelEndDialogPrefab;
    public GameObject TowerIntroduceDialogPrefab;
    public GameObject DailyRewardDialogPrefab;
    public GameObject ExchangeHeartDialogPrefab;
    public GameObject ExpendHeartDialogPrefab;
    public GameObject BuyDiamondDialogPrefab;
    public GameObject PaymentDialogPrefab;

    public GameObject SelectedTagPrefab;
    public GameObject SelectedGroundPrefab;
    public GameObject TowerUIPrefab;
    public GameObject CanNotClickPrefab;

    public GameObject IncomePrefab;

    public GameObject AvatarShadowPrefab;

    public GameObject EnemyHurtPrefab;

    public GameObject SpawnEffect;
    public GameObject DieEffect;
    public GameObject LevelUpEffect;

    public static GlobalPrefab GlobalPrefabObj;

    void Awake () {
      if (GlobalPrefabObj == null) {
        GlobalPrefabObj = this;
      }
    }

    /// <summary>
    /// Polls the Music setting each frame, starting the clip when enabled and idle and stopping it
    /// when disabled.
    /// </summary>
    void Update() {
      if (Global.GlobalObj.Music) {
        if (!audio.isPlaying) {
          audio.Play();
        }
      } else if (audio.isPlaying) {
        audio.Stop();
      }
    }
}

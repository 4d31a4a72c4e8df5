/*
 * Runs the title screen: the start button leads to the Map scene through the Loading scene, and on
 * Android the SDK's account buttons are shown only where the SDK reports support. Update polls a
 * shared callback object while StartStatus names the SDK reply awaited, acts on its result code
 * once and then clears the object so it is not handled twice.
 */
using UnityEngine;
using Newtonsoft.Json;

public class GameStart : MonoBehaviour {
  private enum Status {
    None,
    WaitingInit,
    WaitingSwitchAccount,
  }

  private ModalDialog Dialog;
  /// <summary>
  /// Which SDK reply is expected next; in None a callback is consumed without action.
  /// </summary>
  private Status StartStatus;

  // Use this for initialization
  void Start() {
    Time.timeScale = 1;

    StartStatus = Status.None;

    Transform ButtonTransform = transform.Find("/Background");

    ButtonTransform.FindChild("Start").GetComponent<tk2dUIItem>().OnClick += OnStartClick;

    if (Application.platform != RuntimePlatform.Android) {
      StartStatus = Status.None;
      ButtonTransform.FindChild("SwitchAccount").gameObject.SetActive(false);
      ButtonTransform.FindChild("ShowUserCenter").gameObject.SetActive(false);
      ButtonTransform.FindChild("ShowAppBBS").gameObject.SetActive(false);
    } else {
      // On Android the SDK init result is awaited before anything else is handled.
      StartStatus = Status.WaitingInit;

      if (UnionSDK.hasSwitchAccount()) {
        ButtonTransform.FindChild("SwitchAccount").GetComponent<tk2dUIItem>().OnClick += OnSwitchAccountClick;
      } else {
        ButtonTransform.FindChild("SwitchAccount").gameObject.SetActive(false);
      }

      if (UnionSDK.hasUserCenter()) {
        ButtonTransform.FindChild("ShowUserCenter").GetComponent<tk2dUIItem>().OnClick += OnShowUserCenterClick;
      } else {
        ButtonTransform.FindChild("ShowUserCenter").gameObject.SetActive(false);
      }

      if (UnionSDK.hasAppBBS()) {
        ButtonTransform.FindChild("ShowAppBBS").GetComponent<tk2dUIItem>().OnClick += OnShowAppBBSClick;
      } else {
        ButtonTransform.FindChild("ShowAppBBS").gameObject.SetActive(false);
      }
    }
  }

  // Update is called once per frame
  void Update() {
    if (Application.platform != RuntimePlatform.Android) {
      return;
    }
    
    if (ModalDialog.SavedDialogStatus.Count > 0) {
      return;
    }

    if (UnionSDKCallBackClz.UnionSDKCallbackObj != null) {
      if (StartStatus == Status.WaitingInit) {
        StartStatus = Status.None;

        // Json.NET reads integers as long, hence the cast before comparing with the operation
        // codes.
        long code = (long)UnionSDKCallBackClz.UnionSDKCallbackObj["code"];
		switch (code) {
		// Init success opens the payment dialog in login mode when the SDK has a login; any other
		// init code quits the app.
		case (int)OPERATE_CODE.CODE_INIT_SDK_SUCCESS:
            if (UnionSDK.hasLogin()) {
              Dialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.PaymentDialogPrefab)).GetComponent<ModalDialog>();
              Dialog.Property["PaymentStatus"] = Payment.Status.LOGIN;
            }
			break;
		default:
		  Application.Quit();
          break;
        }
      } else if (StartStatus == Status.WaitingSwitchAccount) {
        StartStatus = Status.None;

        long code = (long)UnionSDKCallBackClz.UnionSDKCallbackObj["code"];
        // A failed switch leaves the screen as it is.
        switch (code) {
        case (int)OPERATE_CODE.CODE_SWITCH_ACCOUNT_SUCCESS:
          Dialog = ((GameObject)Instantiate(GlobalPrefab.GlobalPrefabObj.PaymentDialogPrefab)).GetComponent<ModalDialog>();
          Dialog.Property["PaymentStatus"] = Payment.Status.LOGIN;
          break;
        default:
          break;
        }
      }

      // Cleared after every callback, including one arriving while StartStatus is None.
      UnionSDKCallBackClz.UnionSDKCallbackObj = null;
    }
  }

  /// <summary>
  /// The Loading scene reads Loading.LoadingScene in its Start and loads Map asynchronously.
  /// </summary>
  private void OnStartClick() {
    Loading.LoadingScene = "Map";
    Application.LoadLevel("Loading");
  }

  private void OnSwitchAccountClick() {
    // The stale callback is cleared first so Update reacts only to the switch reply.
    UnionSDKCallBackClz.UnionSDKCallbackObj = null;
    StartStatus = Status.WaitingSwitchAccount;
    UnionSDK.doSwitchAccount();
  }

  private void OnShowUserCenterClick() {
    UnionSDK.doShowUserCenter();
  }

  private void OnShowAppBBSClick() {
    UnionSDK.doShowAppBBS();
  }
}

using System;

using UnityEngine;

/// <summary>
/// Intermediate scene; the caller sets LoadingScene before loading it.
/// </summary>
public class Loading : MonoBehaviour {
  public static String LoadingScene;
	
	// Use this for initialization
	void Start () {
    Application.LoadLevelAsync(LoadingScene);
	}
}

/*
 * On click, instantiates the Dialog prefab assigned in the inspector.
 */
using UnityEngine;

public class ButtonOpenDialog : MonoBehaviour 
{
	public GameObject Dialog;
	private void Start () 
	{	
		GetComponent<tk2dUIItem>().OnClick += ButtonOpenDialog_OnClick;
	}
	
	private void ButtonOpenDialog_OnClick ()
	{
		Instantiate(Dialog);
	}
}

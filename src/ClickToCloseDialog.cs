/*
 * When clicked, closes the ModalDialog found on this object's grandparent.
 */
using UnityEngine;

public class ClickToCloseDialog : MonoBehaviour 
{
	private void Start () {
		GetComponent<tk2dUIItem>().OnClick += ClickToCloseDialog_OnClick;
	}
	
	private void ClickToCloseDialog_OnClick ()
	{
		transform.parent.parent.GetComponent<ModalDialog>().DestoryDialog();
	}

}

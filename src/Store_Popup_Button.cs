/*
 * Shows a popup with the configured title, text and style whenever the sibling tap button is
 * pressed. The defaults give a help-style placeholder message.
 */
using System;
using UnityEngine;

[Serializable]
public class Store_Popup_Button : MonoBehaviour
{
	public string MsgTitle;
	public string MsgText;
	public PopupMgrStyle Style;

	public Store_Popup_Button()
	{
		MsgTitle = "help";
		MsgText = "My Message Here";
		Style = PopupMgrStyle.help;
	}

	public virtual void Awake()
	{
		button_generic_tap button = GetComponent<button_generic_tap>();
		button.SetDelegate(new CallableAction(OnPress));
	}

	public virtual void OnPress()
	{
		PopupMgr.ShowPopup(MsgTitle, MsgText, Style);
	}

	public virtual void Main()
	{
	}
}

/*
 * When the sibling button_generic_tap reports a tap, shows a popup built from MsgTitle, MsgText
 * and Style, whose defaults the constructor sets.
 */
using System;
using UnityEngine;

[Serializable]
public class button_help_popup : MonoBehaviour
{
    public string MsgTitle;
    public string MsgText;
    public PopupMgrStyle Style;

    public button_help_popup()
    {
        MsgTitle = "help";
        MsgText = "My Message Here";
        Style = PopupMgrStyle.help;
    }

    public virtual void Awake()
    {
        // OnPress is registered in Awake, so this component must sit on the same object as a
        // button_generic_tap.
        button_generic_tap button = gameObject.GetComponent<button_generic_tap>();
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

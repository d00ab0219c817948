/*
 * Polls ButtonUtil.State on hitObject each frame and, on release, opens a fixed web address
 * through Application.OpenURL.
 */
using System;
using UnityEngine;

[Serializable]
public class button_gotohs : MonoBehaviour
{
    public GameObject hitObject;

    public PackedSprite sprite;

    public button_gotohs()
    {
    }

    public virtual void Awake()
    {
    }

    public virtual void Update()
    {
        int buttonState = ButtonUtil.State(hitObject);
        if (buttonState == ButtonUtil.BUTTON_RELEASED)
        {
            Application.OpenURL("http://www.moon-game.example/");
        }
    }

    public virtual void Main()
    {
    }
}

using System;
using UnityEngine;

[Serializable]
public class button_gotohs : MonoBehaviour
{
    public GameObject hitObject;

    public PackedSprite sprite;

    public button_gotohs()  //Class constructor.
    {
    }

    public virtual void Awake()  //Returns void.
    {
    }

    public virtual void Update()  //Returns void.
    {
        int buttonState = ButtonUtil.State(hitObject);
        // Acts only on the released state. Press and abort give no sprite feedback here.
        if (buttonState == ButtonUtil.BUTTON_RELEASED)
        {
            Application.OpenURL("http://www.moon-game.example/");
        }
    }

    public virtual void Main()  //Returns void.
    {
    }
}

/*
 * Polls ButtonUtil.State on hitObject each frame and switches the sprite to its "Push" animation
 * on a press, and back to "Unpush" when the press is aborted.
 */
using System;
using UnityEngine;

[Serializable]
public class button_next_level : MonoBehaviour
{
    public GameObject hitObject;

    public PackedSprite sprite;

    public button_next_level()
    {
    }

    public virtual void Awake()
    {
    }

    public virtual void Update()
    {
        int buttonState = ButtonUtil.State(hitObject);
        if (buttonState == ButtonUtil.BUTTON_PRESSED)
        {
            sprite.StopAnim();
            sprite.PlayAnim("Push");
        }
        else if (buttonState == ButtonUtil.BUTTON_ABORTED)
        {
            sprite.StopAnim();
            sprite.PlayAnim("Unpush");
        }
        else if (buttonState == ButtonUtil.BUTTON_RELEASED)
        {
        }
    }

    public virtual void Main()
    {
    }
}

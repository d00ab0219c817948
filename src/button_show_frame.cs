/*
 * Polls ButtonUtil.State on hitObject each frame, playing the sprite's "Push" animation on a press
 * and "Unpush" when the press is aborted.
 */
using System;
using UnityEngine;

[Serializable]
public class button_show_frame : MonoBehaviour
    {
        private RaycastHit hit;
        
        public GameObject hitObject;
        
        public PackedSprite sprite;
        
        public button_show_frame()
        {
        }
        
        public virtual void Awake()
        {
        }
        
        public virtual void Update()
        {
            // The state is read once, so at most one branch runs per frame.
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

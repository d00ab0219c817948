/*
 * Polls ButtonUtil.State on hitObject each frame, animating the sprite "Push" on a press and
 * "Unpush" on an abort; a release resets it to "Unpush" and plays "tutorial.mp4" through
 * MovieUtils.
 */
using System;
using UnityEngine;

[Serializable]
public class button_tutorial : MonoBehaviour
    {
        public GameObject hitObject;
        
        public PackedSprite sprite;
        
        public button_tutorial()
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
                // A release resets the sprite as well as starting the movie, so no pushed frame is
                // left behind.
                sprite.StopAnim();
                sprite.PlayAnim("Unpush");
                MovieUtils.Play("tutorial.mp4", true);
            }
        }
        
        public virtual void Main()
        {
        }
    }

/*
 * Polls ButtonUtil.State on hitObject each frame, animating the sprite "Push" on a press and
 * "Unpush" on an abort; a release starts the intro movie through startmovie and then returns the
 * sprite to "Unpush".
 */
using System;
using UnityEngine;

[Serializable]
public class button_play_intro : MonoBehaviour
        {
            public GameObject hitObject;
            
            public PackedSprite sprite;
            
            public button_play_intro()
            {
            }
            
            public virtual void Awake()
            {
            }
            
            public virtual void Start()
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
                    // A release both plays the movie and resets the sprite, so the button never
                    // stays on the pushed frame.
                    startmovie();
                    sprite.StopAnim();
                    sprite.PlayAnim("Unpush");
                }
            }
            
            /// <summary>
            /// startmovie is public and virtual, so it can also be called or overridden apart from
            /// a tap.
            /// </summary>
            public virtual void startmovie()
            {
                MovieUtils.Play("intro.mp4", true);
            }
            
            public virtual void Main()
            {
            }
        }

/*
 * Polls ButtonUtil.State on hitObject each frame, animating the sprite "Push" on a press and
 * "Unpush" on an abort; a release fades out to the "menu_wallpapers" scene.
 */
using System;
using UnityEngine;

[Serializable]
public class button_wallpaper : MonoBehaviour
    {
        public GameObject hitObject;
        
        public PackedSprite sprite;
        
        public button_wallpaper()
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
                // The fader is looked up by name on each release rather than cached, so an object
                // named Fade_Graphics that carries a FadeInOut must exist at that moment.
                GameObject fader = GameObject.Find("Fade_Graphics");
                FadeInOut fadeInOut = fader.GetComponent<FadeInOut>();
                fadeInOut.LoadLevelName = "menu_wallpapers";
                fadeInOut.fadeOut();
            }
        }
        
        public virtual void Main()
        {
        }
    }

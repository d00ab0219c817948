/*
 * Keeps a sound on/off switch in PlayerPrefs "Sound", where 1 means on and any other value means
 * off, and mirrors it in isSoundActive, the sprite and SoundManager. Start applies the saved
 * setting; Update shows the pushed frame of the current state on a press and flips the setting on
 * release.
 */
using System;
using UnityEngine;

[Serializable]
public class button_sound : MonoBehaviour
    {
        private RaycastHit hit;
        
        public GameObject hitObject;
        
        public PackedSprite sprite;
        
        /// <summary>
        /// Public, so the inspector shows it, but Start overwrites it from PlayerPrefs.
        /// </summary>
        public int isSoundActive;
        
        public button_sound()
        {
        }
        
        public virtual void Awake()
        {
        }
        
        public virtual void Start()
        {
            // A missing key reads as 0, so a fresh install starts with sound off and "Sound_Off"
            // shown.
            isSoundActive = PlayerPrefs.GetInt("Sound");
            if (isSoundActive != 1) {
                SoundManager.EnableSound(false);
            }
            if (isSoundActive == 1) {
                sprite.StopAnim();
                sprite.PlayAnim("Sound_On");
                PlayerPrefs.SetInt("Sound",1);
            }
            else {
                sprite.StopAnim();
                sprite.PlayAnim("Sound_Off");
            }
        }
        
        public virtual void Update()
        {
		int buttonState = ButtonUtil.State(hitObject);
            if (buttonState == ButtonUtil.BUTTON_PRESSED)
            {
                sprite.StopAnim();
                // The pushed frame matches the current state, not the state a release would switch
                // to.
                if(isSoundActive==1) {
                  sprite.PlayAnim("Sound_On_Push");
                }
                else {
                  sprite.PlayAnim("Sound_Off_Push");
                }
            }
            else if (buttonState == ButtonUtil.BUTTON_ABORTED)
            {
                sprite.StopAnim();
                if(isSoundActive==1) {
                  sprite.PlayAnim("Sound_On");
                }
                else {
                  sprite.PlayAnim("Sound_Off");
                }
            }
            else if (buttonState == ButtonUtil.BUTTON_RELEASED)
            {
                sprite.StopAnim();
                    if(isSoundActive==1) {
                        // Off is stored as 2, not 0; isSoundActive is reread from PlayerPrefs so
                        // that the field and the saved value stay equal.
                        PlayerPrefs.SetInt("Sound",2);
                        isSoundActive = PlayerPrefs.GetInt("Sound");                        
                        sprite.PlayAnim("Sound_Off");
                        SoundManager.EnableSound(false);
                    }
                    else {
                        PlayerPrefs.SetInt("Sound",1);
                        isSoundActive = PlayerPrefs.GetInt("Sound");                        
                        sprite.PlayAnim("Sound_On");
                        SoundManager.EnableSound(true);
                    }
            }
        }
        
        public virtual void Main()
        {
        }
    }

/*
 * Loads the scene named in LevelName with a fade when the sibling button_generic_tap reports a
 * tap, using the FadeInOut found on the Fade_Graphics object.
 */
using System;
using UnityEngine;

[Serializable]
public class button_load_level : MonoBehaviour
    {
        
        public string LevelName;
        
        private FadeInOut fadeInOut;
        
        public button_load_level()
        {
        }
        
        public virtual void Awake()
        {
            button_generic_tap button = gameObject.GetComponent<button_generic_tap>();
            button.SetDelegate(new CallableAction(OnPress));
            // Looked up by name once in Awake; the scene needs an object called Fade_Graphics that
            // carries a FadeInOut.
            GameObject fader = GameObject.Find("Fade_Graphics");
            fadeInOut = fader.GetComponent<FadeInOut>();
        }
        
        public virtual void OnPress()
        {
            // A null or empty name only logs a warning, and nothing is loaded.
            if (LevelName != null && LevelName != string.Empty) {
                fadeInOut.LoadLevelName = LevelName;
                fadeInOut.fadeOut();
            }
            else {
                Debug.LogWarning("No LevelName specified for button.");
            }
        }
        
        public virtual void Main()
        {
        }
    }

/*
 * At start, finds the Fade_Graphics object, points its FadeInOut at menu_credits and starts fading
 * out.
 */
using UnityEngine;

[System.Serializable]
public class IntroToCredits : MonoBehaviour {
    
    public virtual void Start () {
        GameObject FadeInOutGO = GameObject.Find("Fade_Graphics");
        FadeInOut FadeInOut = FadeInOutGO.GetComponent<FadeInOut>();
        FadeInOut.LoadLevelName = "menu_credits";
        FadeInOut.fadeOut();
    }

}

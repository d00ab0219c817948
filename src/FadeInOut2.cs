/*
 * Finishes the hand-off that FadeInOut starts for the tutorial: Update loads the level named in
 * the "FadeLevel" pref. Start runs before that and restores the tip animation from the "Tip" pref.
 * Where DeviceInfo.IsFirstGen is false, the three sprites are first moved to world x 1000.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FadeInOut2 : MonoBehaviour 
{
    public bool AutoStart = false; 
    private float fadeSpeed = 2.0f;
    private float alpha  = 1.0f;
    private float alpha2 = 1.0f;
    private int fadeDir = -1;

    public UnityEngine.Texture tex_to_destroy;

    private bool isFadeInDone = false;
    private bool isFadeOutDone = false;
    private bool isDoingFadeIn = false;
    private bool isDoingFadeOut = false;

    private bool isRefadeIn = false;
    private bool tut = false;
    private bool intro = false;
    private bool outro1 = false;

    public PackedSprite Dot_Pixel;
    public PackedSprite Loading_Tex;
    public PackedSprite Tip;
    public string LoadLevelName = string.Empty;
    public g_TargetNumber target;

    private bool TechFade = false;

    public virtual void Awake() 
    {
        if (target != null)
            LoadLevelName = target.NextLevelName;

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void Update () 
    {
        // The memory scene goes on to the level that was kept in "FadeLevel".
        Application.LoadLevel(PlayerPrefs.GetString("FadeLevel"));
    }

    public virtual void Start ()
    {
        // TechFade is set in Awake, which runs before Start, so its value is current here.
        if(TechFade)
        {
            Tip.gameObject.transform.position = new Vector3(1000, Tip.gameObject.transform.position.y, Tip.gameObject.transform.position.z);
            Loading_Tex.gameObject.transform.position = new Vector3(1000, Loading_Tex.gameObject.transform.position.y, Loading_Tex.gameObject.transform.position.z);
            Dot_Pixel.gameObject.transform.position = new Vector3(1000, Dot_Pixel.gameObject.transform.position.y, Dot_Pixel.gameObject.transform.position.z);
        }

        // Same rule as FadeInOut.Start: an unset pref reads 0 and becomes 1, and that number names
        // the tip animation.
        int r = PlayerPrefs.GetInt("Tip");
        if (r == 0) r = 1;
        PlayerPrefs.SetInt("Tip", r);

        Tip.StopAnim();
        Tip.PlayAnim("" + r);

    }

} // we're done

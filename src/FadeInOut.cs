/*
 * Drives full-screen fades between scenes using three sprites: a dot-pixel overlay, a loading
 * label and a tip. The start methods (fadeIn, fadeOut, the Refade and Black* variants) only arm a
 * fade when no fade flag is set, and Update advances the armed fade each frame. When a fade-out
 * reaches full opacity it may start a movie and then loads LoadLevelName. Where
 * DeviceInfo.IsFirstGen is false, fades are not animated: the sprites are hidden at once and a
 * fade-out loads its level within the same Update. The chosen tip is kept in the "Tip" player
 * pref.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FadeInOut : MonoBehaviour 
{
    public bool AutoStart = false; 
    /// <summary>
    /// Alpha units per second. A fade-out takes 1 / 2 = 0.5 s; fade-ins use 2 − 0.3 = 1.7, so they
    /// take about 0.59 s.
    /// </summary>
    private float fadeSpeed = 2.0f;
    private float alpha  = 1.0f;
    /// <summary>
    /// This is the loading label's and tip's alpha during a fade-in. It falls at twice the dot's
    /// rate, so they vanish in about 0.29 s.
    /// </summary>
    private float alpha2 = 1.0f;
    /// <summary>
    /// −1 for a fade-in and +1 for a fade-out; each start method sets it.
    /// </summary>
    private int fadeDir = -1;

    private bool isFadeInDone = false;
    private bool isFadeOutDone = false;
    private bool isDoingFadeIn = false;
    private bool isDoingFadeOut = false;

    /// <summary>
    /// In refade mode the loading label is forced hidden, and so is the tip unless the "WDA" int
    /// pref is 1.
    /// </summary>
    private bool isRefadeIn = false;
    /// <summary>
    /// These movie flags are set by the Black* methods, read when a fade-out finishes, and cleared
    /// then.
    /// </summary>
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
        // A linked g_TargetNumber overrides the LoadLevelName set in the Inspector.
        if (target != null)
            LoadLevelName = target.NextLevelName;

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void Update () 
    {
        // TechFade is recomputed every frame, so the choice between the animated and the instant
        // path is made anew in each Update.
        TechFade = !DeviceInfo.IsFirstGen;

        if(!TechFade)
        {
            if(isDoingFadeIn)
            {
                // Refade doubles both rates, so the dot then needs about 0.29 s.
                alpha += fadeDir * (fadeSpeed-0.3f) * (isRefadeIn ? 2 : 1) * Time.deltaTime;
                alpha2 += fadeDir * (fadeSpeed-0.3f) * (isRefadeIn ? 4 : 2) * Time.deltaTime;


                // Clearing the flags ends the fade and lets the next start method be accepted.
                // alpha is clamped so that the SetAlpha below hides the dot; alpha2 is not
                // clamped, but SetAlpha hides at any value at or below zero.
                if (alpha <= 0)
                {
                    isFadeInDone = false;
                    isFadeOutDone = false;
                    isDoingFadeIn = false;
                    isDoingFadeOut = false;

                    alpha = 0;
                }

                if (Dot_Pixel != null) SetAlpha(Dot_Pixel, alpha);

                if(!isRefadeIn)
                {
                    if (Loading_Tex != null) SetAlpha(Loading_Tex, alpha2);
                    if (Tip != null) SetAlpha(Tip, alpha2);
                }
                else
                {
                    if (Loading_Tex != null) SetAlpha(Loading_Tex, 0);
                    if (PlayerPrefs.GetInt("WDA") != 1 && Tip != null) SetAlpha(Tip, 0);
                }

            }

            if(isDoingFadeOut)
            {
                alpha += fadeDir * fadeSpeed * Time.deltaTime;

                // The flags are cleared and the movie is started before the level load. The movie
                // flags are reset so they do not fire again on a later fade-out of this instance.
                if(alpha >= 1)
                {
                    isFadeInDone = false;
                    isFadeOutDone = false;
                    isDoingFadeIn = false;
                    isDoingFadeOut = false;

                    alpha = 1;

                    if(tut){ 
                        MovieUtils.Play("tutorial.mp4", false);
                        // The real target is stored under "FadeLevel", which FadeInOut2.Update
                        // loads, and this fade goes to "menu_memory" instead.
                        PlayerPrefs.SetString("FadeLevel", LoadLevelName);	
                        LoadLevelName = "menu_memory";
                    }
                    if(intro){ 
                        MovieUtils.Play("intro.mp4", false);
                    }	
                    if(outro1){ 
                        MovieUtils.Play("outro1.mp4", true);
                    }	
                    tut = false;
                    intro = false;
                    outro1 = false;

                    Application.LoadLevel(LoadLevelName);
                }

                if (Dot_Pixel != null) SetAlpha(Dot_Pixel, alpha);

                if(!isRefadeIn)
                {
                    if (Loading_Tex != null) SetAlpha(Loading_Tex, alpha);
                    if (Tip != null) SetAlpha(Tip, alpha);
                }
                else
                {
                    if (Loading_Tex != null) SetAlpha(Loading_Tex, 0);
                    if (PlayerPrefs.GetInt("WDA") != 1 && Tip != null) SetAlpha(Tip, 0);
                }

            }
        }
        else
        {
            // On the instant path, all three sprites are hidden every frame whatever the fade
            // state.
            if (Tip != null) SetAlpha(Tip, 0);
            if (Loading_Tex != null) SetAlpha(Loading_Tex, 0);
            if (Dot_Pixel != null) SetAlpha(Dot_Pixel, 0);

            if(isDoingFadeIn)
            {
                alpha = 0;

                isFadeInDone = false;
                isFadeOutDone = false;
                isDoingFadeIn = false;
                isDoingFadeOut = false;

                if (Dot_Pixel != null) SetAlpha(Dot_Pixel, 0);

                if(!isRefadeIn)
                {
                    if (Loading_Tex != null) SetAlpha(Loading_Tex, 0);
                    if (Tip != null) SetAlpha(Tip, 0);
                }
                else
                {
                    if (Loading_Tex != null) SetAlpha(Loading_Tex, 0);
                    if (PlayerPrefs.GetInt("WDA") != 1 && Tip != null) SetAlpha(Tip, 0);
                }

            }

            // A requested fade-out loads its level in the same frame it is seen, with the same
            // movie and "FadeLevel" handling as the animated path.
            if(isDoingFadeOut)
            {
                if(tut){ 
                    MovieUtils.Play("tutorial.mp4", false);
                    PlayerPrefs.SetString("FadeLevel", LoadLevelName);	
                    LoadLevelName = "menu_memory";
                }
                if(intro){ 
                    MovieUtils.Play("intro.mp4", false);
                }	
                if(outro1){ 
                    MovieUtils.Play("outro1.mp4", true);
                }	
                tut = false;
                intro = false;
                outro1 = false;

                Application.LoadLevel(LoadLevelName);
            }
            // The flags are cleared every time on this path, so any start method is accepted again
            // on the next frame.
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = false;
            isDoingFadeOut = false;
        }
    }
    public virtual void fadeIn()
    {
        // The request is ignored while any fade is running; a fade-in restarts from fully opaque.
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 1;
            alpha2 = 1;
            fadeDir = -1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = true;
            isDoingFadeOut = false;
            isRefadeIn = false;
        }
    }

    public virtual void RefadeIn()
    {
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 1;
            // alpha2 starts at 0, so in refade mode the label and tip never show during the
            // fade-in.
            alpha2 = 0;
            fadeDir = -1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = true;
            isDoingFadeOut = false;
            isRefadeIn = true;
        }

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void fadeOut()
    {
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 0;
            fadeDir = 1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = false;
            isDoingFadeOut = true;
            isRefadeIn = false;
        }
        // This runs even when the fade request was ignored, so a new tip is picked and saved
        // either way.
        Randomize();

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void RefadeOut()
    {
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 0;
            fadeDir = 1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = false;
            isDoingFadeOut = true;
            isRefadeIn = true;
        }

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void RefadeOut2()
    {
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 0;
            fadeDir = 1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = false;
            isDoingFadeOut = true;
            isRefadeIn = true;
        }

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void Start ()
    {
        if (Dot_Pixel != null) Dot_Pixel.transform.localPosition = new Vector3(21, Dot_Pixel.transform.localPosition.y, Dot_Pixel.transform.localPosition.z);

        if(AutoStart)
        {
            fadeIn();
        }

        // An unset "Tip" pref reads as 0 and is stored as 1; the value is used as the name of the
        // tip animation.
        int r = PlayerPrefs.GetInt("Tip");
        if (r == 0) r = 1;
        PlayerPrefs.SetInt("Tip", r);

        if(Tip != null) Tip.StopAnim();
        if(Tip != null) Tip.PlayAnim("" + r);

        // Entering "world_3_1_menu" completes achievement 4, and "world_1_3_menu" shows the rating
        // dialog while the "first_review" pref is 0.
        if(Application.loadedLevelName == "world_3_1_menu")
        {
            AchievementsManager.instance.SetAchievementCompleted(4);
        }

        if(Application.loadedLevelName == "world_1_3_menu" && PlayerPrefs.GetInt("first_review") == 0)
        {
            AppRating.DisplayDialogIfAppropriate();
        }
    }
    public virtual void BlackToTutorial()
    {
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 0;
            fadeDir = 1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = false;
            isDoingFadeOut = true;
            isRefadeIn = false;
        }
        // The flag is set outside the guard, so it stays even when this request was ignored and
        // applies to the next fade-out that completes.
        tut = true;

        Randomize();

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void BlackToIntro()
    {
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 0;
            fadeDir = 1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = false;
            isDoingFadeOut = true;
            isRefadeIn = false;
        }
        intro = true;

        Randomize();

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void BlackToOutro1()
    {
        if(!isFadeInDone && !isFadeOutDone && !isDoingFadeIn && !isDoingFadeOut)
        {
            alpha = 0;
            fadeDir = 1;
            isFadeInDone = false;
            isFadeOutDone = false;
            isDoingFadeIn = false;
            isDoingFadeOut = true;
            isRefadeIn = false;
        }
        outro1 = true;

        Randomize();

        TechFade = !DeviceInfo.IsFirstGen;
    }

    public virtual void Randomize()
    {
        // Range(0, 4) on ints gives 0 to 3. Mapping 0 to 1 makes tip 1 come up half the time and
        // tips 2 and 3 a quarter each.
        int r = UnityEngine.Random.Range(0, 4);
        if (r == 0) r = 1;
        if (r == 4) r = 3;
        if(Tip != null) Tip.StopAnim();
        if(Tip != null) Tip.PlayAnim("" + r);
        // The tip is saved so that the next scene's Start, in this class or in FadeInOut2, shows
        // the same one.
        PlayerPrefs.SetInt("Tip", r);
    }

    public static void SetAlpha(PackedSprite sprite, float alpha)
    {
        // The tint is white with the given alpha. A sprite at or below zero alpha is hidden, and
        // it is shown again once alpha rises above zero.
        sprite.SetColor(new Color(1, 1, 1, alpha));
        if (alpha <= 0) sprite.Hide(true);
        else if (sprite.IsHidden()) sprite.Hide(false);
    }

} // we're done

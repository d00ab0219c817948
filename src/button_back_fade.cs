/*
 * Draws a full-screen fade with a loading image in OnGUI and, when a fade-out completes, loads the
 * level named by the linked button_back's levelToLoad. Start begins a fade-in from opaque. fadeIn
 * and fadeOut reset the flags and set the starting alpha and direction, and OnGUI then moves alpha
 * by fadeSpeed per second in fadeDir. It clamps alpha to 0 or 1 and clears the running flag at the
 * end.
 */
using System;

[System.Serializable]
public class button_back_fade : UnityEngine.MonoBehaviour{
    public UnityEngine.Texture2D fadeOutTexture;
    public UnityEngine.Texture2D fadeInTexture;
    public UnityEngine.Texture2D LoadingTexture;
    public float fadeSpeed;
    /// <summary>
    /// GUI.depth -1000 puts this overlay in front of GUI drawn with a greater depth.
    /// </summary>
    public int drawDepth;
    public float alpha;
    public int fadeDir;
    private bool isFadeInDone;
    private bool isFadeOutDone;
    private bool isDoingFadeIn;
    private bool isDoingFadeOut;
    private bool tex;
    /// <summary>
    /// target must be assigned before a fade-out finishes, since its levelToLoad is read at that
    /// moment.
    /// </summary>
    public button_back target;
    public button_back_fade() {
        this.fadeSpeed = 0.3f;
        this.drawDepth = -1000;
        this.alpha = 1f;
        this.fadeDir = -1;
    }
    public virtual void OnGUI() {
        if(this.isDoingFadeIn) {
            // Alpha drops by fadeSpeed per second; at the default 0.3 it reaches 0 after about
            // 3.3 s.
            this.alpha = this.alpha + (this.fadeDir * this.fadeSpeed * UnityEngine.Time.deltaTime);
            if(!(this.alpha > 0)) {
                this.alpha = 0;
                this.isDoingFadeIn = false;
                this.isFadeInDone = true;
            }
        }
        if(this.isDoingFadeOut) {
            // After fadeOut, fadeDir is 1, so alpha rises by fadeSpeed per second and reaches 1
            // after about 3.3 s at the default 0.3.
            this.alpha = this.alpha + (this.fadeDir * this.fadeSpeed * UnityEngine.Time.deltaTime);
            if(!(this.alpha < 1)) {
                this.alpha = 1;
                // The flag is cleared before LoadLevel so a finished fade-out does not load again
                // on later calls.
                this.isDoingFadeOut = false;
                this.isFadeOutDone = true;
                UnityEngine.Application.LoadLevel(this.target.levelToLoad);
            }
        }
        // Once alpha is 0, nothing is drawn, so a finished fade-in leaves no overlay.
        if(!(this.alpha <= 0)) {
            UnityEngine.Color color = UnityEngine.GUI.color;
            color.a = this.alpha;
            UnityEngine.GUI.color = color;
            UnityEngine.GUI.depth = this.drawDepth;
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), this.fadeOutTexture);
            // The loading image uses a fixed 256 by 256 rect at (112, 32), not scaled to the
            // screen, and takes the same alpha as the backdrop.
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(112, 32, 256, 256), this.LoadingTexture);
        }
    }
    public virtual void fadeIn() {
        this.alpha = 1;
        this.fadeDir = -1;
        this.isFadeInDone = false;
        this.isFadeOutDone = false;
        this.isDoingFadeIn = true;
        this.isDoingFadeOut = false;
        this.tex = true;
    }
    public virtual void fadeOut() {
        this.alpha = 0;
        this.fadeDir = 1;
        this.isFadeInDone = false;
        this.isFadeOutDone = false;
        this.isDoingFadeIn = false;
        this.isDoingFadeOut = true;
        this.tex = false;
    }
    public virtual void Start() {
        this.fadeIn();
    }
    public virtual void Main() {
    }
}

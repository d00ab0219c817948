/*
 * Picks one Unity quality level when the scene starts, from per-device fields set in the
 * Inspector, and applies it through QualitySettings. On iOS the choice follows the reported device
 * generation, on Android it follows screen width, and standalone desktop players use the desktop
 * field. In the editor nothing is changed, so the editor's own quality setting stays. A platform
 * not named in the switch gets Quality_Default, and that level is still applied.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DeviceQualitySetup : MonoBehaviour
{
    /// <summary>
    /// Every field below defaults to QualityLevel.Good and is read only in Start, so the Inspector
    /// values count only as they stand when Start runs.
    /// </summary>
    public QualityLevel Quality_Desktop = QualityLevel.Good;
    public QualityLevel Quality_iPhone = QualityLevel.Good;
    public QualityLevel Quality_iPhone3G = QualityLevel.Good;
    public QualityLevel Quality_iPhone3GS = QualityLevel.Good;
	public QualityLevel Quality_iPhone4 = QualityLevel.Good;

    public QualityLevel Quality_iPod1Gen = QualityLevel.Good;
    public QualityLevel Quality_iPod2Gen = QualityLevel.Good;
    public QualityLevel Quality_iPod3Gen = QualityLevel.Good;
    public QualityLevel Quality_iPod4Gen = QualityLevel.Good;

    public QualityLevel Quality_iPad1Gen = QualityLevel.Good;

    public QualityLevel Quality_Android = QualityLevel.Good;
    public QualityLevel Quality_AndroidHD = QualityLevel.Good;

    /// <summary>
    /// Quality_Default also covers narrow screens on iOS generations without their own field, and
    /// every platform the switch does not name; Quality_DefaultHD covers only the wider screens on
    /// those iOS generations.
    /// </summary>
    public QualityLevel Quality_Default = QualityLevel.Good;
    public QualityLevel Quality_DefaultHD = QualityLevel.Good;

    //if horizontal resolution is larger than that value, the HD quality level is used
    public int MaxSDResolution = 512;

    // Use this for initialization
    public virtual void Start ()
    {						        
        // Quality values that have been set in Unity Editor Quality Settings menu, 
        // are still active in device that has samller value of quality
        // so we will use QualitySetup to override them only on device platform

        QualityLevel quality = Quality_Default;
        // Only the editor case clears this, so any platform outside the switch still applies
        // Quality_Default.
        bool valueWasSet = true;

        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            {
                switch (iPhoneSettings.generation)
                {
                    case iPhoneGeneration.iPhone:
                        quality = Quality_iPhone;
                        break;
                    case iPhoneGeneration.iPhone3G:
                        quality = Quality_iPhone3G;
                        break;
                    case iPhoneGeneration.iPhone3GS:
                        quality = Quality_iPhone3GS;
                        break;
                    case iPhoneGeneration.iPhone4:
                        quality = Quality_iPhone4;
                        break;
                    case iPhoneGeneration.iPodTouch1Gen:
                        quality = Quality_iPod1Gen;
                        break;
                    case iPhoneGeneration.iPodTouch2Gen:
                        quality = Quality_iPod2Gen;
                        break;
                    case iPhoneGeneration.iPodTouch3Gen:
                        quality = Quality_iPod3Gen;
                        break;
                    case iPhoneGeneration.iPodTouch4Gen:
                        quality = Quality_iPod4Gen;
                        break;

                    case iPhoneGeneration.iPad1Gen:
                        quality = Quality_iPad1Gen;
                        break;

                    default:
                        // An iOS generation without its own field is split by width. With
                        // MaxSDResolution 512, a 640-pixel-wide screen takes Quality_DefaultHD and
                        // a 320-pixel one takes Quality_Default; a width of exactly 512 counts as
                        // SD.
                        if (Screen.width > MaxSDResolution)
                            quality = Quality_DefaultHD;
                        else
                            quality = Quality_Default;
                        break;
                }
                break;
            } // end Iphone

            case RuntimePlatform.Android:
                // Android has no per-model fields. For example, an 800-pixel-wide screen exceeds
                // 512 and takes Quality_AndroidHD, while a 480-pixel one takes Quality_Android.
                if (Screen.width > MaxSDResolution)
                    quality = Quality_AndroidHD;
                else
                    quality = Quality_Android;
                break;
            
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                valueWasSet = false;
                break;
                
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
                quality = Quality_Desktop;
                break;
        } // end switch platform

        if (valueWasSet)
        {
            // The level is applied and logged only here, once per Start, and the log line shows
            // which level was chosen.
            QualitySettings.currentLevel = quality;
            UnityEngine.Debug.Log ("Player Quality set to : " + quality);
        }
    } // Start
} // class

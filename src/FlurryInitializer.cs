/*
 * Keeps a Flurry analytics session for the app's lifetime. The object survives scene loads, starts
 * Flurry in Awake and stops it on quit. When the app resumes more than 15 minutes after being
 * paused, Flurry is stopped, and Update restarts it 15 seconds of game time later. The app id
 * depends on the platform and, on Android, on DeviceInfo.AppDistributor.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FlurryInitializer : MonoBehaviour
{
    /// <summary>
    /// This holds seconds since 1970 from GetTimeStamp; it is set on pause, and a resume after it
    /// counts as a long pause.
    /// </summary>
    int CurrentMaxPauseTime;
    /// <summary>
    /// This is the Time.time at which Update calls InitFlurry again; 0 means no restart is pending.
    /// </summary>
    float ReinitTime;

    public virtual void Awake()
    {
        DontDestroyOnLoad (gameObject);

        InitFlurry();
    }

    public virtual void Update()
    {
        if (ReinitTime > 0 && Time.time > ReinitTime)
        {
            InitFlurry ();
            ReinitTime = 0;
        }
    }

    public virtual void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            int pauseMinutes = 15;
            // For example, pausing at timestamp 1000 gives a deadline of 1900, and a resume at
            // 1901 or later triggers the restart.
            CurrentMaxPauseTime = (int)(GetTimeStamp() + 60 * pauseMinutes);
        }
        else if (GetTimeStamp() > CurrentMaxPauseTime)
        {
            UnInitFlurry ();
            ReinitTime = Time.time + 15.0f;
        }
    }

    public virtual void OnApplicationQuit()
    {
        UnInitFlurry ();
    }

    public virtual void InitFlurry ()
    {
        // Initialization is skipped when a session already exists, so Awake and the delayed
        // restart do not initialize twice.
        if (!Flurry.IsInitialized ())
        {
            string flurryAppId = null;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                flurryAppId = SyrorexSecurity.doXor("Yvq8dBZXgpJ/3.KLRLS3");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                switch (DeviceInfo.AppDistributor)
                {
                    // The Unknown and Google distributors use the same string.
                    case AppDistributor.Unknown:
                        flurryAppId = SyrorexSecurity.doXor("n(x<!JXH*iQ,#;6LaZO$");
                        break;

                    case AppDistributor.Amazon:
                        flurryAppId = SyrorexSecurity.doXor("m+_5q4W8)nQ(.68\\[:5#");
                        break;

                    case AppDistributor.Google:
                        flurryAppId = SyrorexSecurity.doXor("n(x<!JXH*iQ,#;6LaZO$");
                        break;

                    case AppDistributor.Verizon:
                        flurryAppId = SyrorexSecurity.doXor("X4\"$pKWJgiJws,8KSIT:");
                        break;

                    case AppDistributor.TMobile:
                        flurryAppId = SyrorexSecurity.doXor("cxf'yObG-iP0/;RQ>KV&");
                        break;

                    // An unlisted distributor logs an error but still initializes, using the fixed
                    // id below.
                    default:
                        Debug.LogError("Syrorex Flurry: Unsupported distributor: " + DeviceInfo.AppDistributor);
                        flurryAppId = "ABCDEFGHIJKLMNOPQRST";
                        break;
                }
            }
            
            // Platforms other than iOS and Android leave the id null and skip initialization; a
            // warning is logged only outside the editor.
            if (flurryAppId != null)
            {
                Flurry.Initialize(flurryAppId);
                // Event logging is turned off right after each initialization.
                Flurry.SetEventLoggingEnabled(false);
            }
            else if (!Application.isEditor)
                Debug.LogWarning("Unsupported Flurry Platform");
        }
    }
    
    public virtual void UnInitFlurry ()
    {
        if (Flurry.IsInitialized ())
            Flurry.UnInitialize ();
    }
    
    public static long GetTimeStamp()
    {
        // DateTime.Now is local time, so the result counts seconds since 1970 on the local clock;
        // only differences are compared here, so a steady offset cancels.
        DateTime unixStart = new DateTime(1970, 1, 1, 0, 0, 0);
        long unixTimeStampInTicks = (DateTime.Now.Ticks - unixStart.Ticks);
        return unixTimeStampInTicks / TimeSpan.TicksPerSecond ;
    }
}

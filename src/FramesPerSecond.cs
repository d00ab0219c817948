using System;
using UnityEngine;

/// <summary>
/// Averages the frame rate over an interval and shows it in the game debug text
/// </summary>
[System.Serializable]
public class FramesPerSecond : MonoBehaviour 
{  
    // Update interval in seconds
    public float updateInterval = 0.5f;
    private float accum = 0;    // FPS accumulated over the interval
    private int frames = 0; 
    private float timeleft; // Left time for current interval

    public virtual void Start()
    {
        timeleft = updateInterval;  
    }

    public virtual void Update()
    {
        // Count the time consumed
        timeleft -= Time.deltaTime;
        // This sums the instantaneous FPS scaled by timeScale, and the average is taken over the
        // frames. A paused frame (deltaTime 0) is not counted.
        if (Time.deltaTime > 0)
        {
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
        }

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0)
        {
            // display result
            if (GameDebug.ShowFPS)
              	GameDebugText.UpdateValue("FPS", (accum / frames).ToString("f2"));

            // The interval resets even when ShowFPS is off, so the accumulators stay bounded.
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}

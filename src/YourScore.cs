/*
 * Copies the TotalScore saved in PlayerPrefsSecure into the linked Score_Manager at Start and
 * calls its Restart.
 */
using System;
using UnityEngine;

[Serializable]
public class YourScore : MonoBehaviour
{
    public int tscore;

    public Score_Manager ScoreObject;

    public YourScore()
    {
    }

    public virtual void Start()
    {
        this.tscore = PlayerPrefsSecure.GetInt("TotalScore");
        this.ScoreObject.score = this.tscore;
        this.ScoreObject.Restart();
    }

    public virtual void Main()
    {
    }
}

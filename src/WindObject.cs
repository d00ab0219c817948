/*
 * Moves a leaf sprite across the screen in one of four directions chosen by wind_side. The leaf
 * sways sideways on a sine wave and, once it passes the far edge, respawns at a random start point
 * with a random size and spin. The first Update sets up the start point, scale, sway amplitude and
 * Timer even before Go is called, then returns until isStart is set. Go asks for a fresh setup,
 * which runs in the next Update just before the first move. A wind_side other than 1 to 4 leaves
 * isFirst set and never moves the object.
 */
using System;
using UnityEngine;

[Serializable]
public class WindObject : MonoBehaviour
{
    public Vector3 Offset;

    /// <summary>
    /// Phase of the sideways sine sway. It advances by 2 per second, starts at a random whole
    /// number from −5 to 4, and is reset to 0 on each respawn.
    /// </summary>
    private float Timer;

    private bool isFirst;

    public float Speed;

    /// <summary>
    /// Captured at setup before the start coordinate is overwritten, so only its cross axis is
    /// used, as the sway centre; respawns keep it.
    /// </summary>
    private Vector3 OriginalPosition;

    /// <summary>
    /// Set only by Go; until then Update returns right after the setup block.
    /// </summary>
    private bool isStart;

    /// <summary>
    /// Added to each frame's step along the travel axis, on top of Speed times deltaTime, so it
    /// acts per frame rather than per second.
    /// </summary>
    private float SpeedModif;

    public float LeafScale;

    /// <summary>
    /// Upper limit of the amount taken off LeafScale at each spawn. With both defaults the final
    /// scale lies between 0.5 and 1.
    /// </summary>
    public float LeafScaleModif;

    /// <summary>
    /// Base sway amplitude; SideModif adds up to its own value on top, so the defaults give 5 to 7
    /// units.
    /// </summary>
    public float SideChange;

    public float SideModif;

    /// <summary>
    /// Sway amplitude in use, rolled again at each spawn from SideChange and SideModif.
    /// </summary>
    private float yChange;

    private float r1;

    private float r2;

    /// <summary>
    /// 1 travels toward negative x, 2 toward positive x, 3 toward positive y, and 4 toward negative
    /// y.
    /// </summary>
    public int wind_side;

    /// <summary>
    /// Rate per second of the steady drift along the cross axis, accumulated in change.
    /// </summary>
    public float Speedy;

    /// <summary>
    /// Cross-axis drift added to the sway. It grows by Speedy times deltaTime each frame and
    /// returns to 0 on respawn.
    /// </summary>
    private float change;

    public WindObject()
    {
        Offset = new Vector3(0f, 0f, 0f);
        isFirst = true;
        Speed = 1f;
        OriginalPosition = new Vector3(0f, 0f, 0f);
        LeafScale = 1f;
        LeafScaleModif = 0.5f;
        SideChange = 5;
        SideModif = 2;
        this.wind_side = 1;
    }

    public virtual void Update()
    {
        if (this.isFirst)
        {
            this.change = 0f;
            if (this.wind_side == 1)
            {
                // Range(int,int) excludes the upper bound and the division is integer, so
                // SpeedModif is 0, as at a respawn, and never turns the leaf back.
                this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                this.Timer = (float)UnityEngine.Random.Range(-5, 5);
                this.OriginalPosition = base.transform.position;
                this.isFirst = false;

                // 90 minus a whole number from 0 to 59 puts the leaf between x = 31 and 90, on the
                // far side of the −35 respawn line.
                int startX = 90 - UnityEngine.Random.Range(0, 60);
                Vector3 position = base.transform.position;
                position.x = (float)startX;
                base.transform.position = position;
                // Range(float,float) includes both ends. With LeafScaleModif 0.5 this is a value
                // from 0 to 5 divided by 10, so 0 to 0.5 is subtracted from both the x and y
                // scale.
                float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                Vector3 scale = base.transform.localScale;
                scale.x = this.LeafScale - shrink;
                base.transform.localScale = scale;
                scale = base.transform.localScale;
                scale.y = this.LeafScale - shrink;
                base.transform.localScale = scale;

                this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                // Rotate adds a whole-degree angle from 0 to 359 to the current z rotation rather
                // than replacing it.
                base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
            }
            if (this.wind_side == 2)
            {
                this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                this.Timer = (float)UnityEngine.Random.Range(-5, 5);
                this.OriginalPosition = base.transform.position;
                this.isFirst = false;

                // Start x falls between −94 and −35, short of the +35 line where side 2 respawns.
                int startX = -35 - UnityEngine.Random.Range(0, 60);
                Vector3 position = base.transform.position;
                position.x = (float)startX;
                base.transform.position = position;
                float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                Vector3 scale = base.transform.localScale;
                scale.x = this.LeafScale - shrink;
                base.transform.localScale = scale;
                scale = base.transform.localScale;
                scale.y = this.LeafScale - shrink;
                base.transform.localScale = scale;

                this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
            }
            if (this.wind_side == 3)
            {
                this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                this.Timer = (float)UnityEngine.Random.Range(-5, 5);
                this.OriginalPosition = base.transform.position;
                this.isFirst = false;

                // Start y falls between −59 and 0, below the 85 line where side 3 respawns.
                int startY = 0 - UnityEngine.Random.Range(0, 60);
                Vector3 position = base.transform.position;
                position.y = (float)startY;
                base.transform.position = position;
                float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                Vector3 scale = base.transform.localScale;
                scale.x = this.LeafScale - shrink;
                base.transform.localScale = scale;
                scale = base.transform.localScale;
                scale.y = this.LeafScale - shrink;
                base.transform.localScale = scale;

                this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
            }
            if (this.wind_side == 4)
            {
                this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                this.Timer = (float)UnityEngine.Random.Range(-5, 5);
                this.OriginalPosition = base.transform.position;
                this.isFirst = false;

                // Start y falls between 80 and 139, above the −10 line where side 4 respawns.
                int startY = 80 + UnityEngine.Random.Range(0, 60);
                Vector3 position = base.transform.position;
                position.y = (float)startY;
                base.transform.position = position;
                float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                Vector3 scale = base.transform.localScale;
                scale.x = this.LeafScale - shrink;
                base.transform.localScale = scale;
                scale = base.transform.localScale;
                scale.y = this.LeafScale - shrink;
                base.transform.localScale = scale;

                this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
            }
        }
        if (!this.isStart)
        {
            return;
        }
        else
        {
            // Timer advances once per frame before the direction branches, so every side sways at
            // the same rate.
            this.Timer = this.Timer + Time.deltaTime * 2f;
            if (this.wind_side == 1)
            {
                Vector3 position = base.transform.position;
                position.x = base.transform.position.x - (this.Speed * Time.deltaTime + this.SpeedModif);
                base.transform.position = position;

                position = base.transform.position;
                // The cross coordinate is rebuilt from OriginalPosition every frame instead of
                // being stepped. For example, change 2, OriginalPosition.y 10, sin(Timer) 0.5 and
                // yChange 6 give y = 15.
                position.y = this.change + this.OriginalPosition.y + Mathf.Sin(this.Timer) * this.yChange;
                base.transform.position = position;

                this.change = this.change + this.Speedy * Time.deltaTime;

                // The negated comparison also treats a NaN x as past the line, so it respawns too.
                if (!(base.transform.position.x >= -35f))
                {
                    this.change = 0f;
                    this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                    // A respawn uses Timer 0 rather than a random phase and keeps
                    // OriginalPosition, so the sway restarts from its centre line.
                    this.Timer = 0f;

                    int startX = 90 - UnityEngine.Random.Range(0, 60);
                    position = base.transform.position;
                    position.x = (float)startX;
                    base.transform.position = position;
                    float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                    Vector3 scale = base.transform.localScale;
                    scale.x = this.LeafScale - shrink;
                    base.transform.localScale = scale;
                    scale = base.transform.localScale;
                    scale.y = this.LeafScale - shrink;
                    base.transform.localScale = scale;

                    this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                    base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
                }
            }
            if (this.wind_side == 2)
            {
                Vector3 position = base.transform.position;
                position.x = base.transform.position.x + (this.Speed * Time.deltaTime + this.SpeedModif);
                base.transform.position = position;

                position = base.transform.position;
                position.y = this.change + this.OriginalPosition.y + Mathf.Sin(this.Timer) * this.yChange;
                base.transform.position = position;

                this.change = this.change + this.Speedy * Time.deltaTime;

                // Passing x = 35 sends a side-2 leaf back to the negative-x start band.
                if (!(base.transform.position.x <= 35f))
                {
                    this.change = 0f;
                    this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                    this.Timer = 0f;

                    int startX = -35 - UnityEngine.Random.Range(0, 60);
                    position = base.transform.position;
                    position.x = (float)startX;
                    base.transform.position = position;
                    float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                    Vector3 scale = base.transform.localScale;
                    scale.x = this.LeafScale - shrink;
                    base.transform.localScale = scale;
                    scale = base.transform.localScale;
                    scale.y = this.LeafScale - shrink;
                    base.transform.localScale = scale;

                    this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                    base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
                }
            }
            if (this.wind_side == 3)
            {
                Vector3 position = base.transform.position;
                position.y = base.transform.position.y + (this.Speed * Time.deltaTime + this.SpeedModif);
                base.transform.position = position;

                position = base.transform.position;
                // Sides 3 and 4 sway along x instead, using OriginalPosition.x as the centre.
                position.x = this.change + this.OriginalPosition.x + Mathf.Sin(this.Timer) * this.yChange;
                base.transform.position = position;

                this.change = this.change + this.Speedy * Time.deltaTime;

                // Passing y = 85 sends a side-3 leaf back to the start band below 0.
                if (!(base.transform.position.y <= 85f))
                {
                    this.change = 0f;
                    this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                    this.Timer = 0f;

                    int startY = 0 - UnityEngine.Random.Range(0, 60);
                    position = base.transform.position;
                    position.y = (float)startY;
                    base.transform.position = position;
                    float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                    Vector3 scale = base.transform.localScale;
                    scale.x = this.LeafScale - shrink;
                    base.transform.localScale = scale;
                    scale = base.transform.localScale;
                    scale.y = this.LeafScale - shrink;
                    base.transform.localScale = scale;

                    this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                    base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
                }
            }
            if (this.wind_side == 4)
            {
                Vector3 position = base.transform.position;
                position.y = base.transform.position.y - (this.Speed * Time.deltaTime + this.SpeedModif);
                base.transform.position = position;

                position = base.transform.position;
                position.x = this.change + this.OriginalPosition.x + Mathf.Sin(this.Timer) * this.yChange;
                base.transform.position = position;

                this.change = this.change + this.Speedy * Time.deltaTime;

                // Dropping below y = −10 sends a side-4 leaf back to the start band above 80.
                if (!(base.transform.position.y >= -10f))
                {
                    this.change = 0f;
                    this.SpeedModif = (float)(UnityEngine.Random.Range(0, 10) / 10);
                    this.Timer = 0f;

                    int startY = 80 + UnityEngine.Random.Range(0, 60);
                    position = base.transform.position;
                    position.y = (float)startY;
                    base.transform.position = position;
                    float shrink = UnityEngine.Random.Range(0f, this.LeafScaleModif * 10f) / 10f;

                    Vector3 scale = base.transform.localScale;
                    scale.x = this.LeafScale - shrink;
                    base.transform.localScale = scale;
                    scale = base.transform.localScale;
                    scale.y = this.LeafScale - shrink;
                    base.transform.localScale = scale;

                    this.yChange = this.SideChange + UnityEngine.Random.Range(0f, this.SideModif);
                    base.transform.Rotate(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
                }
            }
            return;
        }
    }

    public virtual void Go()
    {
        // Setting isFirst makes the next Update roll the start point, scale, amplitude and Timer
        // again, then move in that same frame.
        this.isFirst = true;
        this.isStart = true;
    }

    public virtual void Main()
    {
    }
}

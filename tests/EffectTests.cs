/*
 * Builds small scenes with Scene, then drives time through Host by frames or seconds and asserts
 * on what each component leaves behind. The components are the squash effect, the wind-blown leaf,
 * cloud and texture scrolling, the angular drag dampener and the previous-launch arrow. Every
 * component is configured inside the Scene callback, so its fields are set before the first frame
 * runs.
 */
using UnityEngine;
using Xunit;

public class EffectTests : World
{
    [Fact]
    public void BoingSquashesAndReturnsToScaleOne()
    {
        BoingEffect boing = null;
        Scene("menu_menu", () =>
        {
            boing = Obj("Button").AddComponent<BoingEffect>();
            boing.Sprite = boing.gameObject;
            boing.Wychylenie = 0.5f;
            boing.Zmiana = 10;
        });
        // Three frames after Boing the x scale must exceed 1 while y drops below 1, a squash
        // rather than a uniform growth.
        boing.Boing();
        Host.Run(3);
        Vector3 squashed = boing.transform.localScale;
        Assert.True(squashed.x > 1 && squashed.y < 1);
        // One more second must bring the scale back to exactly one and clear doTheBoing, so the
        // effect has to end by itself within that time.
        Host.RunFor(1);
        Assert.Equal(new Vector3(1, 1, 1), boing.transform.localScale);
        Assert.False(boing.doTheBoing);
    }

    [Fact]
    public void ALeafCrossesFromItsSideAndRespawnsPastTheEdge()
    {
        WindObject leaf = null;
        Scene("world_1_1_01", () => { leaf = Obj("Leaf", 0, 10, 0).AddComponent<WindObject>(); leaf.Speed = 600; leaf.wind_side = 1; });
        float start = leaf.transform.position.x;
        // With wind_side 1 the leaf is expected to start to the right, between 31 and 90 on x,
        // with a uniform scale from 0.5 to 1 on x and y.
        Assert.InRange(start, 31, 90);
        float scale = leaf.transform.localScale.x;
        Assert.InRange(scale, 0.5f, 1);
        Assert.Equal(scale, leaf.transform.localScale.y);
        // One frame without the Go message must leave x where it started.
        Host.Frame();
        Assert.Equal(start, leaf.transform.position.x);
        // nothing in the scripts starts the leaf: the level does, by message
        leaf.gameObject.SendMessage("Go");
        Host.Frame();
        start = leaf.transform.position.x;
        Host.Frame();
        Assert.True(leaf.transform.position.x < start);
        // The leaf moves left each frame, and its y stays within 7 of the start height of 10.
        Assert.InRange(leaf.transform.position.y, 10 - 7, 10 + 7);
        float previous = leaf.transform.position.x;
        bool respawned = false;
        // Respawned latches true the first time x grows between two calls, since a leaf moving
        // left only gains x when it is put back past the edge.
        bool Respawned() { respawned |= leaf.transform.position.x > previous; previous = leaf.transform.position.x; return respawned; }
        Assert.True(RunUntil(Respawned, 20));
        // After the jump, previous holds the new x, which must lie in the same 31 to 90 start
        // band.
        Assert.True(previous >= 31 && previous <= 90);
        // however it starts, a slow leaf never drifts back
        leaf.Speed = 1;
        // Forty restarts at speed 1 check that each random start still moves left on the very next
        // frame.
        for (int i = 0; i < 40; i++)
        {
            leaf.gameObject.SendMessage("Go");
            Host.Frame();
            previous = leaf.transform.position.x;
            Host.Frame();
            Assert.True(leaf.transform.position.x < previous);
        }
    }

    [Fact]
    public void CloudsScrollAndTextureOffsetsAreSet()
    {
        Sprite clouds = null;
        AnimatedTextureUV uv = null;
        Scene("menu_menu", () =>
        {
            GameObject go = Obj("Clouds");
            clouds = go.AddComponent<Sprite>();
            clouds.lowerLeftPixel = new Vector2(100, 7);
            Clouds c = go.AddComponent<Clouds>();
            c.sprite = clouds;
            c.scroll_speed = 30;
            // AnimatedTextureUV is given a Renderer and a PackedSprite on its own object, because
            // the asserts read both of them.
            uv = Obj("Water").AddComponent<AnimatedTextureUV>();
            uv.gameObject.AddComponent<Renderer>();
            uv.sprite = uv.gameObject.AddComponent<PackedSprite>();
        });
        Host.RunFor(1);
        // At scroll_speed 30 the expected pixel shift after one run second is 31, matched to one
        // decimal place, while y keeps its 7.
        Assert.Equal(100 - 31, clouds.lowerLeftPixel.x, 1);
        Assert.Equal(7, clouds.lowerLeftPixel.y);
        Assert.Equal(20, uv.sprite.staticFrameInfo.topLeftOffset.x);
        Assert.Equal(new Vector2(100, 0), uv.renderer.material.textureOffsets["_MainTex"]);
    }

    [Fact]
    public void AngularDragRisesAfterTwoSlowSecondsAndDropsOnACollision()
    {
        Rigidbody body = null;
        Scene("world_1_1_01", () =>
        {
            body = Obj("Monster").AddComponent<Rigidbody>();
            body.angularDrag = 1;
            // Speed 4 counts as slow, so the dampener must leave the drag at 1 for the first 1.9
            // seconds.
            body.velocity = new Vector3(4, 0, 0);
            body.gameObject.AddComponent<AngularVelocityDampener>();
        });
        Host.RunFor(1.9f);
        Assert.Equal(1, body.angularDrag);
        Host.RunFor(0.3f);
        // At 2.2 seconds the expected drag is 1 + 16 * 0.5 = 9, matched to three decimals.
        Assert.Equal(1 + 16 * 0.5f, body.angularDrag, 3);
        // A collision restores the base drag of 1 at once, with no frame run in between.
        body.gameObject.SendMessage("OnCollisionEnter", new Collision());
        Assert.Equal(1, body.angularDrag);
        // At speed 10 the drag stays at 1 for three seconds, so fast motion never triggers the
        // rise.
        body.velocity = new Vector3(10, 0, 0);
        Host.RunFor(3);
        Assert.Equal(1, body.angularDrag);
    }

    [Fact]
    public void ThePreviousLaunchShowsOnTheSameLevelOnly()
    {
        Level level = null;
        Scene("world_1_1_06", () => level = Level.Build(false));
        Host.Frame();
        PreviousLaunchIndicator indicator = Object.FindObjectOfType(typeof(PreviousLaunchIndicator)) as PreviousLaunchIndicator;
        // With nothing recorded yet, showing the indicator leaves its arrow hidden.
        level.target.ShowPreviousLaunchIndicator();
        Assert.True(indicator.ArrowSprite.IsHidden());
        // Recording x 4 and 90 then showing it puts the arrow at x 4 with a z rotation of 180.
        level.target.SetPreviousLaunchIndicator(4, 90);
        level.target.ShowPreviousLaunchIndicator();
        Assert.False(indicator.ArrowSprite.IsHidden());
        Assert.Equal(4, indicator.transform.position.x);
        Assert.Equal(180, indicator.transform.eulerAngles.z, 2);

        // Rebuilding the same level keeps the record, so the record must outlive the scene that
        // made it.
        Scene("world_1_1_06", () => level = Level.Build(false));
        Host.Frame();
        level.target.ShowPreviousLaunchIndicator();
        indicator = Object.FindObjectOfType(typeof(PreviousLaunchIndicator)) as PreviousLaunchIndicator;
        Assert.False(indicator.ArrowSprite.IsHidden());

        // A different level hides the arrow, so the record belongs to the level it was made on.
        Scene("world_1_1_07", () => level = Level.Build(false));
        Host.Frame();
        level.target.ShowPreviousLaunchIndicator();
        indicator = Object.FindObjectOfType(typeof(PreviousLaunchIndicator)) as PreviousLaunchIndicator;
        Assert.True(indicator.ArrowSprite.IsHidden());
    }
}

/*
 * Checks InputManager and ButtonUtil against scripted presses, moves and releases on a host whose
 * platform can be switched. Manager builds a camera and an InputManager in a fresh scene and
 * returns the static instance. ButtonUtil.State is asked about box-collider objects whose screen
 * points come from the main camera. Across a press, a still frame, a drag off the object, a drag
 * back and a release, the tests expect the codes 1, 0, 2, 1 and 3, then 0 again.
 */
using UnityEngine;
using Xunit;

public class InputTests : World
{
    private static InputManager Manager()
    {
        Scene("menu_menu", () => { Program.BuildCamera(); Obj("Input").AddComponent<InputManager>(); });
        return InputManager.instance;
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.WindowsPlayer)]
    public void InputManagerReportsAPressAMoveAndARelease(RuntimePlatform platform)
    {
        Host.platform = platform;
        InputManager input = Manager();
        // Of the two platforms in the theory, only Android reports a touch device.
        Assert.Equal(platform == RuntimePlatform.Android, input.isTouchDevice());
        Assert.False(input.hasTouchEvent());
        Host.Press(100, 50);
        Host.Frame();
        Assert.True(input.hasTouchEvent() && input.touchBegan());
        // The press at (100, 50) comes back as a screen position with z 0.
        Assert.Equal(new Vector3(100, 50, 0), input.touchPosition());
        Host.Frame();
        // A second frame with the pointer still must not count as a move.
        Assert.False(input.touchMoved());
        Host.Move(120, 60);
        Host.Frame();
        // the mouse's move is seen during the frame only, before LateUpdate keeps its position
        Assert.Equal(input.isTouchDevice(), input.touchMoved());
        Host.Release();
        Host.Frame();
        Assert.True(input.touchEnded());
        Host.Frame();
        // One frame after the touch ends, no event remains.
        Assert.False(input.hasTouchEvent());
    }

    [Fact]
    public void OnATouchDeviceWithNoTouchTheManagerWarns()
    {
        Host.platform = RuntimePlatform.IPhonePlayer;
        // On an iPhone platform with no touch, asking for the position writes a warning line to
        // GameDebugText instead of throwing.
        Manager().touchPosition();
        Assert.Contains("InputManager: Touch count == 0!", GameDebugText.Lines);
    }

    [Fact]
    public void ButtonUtilReportsEachStateOncePerFrameForTheTrackedButtonOnly()
    {
        GameObject a = null, b = null;
        Scene("menu_menu", () =>
        {
            Program.BuildCamera();
            a = Obj("A", -2, 0); a.AddComponent<BoxCollider>();
            b = Obj("B", 2, 0); b.AddComponent<BoxCollider>();
        });
        Vector3 onA = Camera.main.WorldToScreenPoint(a.transform.position);
        // States asks about a, then b, then a again in the same frame, so both answers for a must
        // agree and b, never under the pointer, must stay 0.
        int[] States() { return new[] { ButtonUtil.State(a), ButtonUtil.State(b), ButtonUtil.State(a) }; }
        Host.Press(onA.x, onA.y);
        Host.Frame();
        Assert.Equal(new[] { 1, 0, 1 }, States());
        Host.Frame();
        Assert.Equal(new[] { 0, 0, 0 }, States());
        // Moving the pointer 100 pixels up is expected to take it off A, which gives state 2.
        Host.Move(onA.x, onA.y + 100);
        Host.Frame();
        Assert.Equal(new[] { 2, 0, 2 }, States());
        Host.Move(onA.x, onA.y);
        Host.Frame();
        Assert.Equal(new[] { 1, 0, 1 }, States());
        Host.Release();
        Host.Frame();
        Assert.Equal(new[] { 3, 0, 3 }, States());
        Host.Frame();
        Assert.Equal(new[] { 0, 0, 0 }, States());
    }

    [Fact]
    public void ReleasingAfterDraggingOffIsNoClick()
    {
        GameObject a = null;
        Scene("menu_menu", () => { Program.BuildCamera(); a = Obj("A", -2, 0); a.AddComponent<BoxCollider>(); });
        Vector3 onA = Camera.main.WorldToScreenPoint(a.transform.position);
        Host.Press(onA.x, onA.y);
        Host.Frame();
        // State is polled on the press and again after the drag, so ButtonUtil sees both, and the
        // later release off A gives BUTTON_UNTOUCHED rather than a click.
        ButtonUtil.State(a);
        Host.Move(onA.x + 200, onA.y);
        Host.Frame();
        ButtonUtil.State(a);
        Host.Frame();
        Host.Release();
        Host.Frame();
        Assert.Equal(ButtonUtil.BUTTON_UNTOUCHED, ButtonUtil.State(a));
    }
}

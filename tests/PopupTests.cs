/*
 * Tests PopupMgr through the popup that Program.BuildPopup puts into a menu scene: button
 * callbacks, refusal of a second popup, a popup opened from inside a callback, the behaviour when
 * no popup exists, the tap blocker, the process gears and the help button. Each button's callback
 * receives a bool, and the popup is closed and its title cleared once answered. Title and text are
 * read from the TitleText and Text objects.
 */
using UnityEngine;
using Xunit;

public class PopupTests : World
{
    /// <summary>
    /// Implements Boo's ICallable so it can serve as a button delegate and record whether a tap
    /// ever reached it.
    /// </summary>
    private sealed class Called : Boo.Lang.ICallable
    {
        public bool called;
        public object Call(object[] args) { called = true; return null; }
    }

    private PopupMgr popup;

    /// <summary>
    /// Builds the menu with a popup and runs one frame before any ShowPopup call.
    /// </summary>
    private void Open()
    {
        Scene("menu_menu", () => { Menu(); popup = Program.BuildPopup(); });
        Host.Frame();
    }

    private static string Title { get { return GameObject.Find("TitleText").GetComponent<TextMesh>().text; } }

    [Theory]
    [InlineData(PopupMgrStyle.confirm, "Yes", true)]
    [InlineData(PopupMgrStyle.confirm, "No", false)]
    [InlineData(PopupMgrStyle.done, "Ok", true)]
    [InlineData(PopupMgrStyle.oops, "X", false)]
    public void APopupsButtonsCallBack(PopupMgrStyle style, string button, bool result)
    {
        Open();
        bool? answer = null;
        PopupMgr.ShowPopup("Title", "Text", style, new CallableAction<bool>(r => answer = r));
        // The title sprite plays an animation named after the style, for example "confirm".
        Assert.Equal(style.ToString(), Anim(popup.Title));
        // Yes and Ok answer true. No and X answer false.
        Host.Tap(GameObject.Find(button));
        Assert.Equal(result, answer);
        Assert.False(PopupMgr.IsPopupShowing());
        Assert.Equal(string.Empty, Title);
    }

    [Fact]
    public void OnlyOnePopupShowsAtATime()
    {
        Open();
        PopupMgr.ShowPopup("First", "a", PopupMgrStyle.help);
        // A second ShowPopup while one is showing leaves the first in place and logs the error.
        PopupMgr.ShowPopup("Second", "b", PopupMgrStyle.help);
        Assert.Equal("First", Title);
        Assert.Contains("Error: Popup already showing!", Host.log);
    }

    [Fact]
    public void APopupOpenedByACallbackKeepsItsOwnCallback()
    {
        Open();
        bool? second = null;
        // The second popup is opened from inside the first one's callback. It must still show and
        // get its own answer, so by then the first popup no longer counts as showing.
        PopupMgr.ShowPopup("First", "a", PopupMgrStyle.confirm, new CallableAction<bool>(r =>
            PopupMgr.ShowPopup("Second", "b", PopupMgrStyle.done, new CallableAction<bool>(s => second = s))));
        Host.Tap(GameObject.Find("Yes"));
        Assert.Equal("Second", Title);
        Host.Tap(GameObject.Find("Ok"));
        Assert.True(second);
    }

    [Fact]
    public void WithNoPopupInTheSceneTheCallbackHearsFalseAtOnce()
    {
        // The scene has no popup, so the callback gets false at once and nothing counts as
        // showing.
        Scene("menu_menu", () => Menu());
        bool? answer = null;
        PopupMgr.ShowPopup("Title", "Text", PopupMgrStyle.confirm, new CallableAction<bool>(r => answer = r));
        Assert.False(answer);
        Assert.False(PopupMgr.IsPopupShowing());
    }

    [Fact]
    public void TheBlockerCoversTheScreenOnlyWhileAPopupShows()
    {
        var under = new Called();
        // A button with a recording delegate sits under the popup's area at x = -5.
        Scene("menu_menu", () => { Menu(); popup = Program.BuildPopup(); TapButton("Under", -5, 0).SetDelegate(under); });
        Host.Frame();
        BoxCollider blocker = popup.GetComponent<BoxCollider>();
        // The blocker collider is zero-sized while hidden. It grows to 20 x 20 x 1 while a popup
        // shows and swallows the tap on Under.
        Assert.Equal(Vector3.zero, blocker.size);
        PopupMgr.ShowPopup("Help", "text", PopupMgrStyle.help);
        Assert.Equal(new Vector3(20, 20, 1), blocker.size);
        Host.Tap(GameObject.Find("Under"));
        Assert.False(under.called);
        PopupMgr.HidePopup();
        Host.Tap(GameObject.Find("Under"));
        Assert.True(under.called);
    }

    [Theory]
    [InlineData(PopupMgrStyle.process, true)]
    [InlineData(PopupMgrStyle.help, false)]
    public void TheGearsTurnOnlyWhileProcessing(PopupMgrStyle style, bool turning)
    {
        Open();
        PopupMgr.ShowPopup("Title", "Text", style);
        Host.Frame();
        // The gear angle is taken after a frame, and after three more units it may only differ for
        // the process style.
        float before = popup.Gears.SmallGear.transform.eulerAngles.z;
        Host.Run(3);
        Assert.Equal(turning, !popup.Gears.SmallGear.IsHidden());
        Assert.Equal(turning, popup.Gears.SmallGear.transform.eulerAngles.z != before);
    }

    [Fact]
    public void TheHelpButtonShowsItsMessage()
    {
        Scene("menu_menu", () =>
        {
            Menu(); Program.BuildPopup();
            button_help_popup help = TapButton("Help", -5, 0).gameObject.AddComponent<button_help_popup>();
            help.MsgTitle = "How to play";
            help.MsgText = "Launch the monster";
        });
        Host.Frame();
        Host.Tap(GameObject.Find("Help"));
        Assert.Equal("How to play", Title);
        Assert.Equal("help", Anim(GameObject.Find("Title").GetComponent<PackedSprite>()));
    }
}

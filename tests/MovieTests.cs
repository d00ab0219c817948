/*
 * Tests the intro, tutorial and outro movie buttons, the wallpaper save buttons and the sound
 * toggle. Outros builds three outro buttons that share three TV sprites and three Score_Manager
 * limits of 10, 20 and 30, plus a close-frame button linked to all three. The outro tests then set
 * GameComplete and TotalParts to decide which movies play and which limit markers stay visible.
 * Results are read back from Host.moviesPlayed, Plugins.asked and AchievementsManager.instance.
 */
using UnityEngine;
using Xunit;

public class MovieTests : World
{
    [Fact]
    public void TheIntroAndTutorialButtonsPlayTheirMovies()
    {
        // The movies are expected in tap order.
        Scene("menu_options", () => { Menu(); Hit<button_play_intro>("Intro", -3, 0); Hit<button_tutorial>("Tutorial", 3, 0); });
        Host.Tap(GameObject.Find("Intro"));
        Host.Tap(GameObject.Find("Tutorial"));
        Assert.Equal(new[] { "intro.mp4", "tutorial.mp4" }, Host.moviesPlayed);
    }

    /// <summary>
    /// Filled by Outros. Index 0, 1 and 2 hold outro 1, 2 and 3.
    /// </summary>
    private button_play_movie[] outros;
    private button_close_frame close;

    private void Outros()
    {
        Scene("menu_movies", () =>
        {
            Menu(); Program.BuildManagers();
            outros = new button_play_movie[3];
            PackedSprite[] tvs = { Sprite("Tv1", -3, 2), Sprite("Tv2", 0, 2), Sprite("Tv3", 3, 2) };
            for (int i = 0; i < 3; i++)
            {
                // Buttons sit at x = -3, 0 and 3, in the same columns as the TVs above them.
                button_play_movie b = outros[i] = Hit<button_play_movie>("Outro" + (i + 1), -3 + 3 * i, 0);
                // Exactly one movie flag is true on each button.
                b.isMovie1 = i == 0; b.isMovie2 = i == 1; b.isMovie3 = i == 2;
                (b.tv1, b.tv2, b.tv3) = (tvs[0], tvs[1], tvs[2]);
            }
            for (int i = 0; i < 3; i++)
            {
                Score_Manager limit = Obj("Limit" + (i + 1), -3 + 3 * i, -2).AddComponent<Score_Manager>();
                // Limit i+1 gets a score of 10 * (i+1), giving 10, 20 and 30.
                limit.score = 10 * (i + 1);
                // The limit1..limit3 fields are set by reflection from the built name, so every
                // button receives all three limit objects.
                foreach (button_play_movie b in outros) typeof(button_play_movie).GetField("limit" + (i + 1)).SetValue(b, limit);
            }
            close = Hit<button_close_frame>("Close", 5, 4);
            close.butt1 = outros[0]; close.butt2 = outros[1]; close.butt3 = outros[2];
        });
    }

    [Fact]
    public void OutrosUnlockAtTheirPartsOnceTheGameIsCompleteAndCompleteAchievements()
    {
        // With 20 parts, the limits of 10 and 20 are reached and 30 is not. Only outro 1 and outro
        // 2 play, and the third limit marker stays active while the first is hidden.
        PlayerPrefs.SetInt("GameComplete", 1);
        PlayerPrefs.SetInt("TotalParts", 20);
        Outros();
        Host.Frame();
        Host.Tap(outros[0].gameObject);
        Host.Tap(outros[1].gameObject);
        Host.Tap(outros[2].gameObject);
        Assert.Equal(new[] { "outro1.mp4", "outro2.mp4" }, Host.moviesPlayed);
        // Each tapped outro that plays marks its achievement complete. The third outro's
        // achievement stays incomplete.
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(45) && AchievementsManager.instance.IsAchievementCompleted(44));
        Assert.False(AchievementsManager.instance.IsAchievementCompleted(43));
        Assert.True(outros[2].limit3.gameObject.active);
        Assert.False(outros[0].limit1.gameObject.active);
    }

    [Fact]
    public void BeforeTheGameIsCompleteTheOutrosStayHiddenUntilTheFrameReloadsThem()
    {
        // GameComplete is left unset, so the outros start inactive and a tap on them plays
        // nothing.
        PlayerPrefs.SetInt("TotalParts", 50);
        Outros();
        Assert.False(outros[0].gameObject.active);
        Host.Tap(outros[0].gameObject);
        Assert.Empty(Host.moviesPlayed);
        PlayerPrefs.SetInt("GameComplete", 1);
        // Closing the frame makes the outros read GameComplete again. With 50 parts every limit is
        // met, so outro 3 now plays.
        Tap(close);
        Assert.True(outros[0].gameObject.active);
        Host.Tap(outros[2].gameObject);
        Assert.Equal(new[] { "outro3.mp4" }, Host.moviesPlayed);
    }

    [Theory]
    [InlineData(480, "1_320x480.jpg")]
    [InlineData(960, "2_640x960.jpg")]
    [InlineData(1024, "3_1024x1024.jpg")]
    public void AWallpaperIsSavedInTheCamerasSize(int width, string file)
    {
        // The screen width picks the saved size: 480 gives 320x480, 960 gives 640x960, and 1024
        // gives 1024x1024.
        Host.screenWidth = width;
        // The wallpaper number is the file name's first character, so "2_640x960.jpg" gives 2.
        int number = int.Parse(file.Substring(0, 1));
        Scene("menu_wallpapers", () => { Menu(); Program.BuildManagers(); Hit<button_save_wallpaper>("Save", 0, 0).wallpaper_number = number; });
        Host.Tap(GameObject.Find("Save"));
        // Tapped twice, but Single requires exactly one save request for that file.
        Host.Tap(GameObject.Find("Save"));
        Assert.Single(Plugins.asked.FindAll(a => a.StartsWith("SaveImageToPhotoAlbum") && a.EndsWith(file)));
    }

    [Fact]
    public void SavingAllThreeWallpapersCompletesAnAchievement()
    {
        Scene("menu_wallpapers", () =>
        {
            Menu(); Program.BuildManagers();
            for (int i = 1; i <= 3; i++) Hit<button_save_wallpaper>("Save" + i, -4 + 2 * i, 0).wallpaper_number = i;
        });
        Host.Tap(GameObject.Find("Save1"));
        Host.Tap(GameObject.Find("Save2"));
        // The achievement completes only once all three different wallpapers have been saved.
        Assert.False(AchievementsManager.instance.IsAchievementCompleted(14));
        Host.Tap(GameObject.Find("Save3"));
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(14));
    }

    [Fact]
    public void TheSoundButtonFlipsTheSettingAndTheSound()
    {
        // As the asserts show, 1 stores sound on and 2 stores it off.
        PlayerPrefs.SetInt("Sound", 1);
        button_sound sound = null;
        Scene("menu_options", () => { Menu(); sound = Hit<button_sound>("Sound", 0, 0); });
        Assert.Equal("Sound_On", Anim(sound));
        var clip = new AudioClip();
        Tap(sound);
        Assert.Equal(2, PlayerPrefs.GetInt("Sound"));
        Assert.Equal("Sound_Off", Anim(sound));
        // While sound is off, PlayOnce must not create a SoundManager object.
        SoundManager.PlayOnce(clip, 1, 1);
        Assert.True(GameObject.Find("SoundManager") == null);
        Tap(sound);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        SoundManager.PlayOnce(clip, 0.5f, 1.2f);
        // After sound is switched back on, PlayOnce creates the SoundManager. It passes its clip
        // and both numbers, in order, to the AudioSource.
        Assert.Equal(new[] { (clip, 0.5f, 1.2f) }, GameObject.Find("SoundManager").GetComponent<AudioSource>().played);
    }

    [Fact]
    public void SoundStartsOffWhenNeverSwitchedOn()
    {
        // No Sound pref is set, so the button shows off and the setting reads as disabled.
        Scene("menu_options", () => { Menu(); Hit<button_sound>("Sound", 0, 0); });
        Assert.Equal("Sound_Off", Anim(GameObject.Find("Sound").GetComponent<PackedSprite>()));
        Assert.False(SoundManager.IsSoundEnabled());
    }
}

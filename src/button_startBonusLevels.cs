/*
 * Runs a bonus-pack button through the sibling button_generic_tap. Start asks AchievementsManager
 * whether pack bonusLevelNumber is unlocked and, if it is not, swaps in the store animations. A
 * tap, when in-app purchase is supported, loads bonusLevelName if the pack is unlocked and
 * storeLevelName otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class button_startBonusLevels : MonoBehaviour
{
    public string bonusLevelName;

    public string storeLevelName;

    public int bonusLevelNumber;

    public string GotoStorePressName;

    public string GotoStoreUnpressName;

    private button_generic_tap button;

    private bool isUnlocked;

    private FadeInOut fadeInOut;

    public button_startBonusLevels()
    {
        bonusLevelNumber = 1;
        GotoStorePressName = "Press_Store";
        GotoStoreUnpressName = "Unpress_Store";
    }

    public virtual void Awake()
    {
		button = gameObject.GetComponent<button_generic_tap>();
        button.SetDelegate(new CallableAction(ButtonPress));
        GameObject fader = GameObject.Find("Fade_Graphics");
        fadeInOut = fader.GetComponent<FadeInOut>();
        fadeInOut.fadeIn();
        PlayerPrefs.SetString("Total_Level","menu_menu");
		 
    }

    public virtual void Start()
    {
		if (AchievementsManager.instance != null) {
			isUnlocked = AchievementsManager.instance.IsBonusPackUnlocked(bonusLevelNumber);
		}

        // The GameDebug flag unlocks every bonus button, even when there is no
        // AchievementsManager.
        if (GameDebug.UnlockBonusLevelButtons) {
            isUnlocked = true;
        }
        if (!isUnlocked) {
            button.ButtonPressAnimName = GotoStorePressName;
            button.ButtonUnPressAnimName = GotoStoreUnpressName;
        }
        button.Show(true);
    }

    public virtual void ButtonPress()
    {
        // Without an AchievementsManager or IAP support, a tap does nothing, even for an unlocked
        // pack.
        if (AchievementsManager.instance == null ||
            !AchievementsManager.instance.SupportsIAP()) {
            return;
        }
        string levelToLoad = (!isUnlocked ? storeLevelName : bonusLevelName);
        if (!isUnlocked) {
            Store_Button_Bar.SetStartupButton("bonus");
        }
        // First-generation devices go through "menu_memory" with a fade, with the real target
        // saved under "FadeLevel"; other devices load the target at once without a fade.
        if (DeviceInfo.IsFirstGen) {
            PlayerPrefs.SetString("FadeLevel",levelToLoad);
            fadeInOut.LoadLevelName = "menu_memory";
            fadeInOut.fadeOut();
        }
        else {
            Application.LoadLevel(levelToLoad);
        }
    }

    public virtual void Main()
    {
    }
}

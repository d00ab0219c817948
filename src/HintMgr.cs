/*
 * Drives an in-level hint system. Awake reads per-level hint values from a CSV resource, creates a
 * hint menu and two HintIndicator objects, and loads the player's purchased hint level. A toggle
 * button calls HintButtonToggled through ToggledCallable to show or hide the menu. Update polls
 * the open menu for a chosen level, shows one indicator or switches on auto-play, and charges any
 * upgrade against the player's tofu total. Notify forwards the player's current shot values to the
 * active indicator. Per-level state is packed into one PlayerPrefs int, the tofu total goes
 * through PlayerPrefsSecure, and the menu button stays hidden until Enable(true).
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class HintMgr : MonoBehaviour {

public float Hint1Position = 0.0f; 
public float Hint1Angle = 0.0f; 
public float Hint1Power = 0.0f; 
public float Hint1Time = 0.0f; 
public float Hint2Position = 0.0f; 
public float Hint2Angle = 0.0f; 
public float Hint2Power = 0.0f; 
public float Hint2Time = 0.0f; 
public GameObject HintPrefab = null;
public GameObject HintMenuPrefab = null;
public GameObject HintMenuLocation = null;	//	the location at which to place the HintMenu
public button_generic_toggle MenuToggleButton = null;
protected HintIndicator Hint1;
protected HintIndicator Hint2;
protected HintMenu hintMenu;
/// <summary>
/// Active hint: 0 none, 1 first indicator, 2 second indicator, 3 auto-play.
/// </summary>
protected int curHint;
protected bool isEnabled;
protected bool autoPlay;
/// <summary>
/// Optional listener called with a single bool: true when the menu opens, false when it closes.
/// </summary>
protected ICallable MenuIsDisplayedDelegate;

/// <summary>
/// Copies of saved player values, refreshed by the PullIn methods and written back by the Post
/// methods.
/// </summary>
protected int playerValue_purchasedHintLevel;
protected int playerValue_totalTofu;
protected bool playerValue_autoPlayHintUsed;

protected float yPosition = 0;
protected int gameLevelNumber = 0;

/// <summary>
/// Adapts the toggle button's callback to HintButtonToggled; it expects the new toggled state as a
/// bool in args[0].
/// </summary>
private class ToggledCallable : ICallable {
    private readonly HintMgr owner;

    public ToggledCallable (HintMgr owner) {
        this.owner = owner;
    }

    public object Call (object[] args) {
        owner.HintButtonToggled((bool)args[0]);
        return null;
    }
}

public virtual void SetHeight (float height) {
    Hint1.SetHeight(height);
    Hint2.SetHeight(height);
}

public virtual void Notify (float curPosition, float curAngle, float curPower) {
    if (curHint == 1) {
        Hint1.Notify (curPosition, curAngle, curPower);
    }
    else if (curHint == 2 || curHint == 3) {
        Hint2.Notify (curPosition, curAngle, curPower);
    }
}

public virtual void Enable (bool enable) {
	// Acts only on a change of state, so repeated calls with the same value do nothing. Enabling
	// only shows the toggle button. Disabling hides both indicators, the menu and the button, and
	// tells the listener the menu closed only if it was open.
	if (enable != isEnabled) {
		//	show/hide menu
		if (enable) {
		    MenuToggleButton.Show (true);
		}
        else {
            Hint1.Show(false);
            Hint2.Show(false);
            if (hintMenu.IsShowing() && MenuIsDisplayedDelegate != null) {
                MenuIsDisplayedDelegate.Call (new object[] { false });
            }
            hintMenu.Hide();
            MenuToggleButton.Show (false);
        }
        
		isEnabled = enable;
	}
}

public virtual void MarkAutoPlayHintUsed () {
    if (!playerValue_autoPlayHintUsed) {
    
        // pull in player stuff that we don't want to overwrite
        PullInPlayerValues_LevelData();
        
        playerValue_autoPlayHintUsed = true;
    
        // Writes the purchased level and the flag back together, since both share one packed
        // PlayerPrefs value.
        PostPlayerValues_LevelData();
    }

}

public virtual bool HasAutoPlayHintBeenUsed () {
	return playerValue_autoPlayHintUsed;
}

public virtual bool AutoPlaySelected () {
	return autoPlay;
}

public virtual void SetMenuIsDisplayedDelegate (ICallable @delegate) {
    MenuIsDisplayedDelegate = @delegate;
}

public virtual void SetGameLevelNumber (int levelNum) {
    gameLevelNumber = levelNum;
}

/// <summary>
/// LoadHintValues must run before Setup so the indicators receive the CSV values rather than the
/// inspector defaults; the last Setup argument differs between the two indicators.
/// </summary>
public virtual void Awake () {
    //  load in appropriate hint values
    LoadHintValues();
    
    //  instantiate menu and hint prefabs
    
    GameObject go = Instantiate(HintMenuPrefab) as GameObject;
    Utils.AttachLocal(HintMenuLocation.transform, go.transform);
    hintMenu = go.GetComponent<HintMenu>();
    
    int monster = FindLevelMonster();	//	needed for the HintIndicator animations
    
    GameObject gos = Instantiate(HintPrefab) as GameObject;
    GameObject gos2 = Instantiate(HintPrefab) as GameObject;
    Hint1 = gos.GetComponent<HintIndicator>();
    Hint2 = gos2.GetComponent<HintIndicator>();
    Hint1.Setup(Hint1Position, Hint1Angle, Hint1Power, monster, false);
    Hint2.Setup(Hint2Position, Hint2Angle, Hint2Power, monster, true);
    
    // pull in player values and check to see if the gift hint was used previously
    
    PullInPlayerValues_LevelData();
    
}

public virtual void Start () {

    // Done in Start, after Awake has created hintMenu, because a toggle calls straight into
    // HintButtonToggled, which uses the menu.
    MenuToggleButton.SetDelegate ( new ToggledCallable(this) );
    
    MenuToggleButton.Show (false);
}

public virtual void Update () {

    // Runs only after the player picks a level in the open menu; the previous hint is cleared
    // before the new one is applied.
    if (isEnabled && hintMenu.IsShowing() && hintMenu.HasSelectedAHintLevel()) {
         // only one hint at a time shown
        Hint1.Show(false);
        Hint2.Show(false);
        autoPlay = false;
        curHint = 0; // default (hint level of 0 == disabled hint system)
        
        int hintLevel = (int)hintMenu.GetLastSelectedHintLevel();
        if (hintLevel > 0) {
            // Levels above 3 are only logged: no indicator or auto-play is turned on for them, but
            // the purchase step below still runs.
            if (hintLevel > 3) {
                GameDebugText.LogError("HintMgr: hint level too high: " + hintLevel);
            }
                
            if (hintLevel == 1) {
                Hint1.Show(true);
                curHint = 1;
            }
            else if (hintLevel == 2) {
                Hint2.Show(true);
                curHint = 2;
            }
            else if (hintLevel == 3) {
                autoPlay = true;
                curHint = 3;
            }
            
            // Only upgrades cost anything; choosing a level at or below the one already bought
            // just switches the display.
            if (hintLevel > playerValue_purchasedHintLevel) {
            
                // The charge is the difference of the cumulative costs, so moving from level 1 to
                // 3 costs HintLevel2Cost(3) minus HintLevel2Cost(1).
                int cost = HintCommon.HintLevel2Cost(hintLevel) - HintCommon.HintLevel2Cost(playerValue_purchasedHintLevel);
                int numAchServerHints = 0;
                
                // debug debit of juice, assume all needed juice was at hand when entering menu
                if (cost <= playerValue_totalTofu) {
                    // Adds the cost to the running TotalTofuSent counter; the events and
                    // leaderboard update below are sent only when the check on that key returns
                    // true.
                    int newTotal = Utils.AddToPlayerPrefsSecure("TotalTofuSent",cost);

                    if(SyrorexSecurity.CheckInvalidPlayerPrefsIntCritical("TotalTofuSent"))
                    {
                        SelrivoBase.PostEvent("hint_purchased", "", 
                            "{level:" + gameLevelNumber 
                            + ", prev_hint:"+playerValue_purchasedHintLevel 
                            + ", new_hint:" + hintLevel 
                            + ", cost:" + cost + "}", SelrivoBaseEventQueue.Spam);
                        SelrivoBase.PostEvent("jujubees_sent", "",
                            "{ sent:" + cost + ",total_sent:" + newTotal + "}", SelrivoBaseEventQueue.NonCritical);

                        if(AchievementsManager.instance != null)
                        {
                            AchievementsManager.instance.UpdateLeaderboardScore(LEADERBOARDNAMES.JUJUBEES_SENT, newTotal);
                        }
                    }

                    playerValue_totalTofu -= cost;
                    // Levels gained by this purchase, e.g. going from 1 to 3 adds 2.
                    numAchServerHints = numAchServerHints + (hintLevel - playerValue_purchasedHintLevel);
                    playerValue_purchasedHintLevel = hintLevel;
                }
                else {
                    GameDebugText.LogError("HintMgr: menu must have messed up: " + cost + ", " + playerValue_totalTofu);
                }

                // write out values
                PostPlayerValues();
                // When the upgrade could not be paid for, this adds 0, and PostPlayerValues above
                // saves the purchased level unchanged.
                Utils.AddToPlayerPrefs("TotalHints",numAchServerHints);
            }
        }
        hintMenu.Hide();
        if (MenuIsDisplayedDelegate != null) {
            MenuIsDisplayedDelegate.Call (new object[] { false });
        }
		// ForceToggle resets the button so its state matches the now hidden menu.
		MenuToggleButton.ForceToggle (false);
    }
}

public virtual void HintButtonToggled (bool toggled) {
   // menu popup
    if (toggled != hintMenu.IsShowing()) {
        if (toggled) {
            // update values to display (in case mid-level they updated, or somesuch)
            PullInPlayerValues();
        
            //show
            hintMenu.Show(playerValue_purchasedHintLevel, playerValue_totalTofu);
            if (MenuIsDisplayedDelegate != null) {
                MenuIsDisplayedDelegate.Call (new object[] { true });
            }
        }
        else {
            //hide
            hintMenu.Hide();
            if (MenuIsDisplayedDelegate != null) {
                MenuIsDisplayedDelegate.Call (new object[] { false });
            }
        }
    }
}

public virtual void PullInPlayerValues () {
	PullInPlayerValues_LevelData();

	// Unlike the per-level value, the tofu total is read through PlayerPrefsSecure under a key
	// without the level name, so it is shared by all levels.
	playerValue_totalTofu = PlayerPrefsSecure.GetInt("TotalTofu");
	
}

public virtual void PostPlayerValues () {
	PostPlayerValues_LevelData();
	
    // If the check on the TotalTofu key returns false, the total is set to 0 before it is saved.
    if(!SyrorexSecurity.CheckInvalidPlayerPrefsIntCritical("TotalTofu"))
        playerValue_totalTofu = 0;

	PlayerPrefsSecure.SetInt("TotalTofu", playerValue_totalTofu);
}

public virtual void PullInPlayerValues_LevelData () {
	int hintValues = PlayerPrefs.GetInt(Application.loadedLevelName + "_HintLevel");
    // The saved int holds the purchased level in the low 8 bits and the auto-play flag above them,
    // so 258 reads as level 2 with the flag set. A missing key reads as 0: no level bought and the
    // flag clear.
    playerValue_purchasedHintLevel = hintValues & 0xFF;
    playerValue_autoPlayHintUsed = ( ( hintValues >> 8 ) != 0 );
}

public virtual void PostPlayerValues_LevelData () {
    int hintValues = playerValue_purchasedHintLevel;
    // Inverse of the unpacking above: level 2 with the flag set gives 2 | 256 = 258.
    hintValues |= ( playerValue_autoPlayHintUsed ? 1 : 0 ) << 8;
	PlayerPrefs.SetInt(Application.loadedLevelName + "_HintLevel", hintValues);
}

public virtual void LoadHintValues () {

    string text = Utils.LoadTextFromResources("hints.csv");
    
    if (text != null) {
        // One row per line, with fields separated by commas.
        string[] lines = text.Split("\n"[0]);
         
        //parse the file contents searching for the correct row
        //Hint 1 and 2 are the same for every level
        string[] cur_line;
        float pos;
        float angle;
        float power;
        float Time;
        int monster;
        
        for(int i = 0; i < lines.Length; i++)
        {
        
            cur_line = lines[i].Split(","[0]);
            // Rows are matched on the loaded scene name in the first field, and fields 1 to 4 give
            // position, angle, power and time. Every matching row is applied, so the last one
            // wins; if none matches, the inspector values stay.
            if(cur_line[0] == Application.loadedLevelName)
            {
                pos   = UnityBuiltins.parseFloat(cur_line[1]);
                angle = UnityBuiltins.parseFloat(cur_line[2]);
                power = UnityBuiltins.parseFloat(cur_line[3]);
                Time  = UnityBuiltins.parseFloat(cur_line[4]);
                monster = UnityBuiltins.parseInt(cur_line[5]);

                Hint1Position  = Hint2Position = pos;
                Hint1Angle     = Hint2Angle = angle;
                Hint1Power     = Hint2Power = power;
                Hint1Time      = Hint2Time  = Time;
            }
        }
    }
    else {
        Debug.LogError("*** Could not open hints file!  Bad things will happen!");
    }
}

/// <summary>
/// Checks the root objects in a fixed order and returns the index of the first one found; if none
/// is present it logs an error and falls back to 0.
/// </summary>
public static int FindLevelMonster () {
    
    int monster = 0;
    
    if (GameObject.Find("/Mr U") != null) {
        monster = 0;
    }
    else if (GameObject.Find("/Mr Cube") != null) {
        monster = 1;
    }
    else if (GameObject.Find("/MsSmile") != null) {
        monster = 2;
    }
    else {
        GameDebugText.LogError("HintMgr couldn't find monster type! using Mr. U");
        monster = 0;
    }
    
    return monster;
}
}

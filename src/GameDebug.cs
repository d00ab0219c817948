using System;
using UnityEngine;

// This class can gather game debug options from different parts of the project
[System.Serializable]
public class GameDebug : MonoBehaviour
{
    /// <summary>
    /// These are static, process-wide switches that other scripts read. The component itself has no
    /// behaviour, and all switches default to off.
    /// </summary>
    public static bool UnlockAllLevels = false;
    public static bool EarnJujubeesOnMenuOpen = false;
    public static bool UnlockBonusLevelButtons = false;
    public static bool HintCostCheat = false;
    public static bool AllowReRegister = false;
    public static bool UseNormalPlayerPrefs = false;
    public static bool ShowDebugText = false;
    public static bool ShowFPS = false;
    public static bool ShowMonsterLaunchInfo = false;
}

/*
 * Resets all user data in three steps. A tap from the sibling button_generic_tap opens a
 * confirmation popup, and a yes shows a progress popup and calls SelrivoBase.ResetAll. Its
 * callback then clears achievements, security state and PlayerPrefs locally before showing a
 * success popup.
 */
using System;
using UnityEngine;

[Serializable]
public class button_reset_user_data : MonoBehaviour
    {
        public button_reset_user_data()
        {
        }
        
        public virtual void Awake()
        {
            button_generic_tap button = gameObject.GetComponent<button_generic_tap>();
            button.SetDelegate(new CallableAction(VerifyResetUserData));
        }
        
        public virtual void VerifyResetUserData()
        {
            PopupMgr.ShowPopup("Are You Sure?", "Delete all Mooniacs User Data?", PopupMgrStyle.confirm,
                new CallableAction<bool>(ResetUserData));
        }
        
        public virtual void ResetUserData(bool result)
        {
            // A false result leaves all data untouched.
            if (result) {
                PopupMgr.ShowPopup("Processing...", "Resetting Data...", PopupMgrStyle.process);
                // Local clearing waits for SelrivoBase.ResetAll to call back.
                SelrivoBase.ResetAll(new CallableAction<string>(ResetUserDataPartTwo));
            }
        }
        
        public virtual void ResetUserDataPartTwo(string json)
        {
            if (AchievementsManager.instance != null) {
                AchievementsManager.instance.ResetAll();
            }
            
            SyrorexSecurity.ResetAll();
            
            // No keys are named as exceptions.
            string[] dontClear = new string[0];
            Utils.ErasePlayerPrefsExcept(dontClear);
            
            // The After hooks run only after every store has been cleared and PlayerPrefs erased.
            SyrorexSecurity.AfterResetAllData();
            SelrivoBase.AfterResetAllData();
            if (AchievementsManager.instance != null) {
                AchievementsManager.instance.AfterResetAllData();
            }
            
            PopupMgr.HidePopup();
            PopupMgr.ShowPopup("Success!", "Okay, Data has been Reset!", PopupMgrStyle.done);
        }
        
        public virtual void Main()
        {
        }
    }

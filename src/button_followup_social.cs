/*
 * Opens a social or more-games page in a web view when the button_generic_tap on the same
 * GameObject fires; Start registers Click as its delegate. Click picks a link by the first set
 * flag among isFacebookButton, isTwitterButton and isMoreGamesButton. It chooses the more-games
 * link by platform and distributor. With no network, it asks AchievementsManager to report the
 * missing connection.
 */
using System;

[System.Serializable]
public class button_followup_social : UnityEngine.MonoBehaviour{
    public bool isFacebookButton;
    public bool isTwitterButton;
    public bool isMoreGamesButton;
    public button_followup_social() {
    }
    public virtual void Start() {
        button_generic_tap tap;
        tap = this.gameObject.GetComponent<button_generic_tap>();
        tap.SetDelegate(new CallableAction(this.Click));
    }
    public virtual void Click() {
        if(UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable) {
            // A current resolution wider than 512 counts as a tablet; 1024 gives mode 1 and 480
            // gives 0.
            bool isTablet = UnityEngine.Screen.currentResolution.width > 512 ? true : false;
            // With no flag set, linkToOpen stays null and nothing opens.
            string linkToOpen = null;
            if(this.isFacebookButton) {
                linkToOpen = "http://www.facebook.com/ExampleGamePage";
            }
            else {
                if(this.isTwitterButton) {
                    linkToOpen = "http://twitter.com/#!/ExampleGamePage";
                }
                else {
                    if(this.isMoreGamesButton) {
                        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
                            linkToOpen = "http://www.games.example/ios";
                        }
                        else {
                            if(DeviceInfo.AppDistributor == AppDistributor.Google) {
                                linkToOpen = "https://market.android.com/developer?pub=Example+Publisher&start=0&num=12";
                            }
                            else {
                                linkToOpen = "http://www.games.example/mobile";
                            }
                        }
                    }
                }
            }
            if(linkToOpen != null) {
                BjjSystemUtils.OpenPageInWebView(linkToOpen, isTablet ? 1 : 0);
            }
        }
        else {
            // Without an instance, an offline tap does nothing.
            if(AchievementsManager.instance != null) {
                AchievementsManager.instance.InformAboutMissingConnection();
            }
        }
    }
    public virtual void Main() {
    }
}

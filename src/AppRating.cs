/*
 * Decides when to show an app-rating dialog, using PlayerPrefs to remember the build version it
 * last showed for and the next timestamp at which asking is allowed. DisplayDialogIfAppropriate
 * needs a store link for the running platform and skips users whose last answer was already-rated.
 * It goes on only for a new build or a remind-later answer, and CheckTime then gates on the stored
 * time.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AppRating : MonoBehaviour {
	public static int secondsToInitialDisplay = 5 * 60 * 60; //5 hours
	public static int secondsToSubsequentDisplay = 22 * 60 * 60; //22 hours

	public static String GetAppRatingLink() {
		String link = null;
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			link = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=437705736";
		} else if ((Application.platform == RuntimePlatform.Android) && (DeviceInfo.AppDistributor == AppDistributor.Google)) {
			String packageName = "com.garmefengames.mooniacs";
			link = "market://details?id="+packageName;
		}

		return link;
	}

	public static void DisplayDialogIfAppropriate() {

		String AppLink = GetAppRatingLink();

		if (AppLink != null)  {
			BjjSystemUtils.AppRatingResponse response = BjjSystemUtils.GetLastAppRatingResponse();
			if (response != BjjSystemUtils.AppRatingResponse.AlreadyRatedApp) {
				bool  shouldDisplayDialog = CheckForNewBuildVersion();
				if ( shouldDisplayDialog || response == BjjSystemUtils.AppRatingResponse.RemindLater) {
					if(CheckTime()) {
						BjjSystemUtils.ShowAppRatingDialog (AppLink);
						if(shouldDisplayDialog) {
							// The build version is saved only once the dialog has actually shown,
							// so a new build keeps counting as new until the time gate opens.
							SetBuildVersion();
						}
					};
				}
			}
		}
	}

	private static bool CheckForNewBuildVersion() {

		return ( BjjSystemUtils.GetBuildVersion() != PlayerPrefs.GetString("RateApp_LastBuildVersion") );
	}

	private static void SetBuildVersion() {
		PlayerPrefs.SetString("RateApp_LastBuildVersion",BjjSystemUtils.GetBuildVersion());
	}

	private static bool CheckTime() {
		bool display = false;

		int curTime = checked((int)Utils.GetTimeStamp());
		int nextTimeToAsk = PlayerPrefs.GetInt("RateApp_NextTimeToAsk");

		// A stored 0 means no time is set yet, so the first call only schedules now plus 5 hours
		// and returns false.
		if (nextTimeToAsk == 0)
			PlayerPrefs.SetInt("RateApp_NextTimeToAsk",curTime + secondsToInitialDisplay);
		else if ( curTime >= nextTimeToAsk ) {
			display = true;
			PlayerPrefs.SetInt("RateApp_NextTimeToAsk",curTime + secondsToSubsequentDisplay);
		}

		return display;
	}	
}

using UnityEngine;

[System.Serializable]
public class DeviceInfo : MonoBehaviour {

	public static bool			IsTouchDevice;		// true if iphone/ipod touch, false if mac
	public static bool			IsFirstGen;			// true if using a first gen iPhone/iPod Touch
	public static bool			IsHiDef;			// true if using an iPhone 4
	public static string		FacebookAppKey;
	public static string		FacebookAppSecret;
	public static AppDistributor AppDistributor;
	/// <summary>
	/// Runs once before first use; the distributor is always Google in this code.
	/// </summary>
	static DeviceInfo()
	{
		IsTouchDevice = ( Application.platform == RuntimePlatform.IPhonePlayer ||
						  Application.platform == RuntimePlatform.Android);
		// Lists the older device generations treated as first generation.
		IsFirstGen =	( iPhoneSettings.generation == iPhoneGeneration.iPhone ||
						  iPhoneSettings.generation == iPhoneGeneration.iPhone3G ||	
						  iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen ||
						  iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen);
		FacebookAppKey	= "YOUR_FACEBOOK_APP_KEY";
		FacebookAppSecret = "YOUR_FACEBOOK_APP_SECRET";
		
		AppDistributor = global::AppDistributor.Google;
	}
}

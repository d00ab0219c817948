/*
 * Runs the boot screen. Update waits for the sound-done button, then removes it, moves the sound
 * toggle off-screen, hides the share buttons and starts the loading screens. On Android a
 * coroutine checks the license, waiting up to 45 seconds for a genuine-status result when online.
 * A genuine result stores an allowance of offline launches, and a non-genuine one shows a popup
 * that quits. Offline or after a timeout, each launch spends one stored launch and warns below
 * three; with none left, a popup quits the app.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class Bootup_WELMERIA : MonoBehaviour {

	public button_bootup_welmeria_sounddone	SoundDoneButton;
	public button_sound					SoundChangeButton;
	public button_generic_tap			FaceBookButton;
	public button_generic_tap			TwitterButton;

	public LoadLevelWithLoadingScreen	LoadLevelScreens;

	public virtual void Start()
	{
		// Started by name as a coroutine; on other platforms it finishes at once without any
		// check.
		StartCoroutine("LicencingCoroutine");
	}
	
	public virtual void Update()
	{
		if ( SoundDoneButton != null && SoundDoneButton.IsSoundDone())
		{
			GameObject.Destroy(SoundDoneButton.gameObject);
			SoundDoneButton	= null;
			
			//also move the sound toggle button off-screen
			const float XBump	= 9999.0f;
			Vector3 pos = SoundChangeButton.gameObject.transform.position;
			pos.x	= XBump;
			SoundChangeButton.gameObject.transform.position	= pos;				
						
			FaceBookButton.Show(false);
			TwitterButton.Show(false);
			
			LoadLevelScreens.BeginScreens();
		}
	}

	
	public virtual IEnumerator LicencingCoroutine() 
	{	
		bool IsGood = true;	//assume that we did everything correctly

		if ( Application.platform == RuntimePlatform.Android)
		{
			const string	VERIFICATION_KEY	= "SelrivoBeesDesiredInMenuMain";
			const int		NUM_FAKE_SELRIVO_BEES	= 10;
			const int		FAKE_SELRIVO_MULTIPLIER= 35736;
			const int		MIN_FRIENDLINESS	= 3;
	
			// The stored count is offset by FAKE_SELRIVO_MULTIPLIER, so a stored 35746 means 10
			// offline launches remain.
			int verificationValue = PlayerPrefsSecure.GetInt(VERIFICATION_KEY);
			
			// A value that fails secure verification is dropped and treated as zero launches left,
			// so offline play then stops.
			if ( PlayerPrefsSecure.HadUnverifiedInt(VERIFICATION_KEY))
			{
				PlayerPrefsSecure.RemoveUnverifiedInt(VERIFICATION_KEY);
				verificationValue	= 0;
				PlayerPrefs.SetInt(VERIFICATION_KEY,0);
			}
			
			// Zero, the unset value, skips the offset and stays zero.
			if ( verificationValue > 0)
				verificationValue -= FAKE_SELRIVO_MULTIPLIER;
				
			bool internetWasReachable = ( Application.internetReachability != NetworkReachability.NotReachable );
			
			bool giveUpTryingToVerify = false;
			if ( internetWasReachable)
			{
				bool displayedVerifying = false;
				
				float timeTryingToVerify = Time.time + 45.0f;	//try to verify for no longer than 45 seconds
				// Polls once a second. Losing the connection or passing the deadline ends the
				// wait, and the verifying popup is shown only on the first pass.
				while ( !iPhoneUtils.isApplicationGenuineAvailable)
				{
					if ( Application.internetReachability == NetworkReachability.NotReachable)
					{
						internetWasReachable	= false;
						break;
					}
						
					if ( Time.time >= timeTryingToVerify)
					{
						giveUpTryingToVerify = true;
						break;
					}
						
					if ( !displayedVerifying)
					{
						SoundDoneButton.Show(false);
						PopupMgr.ShowPopup("Processing...",
							"Verifying License...",
							PopupMgrStyle.process,
							null);
						displayedVerifying = true;
					}
				
					yield return new WaitForSeconds(1.0f);
				}
				
				if ( displayedVerifying)
				{
					PopupMgr.HidePopup();
					SoundDoneButton.Show(true);
				}	
				
				// A timeout is handled like being offline, so it spends a stored launch instead of
				// failing outright.
				if ( giveUpTryingToVerify)
					internetWasReachable	= false;
				
				if ( internetWasReachable)
				{
					// Resets the offline allowance to 10 launches, stored with the offset added.
					if ( iPhoneUtils.isApplicationGenuine)
						PlayerPrefsSecure.SetInt(VERIFICATION_KEY,NUM_FAKE_SELRIVO_BEES+FAKE_SELRIVO_MULTIPLIER);
					else
					{
						Debug.Log("MooniacsSecurity: *** Not Genuine App, Quitting");
						
						PlayerPrefsSecure.SetInt(VERIFICATION_KEY,0);
						IsGood		= false;
						
						SoundDoneButton.Show(false);
						PopupMgr.ShowPopup("License Failure!",
							"Sorry, this copy of The Mooniacs\ndoes not seem to be licensed!",
							PopupMgrStyle.oops,
							new CallableAction<bool>(OnBadLicenseDialog));
					}
				}
			}
			
			if ( !internetWasReachable)
			{
				if ( verificationValue > 0)
				{
					verificationValue--;
					PlayerPrefsSecure.SetInt(VERIFICATION_KEY,verificationValue+FAKE_SELRIVO_MULTIPLIER);
					
					// Example: a stored offset+3 becomes 2, which is below 3, so the popup says 2
					// more launches; offset+10 becomes 9 and shows nothing.
					if ( verificationValue < MIN_FRIENDLINESS)
					{
						string message = null;
						if ( giveUpTryingToVerify)
							message = "Could not determine license status,\nbut it's okay for now.";
						else if ( verificationValue == 0)
							message = "The next time that you play,\nyou must be connected to the internet!";
						else if ( verificationValue == 1)
							message = "You have 1 more launch\nbefore you must connect to the internet!";
						else
							message = "You have "+verificationValue+" more launches\nbefore you must connect to the internet!";
							
						SoundDoneButton.Show(false);
						PopupMgr.ShowPopup("License Verification!",
							message,
							PopupMgrStyle.oops,
							new CallableAction<bool>(OnGraceRunsDialog));
					}
				}
				else
				{
					string message = null;
					if ( giveUpTryingToVerify)
						message = "Sorry, but we could not determine\n your license status at this time!";
					else
						message = "Sorry, but you must be connected\n to the internet for verification!";
						
					IsGood		= false;
					
					SoundDoneButton.Show(false);
					PopupMgr.ShowPopup("Verification Failed!",
						message,
						PopupMgrStyle.oops,
						new CallableAction<bool>(OnBadLicenseDialog));
				}
			}		
		}
	}
	
	/// <summary>
	/// The result argument is ignored: closing the failure popup always quits.
	/// </summary>
	public virtual void OnBadLicenseDialog(bool result)
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Brings back the sound-done button that was hidden while the popup showed, so boot can go on.
	/// </summary>
	public virtual void OnGraceRunsDialog(bool result)
	{
		SoundDoneButton.Show(true);
	}


}

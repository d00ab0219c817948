/*
 * Keeps the player's achievements, pending leaderboard scores and unlocked level packs in memory,
 * saves them as one newline-separated string through PlayerPrefsSecure, and forwards them to Game
 * Center on iOS or OpenFeint on Android. Awake subscribes to the platform plugin events and
 * allocates the tables. Start then loads the saved state and starts the social and store services,
 * so LoadState depends on Awake having run. Each frame Update retries billing setup and purchase
 * restoration, pushes at most one pending achievement or score, and slides queued achievement
 * banners down from the top of the camera view. Purchases go through StoreKit, Google in-app
 * billing or Boku, and every store result ends in StorePurchaseSuccessful or NoPurchase, which
 * credit the product and call the caller back. Facebook and Twitter calls are routed to the
 * binding of the running platform.
 */
using System;
using System.Collections;
using UnityEngine;

using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// A persistent component that other code reaches through the static instance field set in Awake.
/// </summary>
[System.Serializable]
public class AchievementsManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake from FindObjectOfType, so it holds whichever AchievementsManager Unity
	/// finds first, not necessarily this object when several exist.
	/// </summary>
	public static AchievementsManager instance;
	
	/// <summary>
	/// Completion flag per achievement index 0 to 127. The size 128 is repeated as a literal in
	/// Awake, ResetAll, SaveState and the send loop, so all of them must change together.
	/// </summary>
	private bool[] AchievementsTable;
	/// <summary>
	/// Achievements completed locally but not yet confirmed by Game Center or submitted to
	/// OpenFeint; AwaitingAchievementsCount tracks how many are set.
	/// </summary>
	private bool[] AwaitingAchievementsTable;
	/// <summary>
	/// Raised only when a flag in AchievementsTable flips from false to true, and restored verbatim
	/// by LoadState rather than recounted from the flags.
	/// </summary>
	private int CompletedAchievementsCount;
	private int AwaitingAchievementsCount;
	/// <summary>
	/// Maps an achievement index to its raw line from achievements.csv. The line is split on '|':
	/// field 0 is the name, 1 the OpenFeint id, 2 to 4 the Facebook caption, message and image, and
	/// 5 an optional '+'.
	/// </summary>
	private Hashtable AchievementsGCIdentifiers;

	/// <summary>
	/// First-in, first-out queue of texture resource names for achievement banners; Update shows
	/// them one at a time and removes index 0 when a banner spawns.
	/// </summary>
	private UnityScript.Lang.Array PopUps;
	
	/// <summary>
	/// Score waiting to be posted per leaderboard, indexed by the LEADERBOARDNAMES value; zero or
	/// less means nothing to send.
	/// </summary>
	private int[] ScoresToPost;
	private string[] LeaderboardNames;
	/// <summary>
	/// Index of the achievement sent to Game Center whose result hasn't arrived yet, or -1 when
	/// none is in flight; while set, no further achievement is sent.
	/// </summary>
	private int CurrentSentAchievementNumber;
	/// <summary>
	/// Leaderboard slot sent to Game Center and awaiting its result, or -1; works like
	/// CurrentSentAchievementNumber for scores.
	/// </summary>
	private int CurrentSentScore;
	/// <summary>
	/// Prefix for iOS leaderboard ids, Game Center achievement ids and store product ids.
	/// </summary>
	private string GaltanoIDPrepend;
	
        /// <summary>
        /// Handed to IABAndroid.init when Google billing is used.
        /// </summary>
        private string GoogleIABPublicKey;
        /// <summary>
        /// When true, InitStoreStuff registers the Google test product id in all seven slots
        /// instead of the real ids.
        /// </summary>
        private bool UseTestGoogleIABIDs;
        /// <summary>
        /// Store product ids in PRODUCTS order; BuyProduct and StorePurchaseSuccessful both index
        /// it by the enum's integer value.
        /// </summary>
        private UnityScript.Lang.Array ProductsArray;

	/// <summary>
	/// Callback of the purchase in progress; replaced by each accepted BuyProduct call and cleared
	/// after being called once with the success flag.
	/// </summary>
	private ICallable buyProductCallback;

        /// <summary>
        /// Banner currently on screen, or null when Update may spawn the next queued one.
        /// </summary>
        private GameObject CurrentPopUp;
        private bool CanTakeNextPopUp;
        /// <summary>
        /// World units the banner would travel down at the peak of its sine path.
        /// </summary>
        private float MoveDist;
        /// <summary>
        /// Divides the frame time added to MoveTimer; with 2, the half sine from 0 to pi lasts
        /// about 2 × 3.14 ≈ 6.3 seconds.
        /// </summary>
        private float MoveTime;
        /// <summary>
        /// Animation phase in radians, advanced in Update; the banner is destroyed once it reaches
        /// pi.
        /// </summary>
        private float MoveTimer;
        /// <summary>
        /// Sine offset of the previous frame, so each frame moves the banner only by the change
        /// since then.
        /// </summary>
        private float LastValue;

        /// <summary>
        /// Whether newly completed achievements are also posted to Facebook; stored in the save
        /// string.
        /// </summary>
        private bool SecretSendToFacebook;
        private bool SecretSendToTwitter;

        /// <summary>
        /// Plane prefab spawned for each banner; its material texture is replaced with the queued
        /// resource.
        /// </summary>
        public GameObject AchievementPlanePrefab;
        /// <summary>
        /// Banner width as a fraction of the visible camera width; 0.5 means half the screen.
        /// </summary>
        public float RatioOfPopupWidthToScreenWidth;
        /// <summary>
        /// Unscaled size of the prefab's plane in world units; the banner scale is the target size
        /// divided by these.
        /// </summary>
        private static float DefaultPlaneWidth = 10.0f;
        private static float DefaultPlaneHeight = 10.0f;

        /// <summary>
        /// Unlock flag per bonus pack, saved after the achievement data; ResetAll leaves it
        /// untouched.
        /// </summary>
        private bool[] LevelPacks;
        /// <summary>
        /// Lives only in memory: SaveState and LoadState don't include it, and ResetAll sets it to
        /// zero.
        /// </summary>
        private int CompletedLevelsCount;
        /// <summary>
        /// Number of pack slots written to and read from the save string, so changing it changes
        /// the save layout.
        /// </summary>
        private static int MaxLevelPacks = 254;
        private static int NumLeaderboards = 2;

        /// <summary>
        /// Set by every SendFacebookMessage call and read when the post-success event arrives, so
        /// only the latest post decides whether a success counts.
        /// </summary>
        private bool LastFacebookPostCountsTowardsSocialScore;

        /// <summary>
        /// Holds the TotalTofu balance between ResetAll and AfterResetAllData.
        /// </summary>
        private int tmpTofuForReset;
	
        /// <summary>
        /// True while PlayerPrefs shows no completed restore; Update starts a restore while this is
        /// set.
        /// </summary>
        private bool NeedToRestoreTransactions;
        /// <summary>
        /// Blocks a second restore request while one is pending, and suppresses purchase result
        /// popups during the restore.
        /// </summary>
        private bool TransactionRestoreInProgress = false;
        /// <summary>
        /// Set from the Google billing-supported event; Google purchases and restores wait for it.
        /// </summary>
        private bool GoogleIABIsAvailable = false;
        /// <summary>
        /// Makes Update request a billing availability check once the network is reachable.
        /// </summary>
        private bool GoogleIABRestart = false;

        private bool IsiOSCompatible = false;
        private bool IsAndroidCompatible = false;
        /// <summary>
        /// Set in Awake only for Android builds distributed through Google.
        /// </summary>
        private bool UsingGoogleIAB = false;
        private bool UsingBoku = false;

        /// <summary>
        /// Google builds skip the "Connecting" popup and show a result popup instead.
        /// </summary>
        private bool SkipIAPProgressDialog;
        private bool ShowPurchaseResultsPopup;
        /// <summary>
        /// Returned by SupportsIAP; set true on iOS and on Google-distributed Android builds.
        /// </summary>
        private bool BuildSupportsIAP = false;

        /// <summary>
        /// Created in Awake on Android only, so every call on it here is guarded by
        /// IsAndroidCompatible first.
        /// </summary>
        private OpenFeintFacade OpenFeintAndroid;
	
        /// <summary>
        /// Only seeds defaults before Awake runs; -1 in the two send markers means nothing is in
        /// flight.
        /// </summary>
        public AchievementsManager() : base()
        {
                CurrentSentAchievementNumber = -1;
                CurrentSentScore = -1;
                GaltanoIDPrepend = "com.elrira.mooniacs.";
                GoogleIABPublicKey = SyrorexSecurity.doXor("d/w1ugNRx/oUEOkK@{3$m]_,CXqhFx]IL K{\"_wM^hKwF1:BjdF-1{=(FJ.uP8!<2qfqF9VJ~KW\\Vgo81V,:4X6V\\:2Rh'K/q*u^ 0{GP[pnmc}bZ+CC[Y?;_:s}GWof' <SO]R7>;e<7Yk8u`V}G5wLwgY*1ZqS'ZQ0~]b$N`O9TIbOzeC%cH~a[BEuG)MvP9rm~FiIo_L0E(6@P uX2nj=+:_RsfNo;?HawYRT!m8kiJ|)j(IG<V^i\"-=>K0;J!gFzcn3v:!c^\\/i8djyB\"qD$no~0\"E\"iW8algfN.iJZigL&=:Gn8|z\\9$+qN:Xw(/sKY-),Xl!:]RwQGNbdBsI~=+=$`Hjd.e_/uKoBF,-xf'@WfeZ\\{CW;Sany+dE).-hkiFxfJ");
		MoveDist = 16f;
		MoveTime = 2;
		SecretSendToFacebook = SecretSendToTwitter = true;
		RatioOfPopupWidthToScreenWidth = 0.5f;
		SkipIAPProgressDialog = false;
		ShowPurchaseResultsPopup = false;
        }
        
        /// <summary>
        /// Hooks the plugin events for the detected platform, then allocates every table; Start
        /// relies on these arrays existing before LoadState fills them.
        /// </summary>
        public virtual void Awake()
        {
		IsiOSCompatible = Application.platform == RuntimePlatform.IPhonePlayer;
		IsAndroidCompatible = Application.platform == RuntimePlatform.Android;

		if (IsiOSCompatible)
		{
                        BuildSupportsIAP = true;
                
			GameCenterManager.reportAchievementFinished += AchievementReported;
			GameCenterManager.reportAchievementFailed += AchievementReportFailed;
			GameCenterManager.reportScoreFinished += ScoreReported;
			GameCenterManager.reportScoreFailed += ScoreReportFailed;
			
			SocialNetworkingManager.facebookDialogCompleted += FacebookPostSuccess_IOS;
			SocialNetworkingManager.facebookLogin += FacebookLogin_IOS;

			StoreKitManager.purchaseSuccessfulEvent += StorePurchaseSuccessful_IOS;
			StoreKitManager.purchaseFailedEvent += StorePurchaseFailed_IOS;
			StoreKitManager.purchaseCancelledEvent += StorePurchaseCancelled_IOS;
			StoreKitManager.restoreTransactionsFinishedEvent += CheckRestoreSucceeded_IOSStore;
			StoreKitManager.restoreTransactionsFailedEvent += CheckRestoreFailed_IOSStore;

			// iOS leaderboard ids are the prefix plus a name, in the order of the LEADERBOARDNAMES
			// slots 0 and 1.
			LeaderboardNames = new string[]{GaltanoIDPrepend+"score",GaltanoIDPrepend+"selrivo_sent"};
		}
		
		if (IsAndroidCompatible)
		{
			FacebookAndroidManager.dialogDidSucceedEvent += FacebookPostSuccess_Android;
			FacebookAndroidManager.authDidSucceedEvent += FacebookLogin_Android;
			
			// Only Google-distributed builds get billing; other Android distributors leave
			// BuildSupportsIAP false.
			if (DeviceInfo.AppDistributor == AppDistributor.Google)
			{
                                UsingGoogleIAB = true;
                                BuildSupportsIAP = true;
                                SkipIAPProgressDialog = true;
                                ShowPurchaseResultsPopup = true;
                        
				IABAndroidManager.billingSupportedEvent += CheckBillingIsAvailable_GoogleIAB;
				IABAndroidManager.purchaseSucceededEvent += StorePurchaseSuccessful_GoogleIAB;
				IABAndroidManager.purchaseFailedEvent += StorePurchaseFailed_GoogleIAB;
				IABAndroidManager.purchaseCancelledEvent += StorePurchaseCancelled_GoogleIAB;
				IABAndroidManager.transactionsRestoredEvent += CheckRestoreSucceeded_GoogleIAB;
				IABAndroidManager.transactionRestoreFailedEvent += CheckRestoreFailed_GoogleIAB;
			}

		        OpenFeintAndroid = new OpenFeintFacade();

			// On Android the same two leaderboard slots map to numeric OpenFeint ids.
			LeaderboardNames = new string[] {"713237","713247"};
			
		}

                instance = FindObjectOfType(typeof(AchievementsManager)) as AchievementsManager;
                // Keeps the object alive across scene loads, together with its queued banners and
                // pending sends.
                DontDestroyOnLoad(this);
                AchievementsTable = new bool[128];
                AwaitingAchievementsTable = new bool[128];
                LevelPacks = new bool[MaxLevelPacks];
                ScoresToPost = new int[NumLeaderboards];
                CompletedAchievementsCount = 0;
                AchievementsGCIdentifiers = new Hashtable();
                // Needs the Hashtable created just before it, and fills all 128 keys when the file
                // loads.
                InitializeAchievementsIdentifiers();
                
                PopUps = new UnityScript.Lang.Array();
                CurrentPopUp = null;
                CanTakeNextPopUp = true;
                
                ProductsArray = new UnityScript.Lang.Array();
        }
        
        /// <summary>
        /// LoadState comes first so the send attempt inside InitSocialStuff already sees the saved
        /// pending achievements and scores.
        /// </summary>
        public virtual void Start()
        {
                LoadState();
                InitSocialStuff();
                InitStoreStuff();
        }

	public virtual void OnApplicationPause(bool pause)
	{
		// Only the pause transition saves; resuming passes false and does nothing.
		if (pause)
		{
			SaveState();
		}
	}
        
        /// <summary>
        /// Product ids must be pushed in PRODUCTS order because purchases are matched by position
        /// in ProductsArray.
        /// </summary>
        public virtual void InitStoreStuff()
        {
                if (UseTestGoogleIABIDs)
                {
                        // With the test id in every slot, StorePurchaseSuccessful matches the
                        // first value from Enum.GetValues, which is sorted by value, so any test
                        // purchase credits the lowest-valued product.
                        string TestProdID = "android.test.purchased";
                        ProductsArray.Push(TestProdID);
                        ProductsArray.Push(TestProdID);
                        ProductsArray.Push(TestProdID);
                        ProductsArray.Push(TestProdID);
                        ProductsArray.Push(TestProdID);
                        ProductsArray.Push(TestProdID);
                        ProductsArray.Push(TestProdID);
                }
                else
                {
                        ProductsArray.Push(GaltanoIDPrepend+"bonuspack1");
                        ProductsArray.Push(GaltanoIDPrepend+"selrivo500");
                        ProductsArray.Push(GaltanoIDPrepend+"selrivo2500");
                        ProductsArray.Push(GaltanoIDPrepend+"selrivo5000");
                        ProductsArray.Push(GaltanoIDPrepend+"selrivo7500");
                        ProductsArray.Push(GaltanoIDPrepend+"selrivo10000");
                        ProductsArray.Push(GaltanoIDPrepend+"selrivo25000");
                }
                
                // Read once at startup; Update acts on it until a restore finishes or fails.
                NeedToRestoreTransactions = CheckNeedToRestoreTransactions();
                
                if (IsAndroidCompatible)
                {
                        if (UsingGoogleIAB)
                        {
                                // Billing is not usable right after init; setting GoogleIABRestart
                                // makes Update request the availability check.
                                IABAndroid.init(GoogleIABPublicKey);
                                GoogleIABRestart = true;
		        }
		        else if (UsingBoku)
		        {
                                Boku.initialize("merchantId", "apiKey", "serviceId", "subMerchantName");
                        }
                }
        }
        
        /// <summary>
        /// GetInt returns 0 for a missing key, so a fresh install needs a restore.
        /// </summary>
        public virtual bool CheckNeedToRestoreTransactions()
        {
                return PlayerPrefs.GetInt("PurchasesRestored") == 0;
        }
        
        /// <summary>
        /// Only a successful restore calls this, so after a failure the key stays 0 and the restore
        /// is tried again on the next launch.
        /// </summary>
        public virtual void SetPurchasesRestored()
        {
                PlayerPrefs.SetInt("PurchasesRestored", 1);
        }
        
        /// <summary>
        /// Sets up Facebook and Twitter, starts Game Center sign-in when available, and tries one
        /// send, which returns early if the player isn't signed in yet.
        /// </summary>
        public virtual void InitSocialStuff()
        {
		InitFacebook(SyrorexSecurity.doXor("Iu^!`1F=l]:tnz3"));
		InitTwitter(SyrorexSecurity.doXor("K0xY>MP|PrsJG(U{pjgI"), SyrorexSecurity.doXor("!1I(vlqsIXWX?]LLZMi':nj_WaU3V:1<POpHQ`@|ggy"));
                
                if (IsiOSCompatible && GameCenterBinding.isGameCenterAvailable())
                {
                        GameCenterBinding.authenticateLocalPlayer();
                }
                
                SendAwaitingAchievementsAndScores();
        }
	
	/// <summary>
	/// Returns true when OpenFeint is ready or the platform isn't Android. When it isn't ready,
	/// initialisation starts if the network is reachable, yet false is still returned, so callers
	/// must retry later.
	/// </summary>
	public virtual bool CheckOrInitializeOpenFeint()
	{
		bool retVal = true;
		if (IsAndroidCompatible && !OpenFeintAndroid.isInitialized())
		{
			retVal = false;
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				OpenFeintAndroid.Init("The Mooniacs", SyrorexSecurity.doXor("px@d.pTf?{T;B{L^PPlL]s"), SyrorexSecurity.doXor("|T@HajOP0XM<Hz|Kag}2]PL{Pn-<~r<q6:j$%iFq"), SyrorexSecurity.doXor("I|b%_/"), 0);
			}
		}
		return retVal;
	}
        
        public virtual void InformAboutMissingConnection()
        {
                PopupMgr.ShowPopup("Connection Error!", "Internet is currently unavailable.\nPlease try again later...", PopupMgrStyle.oops);
        }
        
        public virtual int GetCompletedLevelsCount()
        {
                return CompletedLevelsCount;
        }
        
        public virtual void AddCompletedLevelsCount()
        {
                CompletedLevelsCount++;
        }
        
        /// <summary>
        /// Clears achievements, pending sends and queued banners in memory but not level packs;
        /// nothing is persisted until AfterResetAllData. With the send markers at -1, a Game Center
        /// result still in flight is ignored by the report callbacks.
        /// </summary>
        public virtual void ResetAll()
        {
                AchievementsTable = new bool[128];
                AwaitingAchievementsTable = new bool[128];
                ScoresToPost = new int[NumLeaderboards];
                CompletedLevelsCount = 0;
                CompletedAchievementsCount = 0;
                AwaitingAchievementsCount = 0;
                CurrentSentAchievementNumber = -1;
                CurrentSentScore = -1;
                PopUps = new UnityScript.Lang.Array();
                SecretSendToFacebook = SecretSendToTwitter = true;
                // Remembers the current balance so AfterResetAllData can write it back.
                tmpTofuForReset = PlayerPrefsSecure.GetInt("TotalTofu");
        }
        
        /// <summary>
        /// Meant to follow ResetAll: it saves the cleared state, writes back the balance captured
        /// by ResetAll and then runs the critical check on that key.
        /// </summary>
        public virtual void AfterResetAllData()
        {
                SaveState();
                PlayerPrefsSecure.SetInt("TotalTofu", tmpTofuForReset);
                SyrorexSecurity.CheckInvalidPlayerPrefsIntCritical("TotalTofu");
                tmpTofuForReset = 0;
        }
        
        public virtual void SetAchievementCompleted(int number)
        {
                if (number >= 128)
                {
                        UnityEngine.Debug.Log("Achievement number is too high");
                }
                
                // An already completed index is skipped, so the counter, banner and posts happen
                // once per achievement.
                if (!IsAchievementCompleted(number))
                {
                        AchievementsTable[number] = true;
                        CompletedAchievementsCount++;
                        PostAchievement(number);
                }
                
                // Checked after every call: reaching 45 completed (46 - 1) also completes
                // achievement 2, which makes it the 46th if it wasn't done yet.
                if (GetCompletedAchievementsCount() == 46-1)
                {
                        SetAchievementCompleted(2);
                }
        }
        
        public virtual bool IsAchievementCompleted(int number)
        {
                if (number >= 128)
                {
                        UnityEngine.Debug.Log("Achievement number is too high");
                }
                return AchievementsTable[number];
        }
        
        public virtual int GetCompletedAchievementsCount()
        {
                return CompletedAchievementsCount;
        }
        
        /// <summary>
        /// Logs an analytics event, queues the banner, marks the achievement for the leaderboard
        /// service and optionally posts it to Facebook. It needs AchievementsGCIdentifiers to hold
        /// a line for the index.
        /// </summary>
        public virtual void PostAchievement(int number)
        {
                bool bHighRes = UnityEngine.Screen.currentResolution.width > 512;
                String dataStr = AchievementsGCIdentifiers[number] as String;
                // Field 0 of the line serves as the event id, the banner texture name and the Game
                // Center id suffix.
                String[] list = dataStr.Split("|"[0]);
                String name = list[0];
        	
        	SelrivoBase.PostEvent("achievement", string.Empty, "{ event_id : " + name + "}", SelrivoBaseEventQueue.Critical);
        	
                // Banner textures carry an "_HD" suffix: an achievement named "x" loads the
                // resource "x_HD".
                name += "_HD";
                // On Android a logged-in OpenFeint user gets no in-game banner; on any other
                // platform the banner is always queued.
                if (!IsAndroidCompatible || !OpenFeintAndroid.isUserLoggedIn())
                {
                        AddPopUp(name);
                }
                // Queued even when offline; SendAwaitingAchievementsAndScores is retried every
                // frame.
                AddAwaitingAchievement(number);
                
		if (IsFacebookLoggedIn() && SecretSendToFacebook)
                {
			// Last item "+" means that this achievement counts for social score
			if (list.Length>5 && list[5] == "+")
			{
				// Posted directly without a dialog, and not counted toward the social score.
				SendFacebookMessage(list[3], list[4], list[2], false, false);
			}
                }
        }
        
        /// <summary>
        /// The count is raised without checking the flag, so it matches the set flags only while
        /// each index is added once.
        /// </summary>
        public virtual void AddAwaitingAchievement(int number)
        {
                AwaitingAchievementsTable[number] = true;
                AwaitingAchievementsCount++;
        }
        
        /// <summary>
        /// Sends at most one item per call, achievements before scores, and only when the network
        /// is up and the player is signed in to the platform service.
        /// </summary>
        public virtual void SendAwaitingAchievementsAndScores()
        {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                        return;
                }
                
                if (IsiOSCompatible)
                {
                        if (!GameCenterBinding.isGameCenterAvailable() || !GameCenterBinding.isPlayerAuthenticated())
                        {
                                // The user isn't signed in to the Game Center, skip this
                                return;
                        }
                }
                
                if (IsAndroidCompatible && !OpenFeintAndroid.isUserLoggedIn())
                {
                        // The user isn't signed in to open feint
                        return;
                }
                
                // Scores are tried only when no achievement is pending, or when one already waits
                // for Game Center's answer.
                if (AwaitingAchievementsCount>0 && CurrentSentAchievementNumber == -1)
                {
                        // The break means only the lowest pending index goes out per call; Update
                        // calls this every frame.
                        for(int i=0;i<128;i++) //Send achievements
                        {
                                if (AwaitingAchievementsTable[i])
                                {
                                        String dataStr = AchievementsGCIdentifiers[i] as String;
                                        String[] list = dataStr.Split("|"[0]);
                                        if (IsiOSCompatible)
                                        {
                                                // On iOS the pending flag stays set until
                                                // AchievementReported confirms it; 100 reports the
                                                // achievement as fully complete.
                                                CurrentSentAchievementNumber = i;
                                                GameCenterBinding.reportAchievement(GaltanoIDPrepend + (list[0] as String), 100);
                                        }
                                        if (IsAndroidCompatible)
                                        {
                                                // OpenFeint submission has no result handler here,
                                                // so the flag is cleared at once.
                                                int achId = int.Parse(list[1]);
                                                OpenFeintAndroid.SubmitAchievement(achId);
                                                AwaitingAchievementsTable[i] = false;
                                                AwaitingAchievementsCount--;
                                        }
                                        break;
                                }
                        }
                }
                else if (CurrentSentScore == -1)
                {
                        for(int i=0;i<NumLeaderboards;i++) //Send scores
                        {
                                // A score of zero or less counts as nothing to post.
                                if (ScoresToPost[i]>0)
                                {
                                        if (IsiOSCompatible)
                                        {
                                                CurrentSentScore = i;
                                                GameCenterBinding.reportScore((long)ScoresToPost[i], LeaderboardNames[i]);
                                        }
                                        if (IsAndroidCompatible)
                                        {
                                                OpenFeintAndroid.SubmitScore(LeaderboardNames[i], ScoresToPost[i]);
                                                // Cleared at once on Android; on iOS ScoreReported
                                                // clears it after the answer.
                                                ScoresToPost[i] = 0;
                                        }
                                        break;
                                }
                        }
                }
        }
        
        // GameCenterManager invokes this when it gets the result back
        public virtual void AchievementReported()
        {
                // Clears the entry that was in flight and lets the next pending achievement be
                // sent.
                if (CurrentSentAchievementNumber>-1)
                {
                        AwaitingAchievementsTable[CurrentSentAchievementNumber] = false;
                        AwaitingAchievementsCount--;
                        CurrentSentAchievementNumber = -1;
                }
        }
        
        /// <summary>
        /// Frees the in-flight slot while the pending flag stays set, so the same achievement is
        /// sent again on a later frame.
        /// </summary>
        public virtual void AchievementReportFailed(String err)
        {
                CurrentSentAchievementNumber = -1;
        }

        // GameCenterManager invokes this when it gets the result back
        public virtual void ScoreReported()
        {
                // Zeroes the posted slot so it isn't sent again until UpdateLeaderboardScore sets
                // a new score.
                if (CurrentSentScore>-1)
                {
                        ScoresToPost[CurrentSentScore] = 0;
                        CurrentSentScore = -1;
                }
        }
        
        /// <summary>
        /// The score stays pending and is retried on a later frame.
        /// </summary>
        public virtual void ScoreReportFailed(String err)
        {
                CurrentSentScore = -1;
        }
        
        /// <summary>
        /// Writes one value per line: 128, the 128 completion flags, the completed count, 128
        /// again, the 128 pending flags, the pending count, the Facebook flag, 254 pack flags and 2
        /// scores, 517 lines in all, each ending in a newline.
        /// </summary>
        public virtual void SaveState()
        {
                bool TRUE = true;
                String str = string.Empty;
                
                int num = 128;
                str += string.Empty+num+"\n";
                for (int i=0;i<128;i++)
                {
                        str += string.Empty+((AchievementsTable[i]==TRUE)?1:0)+"\n";
                }
                str += string.Empty+CompletedAchievementsCount+"\n";
                
                str += string.Empty+num+"\n";
                for (int i=0;i<128;i++)
                {
                        str += string.Empty+((AwaitingAchievementsTable[i]==TRUE)?1:0)+"\n";
                }
                str += string.Empty+AwaitingAchievementsCount+"\n";
                
                str += ((SecretSendToFacebook)?"1":"0")+"\n";
                
                for (int i=0;i<MaxLevelPacks;i++)
                {
                        str += string.Empty+((LevelPacks[i]==TRUE)?1:0)+"\n";
                }
                
                for (int i=0;i<NumLeaderboards;i++)
                {
                        str += string.Empty+ScoresToPost[i]+"\n";
                }
                
                // LoadState reads this same key and expects the same order of values.
                PlayerPrefsSecure.SetString("AchievementsSav5", str);
                UnityEngine.Debug.Log("AchievementManager: Saved");
        }
        
        /// <summary>
        /// Reads the string written by SaveState in the same order. A string without any newline
        /// splits into one element and is skipped, leaving the tables allocated in Awake.
        /// </summary>
        public virtual void LoadState()
        {
		UnityEngine.Debug.Log("loading start");
		
                String str = PlayerPrefsSecure.GetString("AchievementsSav5");
                // When the stored string failed verification it is removed, and the saved scores
                // below are discarded while the achievement and pack data are still loaded.
                bool hadUnverifiedString = PlayerPrefsSecure.HadUnverifiedString("AchievementsSav5");
                if (hadUnverifiedString)
                {
                        PlayerPrefsSecure.RemoveUnverifiedString("AchievementsSav5");
                }
                
                UnityScript.Lang.Array list = str.Split("\n"[0]);
                if (list.length>1)
                {
                        int i=0;
                        // The stored count drives the loop, so a save listing fewer flags fills
                        // only that many entries.
                        int num = (UnityBuiltins.parseInt(list[i] as String));i++;
                        for (int j=0;j<num;j++)
                        {
                                int num2 = UnityBuiltins.parseInt(list[i] as String);
                                AchievementsTable[j] = (num2==0)?false:true;
                                i++;
                        }
                        // The counter is taken as stored, not recounted from the flags.
                        CompletedAchievementsCount = UnityBuiltins.parseInt(list[i] as String);i++;
                        
                        num = (UnityBuiltins.parseInt(list[i] as String));i++;
                        for (int j=0;j<num;j++)
                        {
                                int num2 = UnityBuiltins.parseInt(list[i] as String);
                                AwaitingAchievementsTable[j] = (num2==0)?false:true;
                                i++;
                        }
                        AwaitingAchievementsCount = UnityBuiltins.parseInt(list[i] as String);i++;
                        
                        int num4 = UnityBuiltins.parseInt(list[i] as String);
                        SecretSendToFacebook = (num4==0)?false:true;i++;
                        
                        for (int j=0;j<MaxLevelPacks;j++)
                        {
                                int num2 = UnityBuiltins.parseInt(list[i] as String);
                                LevelPacks[j] = (num2==0)?false:true;
                                i++;
                        }
                        
                        for (int j=0;j<NumLeaderboards;j++)
                        {
                                int num2 = UnityBuiltins.parseInt(list[i] as String);
                                // An unverified save yields 0 here, which the send loop treats as
                                // nothing to post.
                                ScoresToPost[j] = hadUnverifiedString ? 0 : num2;
                                i++;
                        }
                }
        }
        
        /// <summary>
        /// Loads achievements.csv and stores line i under key i for i from 0 to 127. A file with 50
        /// lines fills keys 0 to 49 and puts empty strings under 50 to 127; if the file can't be
        /// loaded, the table stays empty.
        /// </summary>
        public virtual void InitializeAchievementsIdentifiers()
        {
		string result = Utils.LoadTextFromResources("achievements.csv");
                
		if (result != null)
		{
			UnityScript.Lang.Array lines = result.Split("\n"[0]);
			
			for (int i=0;i<128;i++)
			{
				AchievementsGCIdentifiers.Add(i, i < lines.length ? string.Empty + lines[i] : string.Empty);
			}
		}
		else
		{
			Debug.LogError("Could not load achievements file!  Bad things will happen...");
		}
        }
        
        /// <summary>
        /// Only queues the name; Update spawns the banner when none is showing.
        /// </summary>
        public virtual void AddPopUp(String tex)
        {
                UnityEngine.Debug.Log(tex);
                PopUps.Push(tex);
        }
        
        /// <summary>
        /// Drives billing setup and restores, retries pending sends each frame, and animates
        /// achievement banners one at a time.
        /// </summary>
        public virtual void Update()
        {
                if (UsingGoogleIAB)
                {
		        if (GoogleIABRestart)
		        {
		                if (Application.internetReachability != NetworkReachability.NotReachable)
		                {
                                        // The answer arrives through the billing-supported event,
                                        // which sets GoogleIABIsAvailable.
                                        IABAndroid.startCheckBillingAvailableRequest();
                                        GoogleIABRestart = false;
                                }
                        }
                        else
                        {
                                // A Google restore starts only after billing is confirmed, and at
                                // most once while one is in progress.
                                if (NeedToRestoreTransactions && !TransactionRestoreInProgress && GoogleIABIsAvailable
                                        && Application.internetReachability != NetworkReachability.NotReachable)
                                {
                                        TransactionRestoreInProgress = true;
                                        IABAndroid.restoreTransactions();
                                }
                        }
	        }
	     
 		// iOS needs no availability check; a restore starts as soon as the network is reachable.
 		if (IsiOSCompatible && NeedToRestoreTransactions && !TransactionRestoreInProgress && Application.internetReachability != NetworkReachability.NotReachable)
		{
                        TransactionRestoreInProgress = true;
                        StoreKitBinding.restoreCompletedTransactions();
		}
                
                SendAwaitingAchievementsAndScores();
                
                if (CurrentPopUp || PopUps.length>0)
                {
                        // Width-to-height ratio of the banner graphic, used to derive the banner
                        // height from its width.
                        float numScreens = 6.095238f;
                        // Visible width of the orthographic camera: orthographicSize is half the
                        // height, and times aspect gives half the width. With size 10 and aspect
                        // 1.5 this is 30 units, so a ratio of 0.5 makes the banner 15 wide and 15
                        // / 6.095238 ≈ 2.46 high.
                        float screenWidth = Camera.main.orthographicSize*Camera.main.aspect * 2;
                        float popWidth = screenWidth * RatioOfPopupWidthToScreenWidth; //this is the ratio of the width
                        float popHeight = popWidth / numScreens;//taken from the graphic
                        
                        if (CurrentPopUp)
                        {
                                // MoveTimer runs from 0 to pi, so sin rises to 1 at pi/2 and falls
                                // back to 0; the banner follows that offset down and back up
                                // before it is destroyed.
                                if (MoveTimer<Mathf.PI)
                                {
                                        // Lowest local y allowed: the banner's top edge one unit
                                        // below the top of the view. With size 10 and height 2.46
                                        // this is 10 - 1.23 - 1 = 7.77.
                                        float OSY = (Camera.main.orthographicSize - popHeight /2 - 1);
                                        MoveTimer += Time.deltaTime/MoveTime;
                                        float NY = Mathf.Sin(MoveTimer)*MoveDist;
                                        Vector3 pos = CurrentPopUp.transform.position;
                                        // Moving by the difference from the previous offset keeps
                                        // the path relative to wherever the clamp below left the
                                        // banner.
                                        pos.y -= NY - LastValue;
                                        CurrentPopUp.transform.position = pos;
                                        Vector3 localPos = CurrentPopUp.transform.localPosition;
                                        // Keeps the banner at or above OSY, so it rests fully
                                        // visible while the sine offset would carry it further
                                        // down.
                                        localPos.y = Mathf.Max(CurrentPopUp.transform.localPosition.y, OSY);
                                        CurrentPopUp.transform.localPosition = localPos;
                                        LastValue = NY;
                                }
                                else
                                {
                                        // The next frame finds CurrentPopUp null and spawns the
                                        // next queued banner, if any.
                                        UnityEngine.Object.DestroyObject(CurrentPopUp);
                                        CurrentPopUp = null;
                                }
                        }
                        else if (PopUps.length>0 && !CurrentPopUp)
                        {
                                CurrentPopUp = UnityEngine.Object.Instantiate(AchievementPlanePrefab) as GameObject;
                                CurrentPopUp.renderer.material.mainTexture = Resources.Load(PopUps[0] as String, typeof(Texture2D)) as Texture2D;
                                
                                Vector3 startPos = CurrentPopUp.transform.position;
                                startPos.z = 1;
                                // Starts just outside the top of the view: with size 10 and height
                                // 2.46 the centre is at 10 + 1.23 + 1 = 12.23.
                                startPos.y = Camera.main.orthographicSize + popHeight /2 + 1;
                                CurrentPopUp.transform.position = startPos;
                                Vector3 scale = CurrentPopUp.transform.localScale;
                                // Scale is target size over the plane's 10-unit default, e.g. 15
                                // wide gives 1.5 on x. The height goes on z because the plane lies
                                // in x and z until the 90 degree rotation stands it up.
                                scale.x = popWidth/DefaultPlaneWidth;
                                scale.z = popHeight/DefaultPlaneHeight;
                                CurrentPopUp.transform.localScale = scale;
                                CurrentPopUp.transform.localRotation = UnityEngine.Quaternion.Euler(90, 180, 0);
                                // Attaching to the main camera makes the banner follow the view.
                                Utils.AttachLocal(UnityEngine.Camera.main.transform, CurrentPopUp.transform);
                                
                                // Dequeued only once the banner exists, so the order of AddPopUp
                                // calls is kept.
                                PopUps.RemoveAt(0);
                                
                                CanTakeNextPopUp = false;
                                
                                // Both must restart at 0, or the first frame would jump by the
                                // last offset of the previous banner.
                                MoveTimer = 0;
                                LastValue = 0;
                        }
                }
        }
        
        /// <summary>
        /// Returns true only when a native achievements screen was opened. On iOS an
        /// unauthenticated player triggers sign-in instead and gets false; on Android false also
        /// covers OpenFeint still initialising.
        /// </summary>
        public virtual bool ViewAchievements()
        {
                bool success = false;
                
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
                        if (IsiOSCompatible && GameCenterBinding.isGameCenterAvailable())
                        {
                                if (GameCenterBinding.isPlayerAuthenticated())
                                {
                                        GameCenterBinding.showAchievements();
                                        success = true;
                                }
                                else
                                {
                                        GameCenterBinding.authenticateLocalPlayer();
                                }
                        }
                
                        if (IsAndroidCompatible && CheckOrInitializeOpenFeint())
                        {
                                OpenFeintAndroid.LaunchAchievements();
                                success = true;
                        }
                }
                else
                {
                        String partnerName = "Service";
                        
                        if(IsiOSCompatible) partnerName = "Game Center";
                        else if (IsAndroidCompatible) partnerName = "OpenFeint";
                        
                        PopupMgr.ShowPopup("Connection Error!", ""+partnerName+" is currently unavailable.\nPlease try again later...", PopupMgrStyle.oops);
		}
                
                return success;
        }
        
        /// <summary>
        /// Overwrites the pending score for that board, even with a lower value; the cast enum
        /// value indexes ScoresToPost, so it must be 0 or 1.
        /// </summary>
        public virtual void UpdateLeaderboardScore(LEADERBOARDNAMES leaderboardName, int score)
        {
                ScoresToPost[(int)leaderboardName] = score;
        }
        
        /// <summary>
        /// Same flow as ViewAchievements, opening the all-time leaderboards on iOS and the
        /// OpenFeint leaderboards on Android.
        /// </summary>
        public virtual bool ViewLeaderboards()
        {
                bool success = false;
		
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
                        if (IsiOSCompatible && GameCenterBinding.isGameCenterAvailable())
                        {
                                if (GameCenterBinding.isPlayerAuthenticated())
                                {
                                        GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
                                        success = true;
                                }
                                else
                                {
                                        GameCenterBinding.authenticateLocalPlayer();
                                }
                        }
                
                        if (IsAndroidCompatible && CheckOrInitializeOpenFeint())
                        {
                                OpenFeintAndroid.LaunchLeaderboards();
                                success = true;
                        }
                }
                else
                {
                        String partnerName = "Service";
                        
                        if(IsiOSCompatible) partnerName = "Game Center";
                        else if (IsAndroidCompatible) partnerName = "OpenFeint";
                        
                        PopupMgr.ShowPopup("Connection Error!", ""+partnerName+" is currently unavailable.\nPlease try again later...", PopupMgrStyle.oops);
		}
                
                return success;
        }

	//FACEBOOK

	public virtual void InitFacebook(string appid)
	{
		if (IsiOSCompatible)
			FacebookBinding.init(appid);
		if (IsAndroidCompatible)
			FacebookAndroid.init(appid);
	}
	
	public virtual bool IsFacebookLoggedIn()
	{
		if (IsiOSCompatible)
			return FacebookBinding.isLoggedIn();
		if (IsAndroidCompatible)
			return FacebookAndroid.isSessionValid();
				
		return false;
	}
	public virtual void LogOutFacebook()
	{
		if (IsiOSCompatible)
			FacebookBinding.logout();
		if (IsAndroidCompatible)
			FacebookAndroid.logout();
	}
	
	public virtual void FacebookLogin_IOS()
	{
		FacebookLogin();
	}

	public virtual void FacebookLogin_Android()
	{
		FacebookLogin();
	}

	/// <summary>
	/// Hands the platform's access token to the backend login; nothing happens when the binding
	/// returns null.
	/// </summary>
	public virtual void FacebookLogin()
	{
		string accessToken = null;
		if (IsiOSCompatible)
			accessToken = FacebookBinding.getFacebookAccessToken();
		if (IsAndroidCompatible)
			accessToken = FacebookAndroid.getSessionToken();
		if (accessToken != null)
		{
			SelrivoBase.SetFacebookLogin(accessToken);
		}
	}

	/// <summary>
	/// Returns false only when a supported platform is offline; a started login or an unsupported
	/// platform returns true. The login result comes through the login events, not through this
	/// value.
	/// </summary>
	public virtual bool LoginFacebook()
	{
		bool succ = true;
		if (IsiOSCompatible || IsAndroidCompatible)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				string[] permissions = new string[] {"user_about_me", "user_birthday", "user_hometown", "user_location", "publish_stream", "email"};
				if (IsiOSCompatible)
					FacebookBinding.loginWithRequestedPermissions(permissions);
				if (IsAndroidCompatible)
					FacebookAndroid.showLoginDialog(permissions);
			}
			else
			{
				InformAboutMissingConnection();
				succ = false;
			}
		}
		return succ;
	}
	
	/// <summary>
	/// On Android only the dialog path posts; with showDialog false nothing is sent there. When
	/// offline, only dialog requests tell the player.
	/// </summary>
	public virtual void SendFacebookMessage(string message, string linkToImage, string caption, bool showDialog, bool countsTowardsSocialScore)
	{
		// Recorded before the network check, so even an offline attempt decides how the next
		// success event is counted.
		LastFacebookPostCountsTowardsSocialScore = countsTowardsSocialScore;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (IsiOSCompatible)
			{
				if (showDialog)
					FacebookBinding.showPostMessageDialogWithOptions("http://www.game.example", "Meet the Mooniacs!", linkToImage, caption);
				else
					FacebookBinding.postMessageWithLinkAndLinkToImage(message, "http://www.game.example", "Meet the Mooniacs!", 
						linkToImage, caption);
			}
			if (IsAndroidCompatible)
			{
				if (showDialog)
					FacebookAndroid.showPostMessageDialogWithOptions("http://www.game.example", "Meet the Mooniacs!", linkToImage, caption);
			}
		}
		else
		{
			if (showDialog)
				InformAboutMissingConnection();
		}
	}
	
	/// <summary>
	/// Opens a dialog whose success counts toward the social score.
	/// </summary>
	public virtual void PostScoreInfoToFacebook(string Msg)
	{
		SendFacebookMessage(Msg, "http://www.game.example/fbicons/mooniacs_fbscore.png", "My highscore!", true, true);
	}
	
	/// <summary>
	/// Opens a dialog whose success doesn't count toward the social score.
	/// </summary>
	public virtual void PostSwarmCommitInfoToFacebook(int Score)
	{
		SendFacebookMessage("I just traded " + Score + " SelrivoBees for parts in The Mooniacs!", "http://www.game.example/fbicons/mooniacs_fbswarm.png", "My swarm commit!", true, false);
	}
	
	public virtual void FacebookPostSuccess_IOS()
	{
		FacebookPostSuccess();
	}
	public virtual void FacebookPostSuccess_Android()
	{
		FacebookPostSuccess();
	}
	
	/// <summary>
	/// Each counted post completes achievement 18 and the third completes 19. Values above 3 are
	/// never written, so after the third post each later success reads 3, computes 4 and leaves the
	/// key at 3.
	/// </summary>
	public virtual void FacebookPostSuccess()
	{
		//Check for status change achievements
		if (LastFacebookPostCountsTowardsSocialScore)
		{
			SetAchievementCompleted(18);
			int SocialPosts = PlayerPrefs.GetInt("SocialPosts");
			SocialPosts += 1;
			if (SocialPosts == 3) SetAchievementCompleted(19);
			if (SocialPosts <= 3)
			{
				PlayerPrefs.SetInt("SocialPosts", SocialPosts);
			}
		}
	}
	
	public virtual void SetSecretSendToFacebook(bool send)
	{
		SecretSendToFacebook = send;
	}
	
	public virtual void ToggleSecretSendToFacebook()
	{
		SecretSendToFacebook = !SecretSendToFacebook;
	}
	
	public virtual bool IsSecretSendToFacebook()
	{
		return SecretSendToFacebook;
	}
	
	//TWITTER
	public virtual void InitTwitter(string consumerKey, string consumerSecret)
	{
		if (IsiOSCompatible)
			TwitterBinding.init(consumerKey, consumerSecret);
	}
	
	public virtual bool IsTwitterLoggedIn()
	{
		if (IsiOSCompatible)
			return TwitterBinding.isLoggedIn();
		return false;
	}
	
	public virtual void LoginTwitter(string username, string password)
	{
		if (IsiOSCompatible)
			TwitterBinding.login(username, password);
	}
	
	public virtual void SendTwitterMessage(string text)
	{
		if (IsiOSCompatible)
			TwitterBinding.postStatusUpdate(text);
	}
	
	/// <summary>
	/// The index must lie in 0 to 253; the store unlocks pack 1.
	/// </summary>
	public virtual bool IsBonusPackUnlocked(int bonus_pack_number)
	{
	        return LevelPacks[bonus_pack_number];
	}

	/// <summary>
	/// Kept only in memory until the next SaveState.
	/// </summary>
	public virtual void UnlockBonusPack(int bonus_pack_number)
	{
	        LevelPacks[bonus_pack_number] = true;
	}
	
	public virtual bool SupportsIAP()
	{
	        return BuildSupportsIAP;
	}
	
	/// <summary>
	/// Starts buying ProductsArray[identifier] and returns true once the platform accepted the
	/// request; the outcome arrives later through callback with one bool. Offline, when payments
	/// are refused, or when Google billing or Boku isn't ready it returns false, and callback is
	/// neither stored nor called.
	/// </summary>
	public virtual bool BuyProduct(int identifier, int quantity, ICallable callback)
	{
		bool result = false;
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
		
                        string PartnerName = "Store Service";
		
                        if (IsiOSCompatible) PartnerName = "App Store";
                        if (IsAndroidCompatible)
                        {
                                if (UsingGoogleIAB) PartnerName = "Android Marketplace";
                                else if (UsingBoku) PartnerName = "Boku";
                        }
                        
                        // The progress popup is closed again by StorePurchaseSuccessful,
                        // NoPurchase or the failure branch below.
                        if (!SkipIAPProgressDialog)
                        {
                                PopupMgr.ShowPopup("Now Processing.", "Connecting to "+PartnerName+"...", PopupMgrStyle.process);
                        }
                        if (IsiOSCompatible)
                        {
                                if (StoreKitBinding.canMakePayments())
                                {
                                        // Stored only when the request actually goes out,
                                        // replacing any earlier callback.
                                        buyProductCallback = callback;
                                        StoreKitBinding.purchaseProduct(ProductsArray[identifier] as String, quantity);
                                        result = true;
                                }
                        }
                        else if (IsAndroidCompatible)
                        {
                                if (UsingGoogleIAB)
                                {
                                        if (GoogleIABIsAvailable)
                                        {
                                                buyProductCallback = callback;
                                                // Android requests carry no quantity.
                                                IABAndroid.purchaseProduct(ProductsArray[identifier] as String);
                                                result = true;
                                        }
                                }
                                else if (UsingBoku)
                                {
                                        if (Boku.currentState == Boku.State.PAYMENT_REQUEST_IDLE)
                                        {
                                                buyProductCallback = callback;
                                                Boku.purchase(ProductsArray[identifier] as String, "need product desc");
                                                result = true;
                                        }
                                }
                        }
                        
                        // Hides the progress popup first so the error popup takes its place.
                        if (!result)
                        {
                                if (PopupMgr.IsPopupShowing())
                                {
                                        PopupMgr.HidePopup();
                                }
                                PopupMgr.ShowPopup("Connection Error!", ""+PartnerName+" is currently unavailable.\nPlease try again later...", PopupMgrStyle.oops);

                                if (!UnityEngine.Application.isEditor)
                                {
                                        UnityEngine.Debug.Log("AchievementManager:BuyProduct, user cannot make payments! id: "+ProductsArray[identifier]+", "+quantity);
                                }
                        }
        }
        else
        {
                InformAboutMissingConnection();
        }
                
        return result;
	}

        /// <summary>
        /// Platform store events all end in StorePurchaseSuccessful or NoPurchase; the iOS quantity
        /// is dropped here.
        /// </summary>
        public virtual void StorePurchaseSuccessful_IOS(String productIdentifier, String receipt, int quantity)
        {
                StorePurchaseSuccessful(productIdentifier, receipt);
        }
        public virtual void StorePurchaseFailed_IOS(String error)
        {
                NoPurchase();
        }
        public virtual void StorePurchaseCancelled_IOS(String error)
        {
                NoPurchase();
        }
                
        public virtual void StorePurchaseSuccessful_GoogleIAB(String productIdentifier)
        {
                // Google billing gives no receipt here, so a fixed text stands in the purchase
                // event.
                StorePurchaseSuccessful(productIdentifier, "no receipt");
        }
        public virtual void StorePurchaseFailed_GoogleIAB(String error)
        {
                NoPurchase();
        }
        public virtual void StorePurchaseCancelled_GoogleIAB()
        {
                NoPurchase();
        }

        /// <summary>
        /// On success the Boku result text is logged as the receipt.
        /// </summary>
        public virtual void StorePurchase_Boku(String productId, bool result, String resultString)
        {
                if (result) StorePurchaseSuccessful(productId, resultString);
                else NoPurchase();
        }
        
        /// <summary>
        /// Finds the PRODUCTS value whose ProductsArray slot equals the id, credits it and logs a
        /// purchase event. An unknown id only logs an error, yet the popup is still closed and the
        /// callback gets false.
        /// </summary>
        public virtual void StorePurchaseSuccessful(String productIdentifier, String receipt)
        {
                //do purchase stuff
                bool bHit = false;
                // Enum.GetValues returns the values sorted by number, so with duplicate ids the
                // lowest-valued product wins.
                foreach (PRODUCTS product in System.Enum.GetValues(typeof(PRODUCTS)))
                {
                        if (String.Compare(productIdentifier, ProductsArray[(int)product] as String) == 0)
                        {
                                GameDebugText.PrivLog("purchased product: "+product.ToString());
                                HandlePurchasedItem(product);
                                
                                // Replace all quotation marks in the receipt and identifier so they don't break the event string
                                String tmpReceipt = receipt.Replace("\"", " ");
                                String tmpIdentifier = productIdentifier.Replace("\"", " ");
                        
                                SelrivoBase.PostEvent("purchase", string.Empty, "{ productId:" + "\"" + tmpIdentifier + "\"" + ", receipt:" + "\"" + tmpReceipt + "\"" + "}", SelrivoBaseEventQueue.NonCritical);
                                
                                bHit = true;
                                break;
                        }
                }
                
                if (!bHit)
                {
                        UnityEngine.Debug.LogError("Could not find store product: "+productIdentifier);
                }

                if (PopupMgr.IsPopupShowing())
                {
                        PopupMgr.HidePopup();
                }
		// Restored purchases take this path too, but without the thank-you popup.
		if (ShowPurchaseResultsPopup && !TransactionRestoreInProgress)
		{
                       PopupMgr.ShowPopup("Thank You!", "Your purchase was completed successfully!", PopupMgrStyle.done, null);
                }

                // Called once with whether the product was recognised, then cleared so a later
                // event can't call it again.
                if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(buyProductCallback, null))
                {
                        buyProductCallback.Call(new object[]{bHit});
                        buyProductCallback = null;
                }
        }
        
        /// <summary>
        /// Currency products add to TotalTofu in PlayerPrefsSecure right away; the bonus pack only
        /// sets LevelPacks[1] in memory, which is persisted at the next SaveState.
        /// </summary>
        public virtual void HandlePurchasedItem(PRODUCTS product)
        {
                switch (product)
                {
                        case PRODUCTS.BONUSPACK_1:
                                UnlockBonusPack(1);
                                break;

                        case PRODUCTS.SELRIVO_500:
                                Utils.AddToPlayerPrefsSecure("TotalTofu", 500);
                                break;

                        case PRODUCTS.SELRIVO_2500:
                                Utils.AddToPlayerPrefsSecure("TotalTofu", 2500);
                                break;

                        case PRODUCTS.SELRIVO_5000:
                                Utils.AddToPlayerPrefsSecure("TotalTofu", 5000);
                                break;

                        case PRODUCTS.SELRIVO_7500:
                                Utils.AddToPlayerPrefsSecure("TotalTofu", 7500);
                                break;

                        case PRODUCTS.SELRIVO_10000:
                                Utils.AddToPlayerPrefsSecure("TotalTofu", 10000);
                                break;

                        case PRODUCTS.SELRIVO_25000:
                                Utils.AddToPlayerPrefsSecure("TotalTofu", 25000);
                                break;
                                
                        default:
                                UnityEngine.Debug.LogError("Unhandled store purchase: "+product.ToString());
                                break;
                }
        }
        
        /// <summary>
        /// Handles both failure and cancellation: closes the progress popup, shows a result popup
        /// when enabled and no restore is running, and reports false.
        /// </summary>
        public virtual void NoPurchase()
        {
                if (PopupMgr.IsPopupShowing())
                {
                        PopupMgr.HidePopup();
                }
                if (ShowPurchaseResultsPopup && !TransactionRestoreInProgress)
                {
                        PopupMgr.ShowPopup("Purchase Cancelled!", "No purchase was made!", PopupMgrStyle.oops, null);
                }
                
                // Cleared after the call so a stale callback isn't reused by the next purchase.
                if (buyProductCallback != null)
                {
                        buyProductCallback.Call(new object[]{false});
                        buyProductCallback = null;
                }
        }
        
        public virtual void CheckBillingIsAvailable_GoogleIAB(bool isAvailable)
        {
                // Until this arrives with true, Google purchases are refused and no restore
                // starts.
                GoogleIABIsAvailable = isAvailable;
        }

        /// <summary>
        /// Marks the restore done for good, so later launches skip it.
        /// </summary>
        public virtual void CheckRestoreSucceeded_IOSStore()
        {
                SetPurchasesRestored();
                TransactionRestoreInProgress = false;
                NeedToRestoreTransactions = false;
        }
        
        /// <summary>
        /// Stops retrying for this session only; the PlayerPrefs key stays 0, so the next launch
        /// tries again.
        /// </summary>
        public virtual void CheckRestoreFailed_IOSStore(String error)
        {
                Debug.LogWarning("CheckRestoreFailed_GoogleIAB: failed to restore: "+error);
                TransactionRestoreInProgress = false;
                NeedToRestoreTransactions = false;
        }

        /// <summary>
        /// Same result as the iOS success handler: persisted, and no further restore attempts.
        /// </summary>
        public virtual void CheckRestoreSucceeded_GoogleIAB()
        {
                SetPurchasesRestored();
                TransactionRestoreInProgress = false;
                NeedToRestoreTransactions = false;
        }
        
        /// <summary>
        /// Same as the iOS failure handler: the restore is retried on the next launch.
        /// </summary>
        public virtual void CheckRestoreFailed_GoogleIAB()
        {
                Debug.LogWarning("CheckRestoreFailed_GoogleIAB: failed to restore");
                TransactionRestoreInProgress = false;
                NeedToRestoreTransactions = false;
        }
}

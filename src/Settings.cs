/*
 * Sets up the app at launch and shares the player's score through Twitter, Facebook and email on
 * Android-family platforms. Awake decides whether this is a lite build by looking for manager
 * objects in the scene. Start publishes the static instance, sets screen and input flags, and
 * subscribes to the social plugin events. If the device is online it then starts delayed
 * coroutines that initialise the social, analytics and (lite only) ad plugins, and it may ask for
 * a review. Pause, resume and quit end or restart the analytics session and the ad plugin. The
 * share methods build per-platform text from Managers.ScoreMgr and the store link fields; when the
 * user is logged out they show a login dialog, and the login-success handlers call them again to
 * post.
 */
using UnityEngine;
using System.Collections;

public class Settings : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, not Awake, so code running in another object's Awake during the first
	/// scene still sees null here.
	/// </summary>
	public static Settings s_Instance;
	
	/// <summary>
	/// Delay in hours before the first review prompt, passed to every askForReview call on Android
	/// and Kindle Fire (default 24).
	/// </summary>
	public int hoursUntilFirstPromptAndroid = 24;
	
	public string iTunesLink;
	public string iTunesLinkHD;
	public string iTunesLinkFree;
	public string facebookLinkNameIphone = "Flower Warfare";
	public string facebookLinkNameIpad = "Flower Warfare HD";
	public string facebookLinkNameAndroid = "Flower Warfare";
	public string facebookLinkNameAmazonKindleFire = "Flower Warfare";
	public string facebookLinkNameNookTablet = "Flower Warfare";
	
	/// <summary>
	/// Filled by CustomizeFacebookStrings right before each post dialog; both stay empty until the
	/// first Facebook share.
	/// </summary>
	private string facebookPostLink = string.Empty;
	private string facebookCaption = string.Empty;
	/// <summary>
	/// facebookImageLink goes to the dialog as set in the Inspector, while facebookLinkName is
	/// overwritten per platform on every share.
	/// </summary>
	public string facebookImageLink = string.Empty;
	public string facebookLinkName = string.Empty;
	
	/// <summary>
	/// The launch count and the hours between prompts that every askForReview call receives,
	/// together with hoursUntilFirstPromptAndroid.
	/// </summary>
	public int reviewLaunchCount;
	public int reviewHoursBetweenPrompts;
	
	public string twitterPostMsg;
	
	public string[] facebookPermissions;
	
	/// <summary>
	/// Used as the email subject; the lite iPhone branch of LaunchEmail overwrites emailSubject
	/// with emailSubjectFWFree, and the new value stays for later calls.
	/// </summary>
	public string emailSubject;
	public string emailSubjectFWFree;
	
	/// <summary>
	/// Looked up again after each scene load; used only to pause gameplay when the app goes to the
	/// background.
	/// </summary>
	private GUIController guiController;
	
	private string emailBody;
	
	/// <summary>
	/// Starts true and is only exposed through ShowVungleAD; nothing in this class reads it.
	/// </summary>
	private bool showVungleAD = true;

	/// <summary>
	/// Analytics keys picked by platform and lite flag in InitFlurry and on resume.
	/// </summary>
	public string keyFlurryAPIIphone = "YOUR_FLURRY_API_KEY_IPHONE";
	public string keyFlurryAPIIphoneFree = "YOUR_FLURRY_API_KEY_IPHONE_FREE";
	public string keyFlurryAPIIpad = "YOUR_FLURRY_API_KEY_IPAD";
	public string keyFlurryAPIAndroid = "YOUR_FLURRY_API_KEY_ANDROID";
	public string keyFlurryAPIAndroidFree = "YOUR_FLURRY_API_KEY_ANDROID_FREE";
	public string keyFlurryAPIAmazonKindleFire = "YOUR_FLURRY_API_KEY_KINDLE_FIRE";
	public string keyFlurryAPINookTablet = "YOUR_FLURRY_API_KEY_NOOK_TABLET";
	
	/// <summary>
	/// Store links put into tweets, emails and Facebook posts; a null link concatenates as an empty
	/// string.
	/// </summary>
	public string Appstore_iPhoneLink;
	public string Appstore_iPadLink;
	public string Appstore_iPhoneFreeLink;
	public string Appstore_AndroidLink;
	public string Appstore_AndroidFreeLink;
	public string Appstore_AmazonKindleFireLink;
	public string Appstore_NookTabletLink;
	
	/// <summary>
	/// isLiteBuild is set in Awake; the per-store flags are set by CheckIfLiteVersion and only ever
	/// to true.
	/// </summary>
	protected bool isLiteBuild;
	protected bool isiOSLiteBuild;
	protected bool isGoogleLiteBuild;
	protected bool isAmazonLiteBuild;
	protected bool isNookLiteBuild;
	
    /// <summary>
    /// Lite detection runs here so that IsLiteBuild already has its value before any Start in the
    /// scene, including the coroutines launched from this object's Start.
    /// </summary>
    void Awake()
    {
   	Application.targetFrameRate = 30;
   	isLiteBuild = CheckIfLiteVersion();
    }
	
	/// <summary>
	/// Order matters: the instance is published and the listeners subscribed before the delayed
	/// plugin inits run, and the review prompt comes last.
	/// </summary>
	void Start () 
	{	
		s_Instance = this;
		// Keeps the GameObject alive across scene loads, so the event subscriptions and s_Instance
		// outlive the first scene; OnLevelWasLoaded then refreshes the GUI reference.
		DontDestroyOnLoad(this);
		
       // The screen never dims while the game is running.
       Screen.sleepTimeout = SleepTimeout.NeverSleep;
       Input.multiTouchEnabled = true;
       // With all four flags false, the on-screen keyboard does not rotate to any orientation.
       TouchScreenKeyboard.autorotateToPortrait = false;
       TouchScreenKeyboard.autorotateToPortraitUpsideDown = false;
       TouchScreenKeyboard.autorotateToLandscapeLeft = false;
       TouchScreenKeyboard.autorotateToLandscapeRight = false;
		
		EnableListeners();

		// Reachability is checked only once; when the device is offline at launch none of these
		// coroutines run, and nothing in this class retries them.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Staggered delays: social plugins at 1 s, analytics at 2 s and ads at 4 s after
			// Start.
			StartCoroutine(InitSocial(1.0f));
			StartCoroutine(InitFlurry(2.0f));
		
			// Repeats the scene lookup from Awake; while the manager objects are unchanged it
			// gives the same answer as isLiteBuild.
			if (CheckIfLiteVersion())
			{
				StartCoroutine(InitVungle(4.0f));
			}
		}
				
		// Kindle Fire gets the Amazon store text with the final flag true, plain Android gets the
		// Android text with false, and Nook and the other platforms get no prompt.
		// OnApplicationPause repeats this branching on resume.
		if (Managers.CurrentPlatform != PLATFORM.AMAZONKINDLEFIRE)
		{
			if (Managers.CurrentPlatform != PLATFORM.NOOKTABLET)
			{
				if (Managers.CurrentPlatform == PLATFORM.ANDROID)
				{
					EtceteraAndroid.askForReview(reviewLaunchCount, hoursUntilFirstPromptAndroid, reviewHoursBetweenPrompts, "Rate Flower Warfare!", "Please leave us a review on the Android App Store! Good ratings help support game improvements, new characters, and free upgrades!", false);
				}
			}
		}
		else 
		{
			EtceteraAndroid.askForReview(reviewLaunchCount, hoursUntilFirstPromptAndroid, reviewHoursBetweenPrompts, "Rate Flower Warfare!", "Please leave us a review on the Amazon AppStore! Good ratings help support game improvements, new characters, and free upgrades!", true);
		}
	}
	
	/// <summary>
	/// Unity calls this after each scene load. If no object named "pGUIController" exists,
	/// guiController keeps its previous value.
	/// </summary>
	void OnLevelWasLoaded()
	{	
		GameObject aGUIControllerObj = GameObject.Find ("pGUIController");
		
		if(aGUIControllerObj != null)
			guiController = aGUIControllerObj.GetComponent<GUIController>();
		
	}
	
	/// <summary>
	/// theState is true when the app goes to the background and false when it returns. A pause ends
	/// the analytics session and pauses ads; a resume restarts the session and asks for a review
	/// again.
	/// </summary>
	public void OnApplicationPause(bool theState)
    {
		if (theState)
		{
			// The game is paused only while the state machine is in GamePlayState and a controller
			// was found, so menus are left alone.
			if( Managers.GameStateMgr.State is GamePlayState && guiController != null )
			{
				guiController.OnPause();
			}
			// Runs on every pause, whatever the platform.
			FlurryAndroid.onEndSession();
			
			// Reads the lite flag through Managers.SettingsMgr, and the null check skips the ad
			// call if that manager is not set.
			if (Managers.SettingsMgr != null && Managers.SettingsMgr.IsLiteBuild && Managers.CurrentPlatform == PLATFORM.ANDROID)
			{
				VungleAndroid.onPause();
			}
		}
		else 
		{
			// On resume the analytics session is restarted only for ANDROID and AMAZONKINDLEFIRE.
			if (Managers.CurrentPlatform != PLATFORM.AMAZONKINDLEFIRE)
			{
				if (Managers.CurrentPlatform != PLATFORM.NOOKTABLET)
				{
					if (Managers.CurrentPlatform == PLATFORM.ANDROID)
					{
						// Same key choice as InitFlurry: the lite build uses the free key.
						if (IsLiteBuild)
						{
							FlurryAndroid.onStartSession(keyFlurryAPIAndroidFree);
						}
						else 
						{
							FlurryAndroid.onStartSession(keyFlurryAPIAndroid);
						}
						EtceteraAndroid.askForReview(reviewLaunchCount, hoursUntilFirstPromptAndroid, reviewHoursBetweenPrompts, "Rate Flower Warfare!", "Please leave us a review on the Android App Store! Good ratings help support game improvements, new characters, and free upgrades!", false);
					}
				}
			}
			else 
			{
				FlurryAndroid.onStartSession(keyFlurryAPIAmazonKindleFire);
				EtceteraAndroid.askForReview(reviewLaunchCount, hoursUntilFirstPromptAndroid, reviewHoursBetweenPrompts, "Rate Flower Warfare!", "Please leave us a review on the Amazon AppStore! Good ratings help support game improvements, new characters, and free upgrades!", true);
			}
			
			if (Managers.SettingsMgr != null && Managers.SettingsMgr.IsLiteBuild && Managers.CurrentPlatform == PLATFORM.ANDROID)
			{
				VungleAndroid.onResume();
			}
		}
    }
	
	/// <summary>
	/// Unsubscribes the social handlers, stops billing on ANDROID only, and ends the analytics
	/// session.
	/// </summary>
	public void OnApplicationQuit()
	{
		DisableListeners();
		if (Managers.CurrentPlatform == PLATFORM.ANDROID)
		{
			IABAndroid.stopBillingService();	
		}
		FlurryAndroid.onEndSession();
	}
	
	/// <summary>
	/// Adds 16 handlers to static plugin events (5 Twitter, 11 Facebook). Because the events are
	/// static, each extra call would add the handlers again; Start calls this once, and
	/// OnApplicationQuit undoes it.
	/// </summary>
	private void EnableListeners()
	{
	    TwitterAndroidManager.loginDidSucceedEvent += loginDidSucceedEvent;
	    TwitterAndroidManager.loginDidFailEvent += loginDidFailEvent;
	    TwitterAndroidManager.requestSucceededEvent += requestSucceededEvent;
	    TwitterAndroidManager.requestFailedEvent += requestFailedEvent;
	    TwitterAndroidManager.twitterInitializedEvent += twitterInitializedEvent;
		
	    FacebookAndroidManager.authDidSucceedEvent += authDidSucceedEvent;
	    FacebookAndroidManager.authDidFailEvent += authDidFailEvent;
	    FacebookAndroidManager.dialogDidSucceedEvent += dialogDidSucceedEvent;
	    FacebookAndroidManager.dialogWasCancelledEvent += dialogWasCancelledEvent;
	    FacebookAndroidManager.dialogDidFailEvent += dialogDidFailEvent;
	    FacebookAndroidManager.graphRequestDidSucceedEvent += graphRequestDidSucceedEvent;
	    FacebookAndroidManager.graphRequestDidFailEvent += graphRequestDidFailEvent;
	    FacebookAndroidManager.restRequestDidSucceedEvent += restRequestDidSucceedEvent;
	    FacebookAndroidManager.restRequestDidFailEvent += restRequestDidFailEvent;
	    FacebookAndroidManager.imageUploadDidSucceedEvent += imageUploadDidSucceedEvent;
	    FacebookAndroidManager.imageUploadDidFailEvent += imageUploadDidFailEvent;
	}
	
	/// <summary>
	/// Removes the same 16 handlers that EnableListeners added; their order does not matter for
	/// removal.
	/// </summary>
	private void DisableListeners()
	{
	    TwitterAndroidManager.loginDidSucceedEvent -= loginDidSucceedEvent;
	    TwitterAndroidManager.loginDidFailEvent -= loginDidFailEvent;
	    TwitterAndroidManager.requestSucceededEvent -= requestSucceededEvent;
	    TwitterAndroidManager.requestFailedEvent -= requestFailedEvent;
	    TwitterAndroidManager.twitterInitializedEvent -= twitterInitializedEvent;
		
	    FacebookAndroidManager.authDidSucceedEvent -= authDidSucceedEvent;
	    FacebookAndroidManager.authDidFailEvent -= authDidFailEvent;
	    FacebookAndroidManager.dialogDidSucceedEvent -= dialogDidSucceedEvent;
	    FacebookAndroidManager.dialogWasCancelledEvent -= dialogWasCancelledEvent;
	    FacebookAndroidManager.dialogDidFailEvent -= dialogDidFailEvent;
	    FacebookAndroidManager.graphRequestDidSucceedEvent -= graphRequestDidSucceedEvent;
	    FacebookAndroidManager.graphRequestDidFailEvent -= graphRequestDidFailEvent;
	    FacebookAndroidManager.imageUploadDidSucceedEvent -= imageUploadDidSucceedEvent;
	    FacebookAndroidManager.imageUploadDidFailEvent -= imageUploadDidFailEvent;
	    FacebookAndroidManager.restRequestDidSucceedEvent -= restRequestDidSucceedEvent;
	    FacebookAndroidManager.restRequestDidFailEvent -= restRequestDidFailEvent;
	}
	
#region Twitter
	public void LaunchTwitter()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			bool isLoggedIn = false;
			isLoggedIn = TwitterAndroid.isLoggedIn();
			
			if (isLoggedIn == true)
			{
				string postMsg = string.Empty;
				
				// Platforms without a case leave postMsg empty, and the check below then posts
				// nothing.
				switch (Managers.CurrentPlatform)
				{
					case PLATFORM.IPAD:
						postMsg = "I ran " + Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points in @srivera #FlowerWarfare for iPad. " + Appstore_iPadLink + " by @RocketForgeGames";
						break;
					case PLATFORM.IPHONE_TOUCH:
						
						if( isLiteBuild )
						{
							postMsg = "I ran " + Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points in @srivera #FlowerWarfareFREE for iPhone. " + Appstore_iPhoneFreeLink + " by @RocketForgeGames";
						}
						else 
						{
							postMsg = "I ran " + Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points in @srivera #FlowerWarfare for iPhone. " + Appstore_iPhoneLink + " by @RocketForgeGames";
						}
						break;
					case PLATFORM.AMAZONKINDLEFIRE:
						postMsg = "I ran " + Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points in @srivera #FlowerWarfare for the Amazon Kindle Fire. " + Appstore_AmazonKindleFireLink + " by @RocketForgeGames";
						break;
					case PLATFORM.NOOKTABLET:
						postMsg = "I ran " + Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points in @srivera #FlowerWarfare for the Nook Tablet. by @RocketForgeGames";
						break;
					case PLATFORM.ANDROID:	
						if (IsLiteBuild)
						{
							postMsg = "I ran " + Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points in @srivera #FlowerWarfare for Android. " + Appstore_AndroidFreeLink + " by @RocketForgeGames";
						}
						else 
						{
							postMsg = "I ran " + Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points in @srivera #FlowerWarfare for Android. " + Appstore_AndroidLink + " by @RocketForgeGames";
						}
						break;
				}
				
				// Only a built message is posted; the reply comes back through
				// requestSucceededEvent or requestFailedEvent.
				if( !postMsg.Equals( string.Empty ) )
				{
					TwitterAndroid.postUpdate(postMsg);	
				}
			}
			else 
			{
				TwitterAndroid.showLoginDialog();
			}
		}
		else 
		{
			EtceteraAndroid.showAlert("No Internet Connection", "Twitter requires a connection to the internet", "OK");
		}
	}
#endregion
	
#region Facebook
	/// <summary>
	/// Same flow as LaunchTwitter: logged out shows a login dialog, and authDidSucceedEvent calls
	/// this again to open the post dialog.
	/// </summary>
	public void LaunchFacebook()
	{
		if ( Application.internetReachability != NetworkReachability.NotReachable )
		{
			bool isLoggedIn = false;
			isLoggedIn = FacebookAndroid.isSessionValid();
			
			if (isLoggedIn == true)
			{
				// Must run before the dialog, since it fills three of the dialog's four arguments.
				CustomizeFacebookStrings();
				
				FacebookAndroid.showPostMessageDialogWithOptions(facebookPostLink, facebookLinkName, facebookImageLink, facebookCaption);
			}
			else 
			{
				FacebookAndroid.showLoginDialog();
			}
		}
		else 
		{
			EtceteraAndroid.showAlert("No Internet Connection", "Facebook requires a connection to the internet", "OK");
		}
	}
#endregion
	
#region Email
	public void LaunchEmail()
	{
		bool showEmail = false;
		showEmail = true;
		if (showEmail == true)
		{
			// This local hides the emailBody field, which this method leaves unchanged.
			string emailBody = string.Empty;
			switch (Managers.CurrentPlatform)
			{
				case PLATFORM.IPAD:
				emailBody = "Check out this great iPad game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?" + "\n\n" +
							"You can download the game here: " + Appstore_iPadLink;
					break;
				case PLATFORM.IPHONE_TOUCH:
					if (IsLiteBuild)
					{
						emailBody = "Check out this great FREE iPhone game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?" + "\n\n" +
							"You can download the game here: " + Appstore_iPhoneFreeLink;
						// Writes the field itself, so the free subject stays for any later email
						// in this session.
						emailSubject = emailSubjectFWFree;
					}
					else 
					{
						emailBody = "Check out this great iPhone game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?" + "\n\n" +
							"You can download the game here: " + Appstore_iPhoneLink;
					}
					break;
				case PLATFORM.AMAZONKINDLEFIRE:
					emailBody = "Check out this great Amazon Kindle Fire game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?" + "\n\n" +
									"You can download the game here: " + Appstore_AmazonKindleFireLink ;
					break;
				case PLATFORM.NOOKTABLET:
					emailBody = "Check out this great Nook game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?" + "\n\n" +
									"You can download the game here: " + Appstore_NookTabletLink ;
					break;
				case PLATFORM.ANDROID:
					if (IsLiteBuild)
					{
						emailBody = "Check out this great FREE Android game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?" + "\n\n" +
										"You can download the game here: " + Appstore_AndroidFreeLink ;
					}
					else 
					{
						emailBody = "Check out this great Android game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?" + "\n\n" +
									"You can download the game here: " + Appstore_AndroidLink ;
					}
					break;
			}
	
			// Platforms without a case leave the body empty, so no analytics event is logged and
			// no composer opens.
			if( !emailBody.Equals( string.Empty ) )
			{
				FlurryAndroid.logEvent("r_Email_Sent", false);
				EtceteraAndroid.showEmailComposer(string.Empty, emailSubject, emailBody, true);
			}
		}
	}

#endregion
	
	/// <summary>
	/// Sets the caption, post link and link name fields used by LaunchFacebook. Platforms without a
	/// case keep the values from the previous call, or the empty starting values. Lite and full
	/// iPhone share facebookLinkNameIphone, and lite and full Android share one caption, with only
	/// the link differing.
	/// </summary>
	private void CustomizeFacebookStrings()
	{
		switch (Managers.CurrentPlatform)
		{
		case PLATFORM.IPAD:
			facebookCaption = "Check out this great iPad game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?";
			facebookPostLink = Appstore_iPadLink;
			facebookLinkName = facebookLinkNameIpad;
				
			break;
		case PLATFORM.IPHONE_TOUCH:
			if (isLiteBuild)
				{
					facebookCaption = "Check out this great FREE iPhone game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?";
					facebookPostLink = Appstore_iPhoneFreeLink;
					facebookLinkName = facebookLinkNameIphone;
				}
				else 
				{
					facebookCaption = "Check out this great iPhone game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?";
					facebookPostLink = Appstore_iPhoneLink;
					facebookLinkName = facebookLinkNameIphone;
				}
				break;
				case PLATFORM.AMAZONKINDLEFIRE:
					facebookCaption = "Check out this great Amazon Kindle Fire game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?";
					facebookPostLink = Appstore_AmazonKindleFireLink;
					facebookLinkName = facebookLinkNameAmazonKindleFire;
				break;
				case PLATFORM.NOOKTABLET:
					facebookCaption = "Check out this great Nook game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?";
					facebookPostLink = Appstore_NookTabletLink;
					facebookLinkName = facebookLinkNameNookTablet;
				break;
				case PLATFORM.ANDROID:
					facebookCaption = "Check out this great Android game from Sam Rivera and Rocket Forge Games! I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters in my last game! Can you beat that?";
					facebookLinkName = facebookLinkNameAndroid;
					
					if (IsLiteBuild)
					{
							facebookPostLink = Appstore_AndroidFreeLink;
					}
					else 
					{
						facebookPostLink = Appstore_AndroidLink;
					}
				break;
		}
	}
	
	/// <summary>
	/// Waits theDelay seconds of scaled game time, then initialises Twitter and Facebook. Only a
	/// lite ANDROID build uses the lite Facebook app id.
	/// </summary>
	IEnumerator InitSocial(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);

		
		TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
		if (Managers.CurrentPlatform == PLATFORM.ANDROID && IsLiteBuild)
		{
			FacebookAndroid.init("YOUR_FACEBOOK_LITE_APP_ID");
		}
		else 
		{
			FacebookAndroid.init("YOUR_FACEBOOK_APP_ID");
		}
	}
	
	/// <summary>
	/// Picks the analytics key by platform and lite flag after the delay; platforms without a case
	/// leave apiKey empty, and then no session is started.
	/// </summary>
	IEnumerator InitFlurry(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		
		string apiKey = string.Empty;
		
			switch (Managers.CurrentPlatform)
			{
				case PLATFORM.IPAD:
					apiKey = keyFlurryAPIIpad;
					break;
				case PLATFORM.IPHONE_TOUCH:
					if (IsLiteBuild)
					{
						apiKey = keyFlurryAPIIphoneFree;
					}
					else 
					{
						apiKey = keyFlurryAPIIphone;
					}
					break;
				case PLATFORM.AMAZONKINDLEFIRE:
					apiKey = keyFlurryAPIAmazonKindleFire;
					break;
				case PLATFORM.NOOKTABLET:
					apiKey = keyFlurryAPINookTablet;
					break;
				case PLATFORM.ANDROID:
					if (IsLiteBuild)
					{
						apiKey = keyFlurryAPIAndroidFree;
					}
					else 
					{
						apiKey = keyFlurryAPIAndroid;
					}
					break;
			}
		
		if (!apiKey.Equals(string.Empty))
		{
			FlurryAndroid.onStartSession(apiKey);
		}
	}
	
	/// <summary>
	/// Looks for marker objects under pManagers by path. The first match wins, so at most one store
	/// flag is set per call; e.g. if both the Google and Amazon lite objects exist, only
	/// isGoogleLiteBuild becomes true. No flag is ever reset to false.
	/// </summary>
	private bool CheckIfLiteVersion()
	{
		bool isLite = false;

		if(GameObject.Find("pManagers/mgr_AndroidGoogleLite") != null) 
		{
			isLite = true;
			isGoogleLiteBuild = true;
		}
		else if(GameObject.Find("pManagers/mgr_AndroidAmazonLite") != null) 
		{
			isLite = true;
			isAmazonLiteBuild = true;
		}
		else if(GameObject.Find("pManagers/mgr_AndroidNookLite") != null) 
		{
			isLite = true;
			isNookLiteBuild = true;
		}
		
		return isLite;
	}
	
	/// <summary>
	/// Started from Start only for lite builds that were online at launch.
	/// </summary>
	IEnumerator InitVungle(float theDelay)
	{
		yield return new WaitForSeconds(theDelay);
		
		VungleAndroid.init("YOUR_VUNGLE_APP_ID");
	}
	
	/// <summary>
	/// Holds the value computed in Awake; the pause code reads it through Managers.SettingsMgr.
	/// </summary>
	public bool IsLiteBuild
    {
		get
		{
			return isLiteBuild;
		}
	}
	
	public bool IsiOSLiteBuild
	{
		get
		{
			return isiOSLiteBuild;
		}
	}
	
	
	public bool IsGoogleLiteBuild
	{
		get
		{
			return isGoogleLiteBuild;
		}
	}
	
	public bool IsAmazonLiteBuild
	{
		get
		{
			return isAmazonLiteBuild;
		}
	}
	
	
	public bool IsNookLiteBuild
	{
		get
		{
			return isNookLiteBuild;
		}
	}
	
	/// <summary>
	/// Plain read/write access to showVungleAD for other classes.
	/// </summary>
	public bool ShowVungleAD
    {
		get
		{
			return showVungleAD;
		}
		set
		{
			showVungleAD = value;
		}
    }
	
#region TwitterEvents
	/// <summary>
	/// Calls LaunchTwitter again after a successful login, which checks the network and login state
	/// again and then posts the score.
	/// </summary>
	private void loginDidSucceedEvent(string username)
	{
		LaunchTwitter();
	}

	
	/// <summary>
	/// A failed login gives the user no feedback.
	/// </summary>
	private void loginDidFailEvent(string error)
	{
	}

	
	/// <summary>
	/// postUpdate is the only Twitter request made in this class, so any success here is reported
	/// as a score post and logged as "r_Twitter_Post".
	/// </summary>
	private void requestSucceededEvent(object response)
	{
		EtceteraAndroid.showAlert("Twitter Post", "You have successfully posted your score to Twitter!", "OK");
		FlurryAndroid.logEvent("r_Twitter_Post", false);
	}

	/// <summary>
	/// Only this exact, case-sensitive error text produces an alert; every other failure is silent.
	/// </summary>
	private void requestFailedEvent(string error)
	{
		if( error.Equals( "Status is a duplicate." ) )
		{
			EtceteraAndroid.showAlert("Already Posted", "The score has already been posted to Twitter.", "OK");
		}
	}
	
	private void twitterInitializedEvent()
	{
	}
#endregion
	
#region FacebookEvents
	
	/// <summary>
	/// Calls LaunchFacebook again after login, which now finds a valid session and opens the post
	/// dialog.
	/// </summary>
	private void authDidSucceedEvent()
	{
		LaunchFacebook();
	}

	private void authDidFailEvent(string error)
	{
	}

	/// <summary>
	/// An empty query string is treated as no post, so no alert or analytics event follows.
	/// </summary>
	private void dialogDidSucceedEvent(string querystring)
	{
		if (!querystring.Equals(string.Empty))
		{
			EtceteraAndroid.showAlert("Facebook Post", "You have successfully posted your score to Facebook!", "OK");
			FlurryAndroid.logEvent("r_FB_Post", false);
		}
	}
	
	/// <summary>
	/// This and the remaining Facebook handlers have empty bodies, so cancels, failures and request
	/// results give no feedback.
	/// </summary>
	private void dialogWasCancelledEvent()
	{
	}

	private void dialogDidFailEvent(string error)
	{
	}
	
	private void graphRequestDidSucceedEvent(object result)
	{
	}
	
	private void graphRequestDidFailEvent(string error)
	{
	}

	private void restRequestDidSucceedEvent(object result)
	{
	}
	
	private void restRequestDidFailEvent(string error)
	{
	}
	
	private void imageUploadDidSucceedEvent(Hashtable result)
	{
	}
	
	private void imageUploadDidFailEvent(string error)
	{
	}
#endregion
}

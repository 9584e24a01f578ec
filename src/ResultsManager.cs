/*
 * Drives the end-of-run screen. In lite builds it shows an incentivized video ad on alternate
 * visits and otherwise plays the results sound. It handles the share, replay and menu buttons and
 * slides in a power-up store panel. Enabling subscribes to alert, ad and store events, and
 * disabling removes the same handlers under the same conditions. A purchase can only start while
 * isProcessingIAP is clear, and only the store's outcome events clear it again. While the store
 * panel is open the results buttons are hidden, and the Escape key returns to results instead of
 * offering to quit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Results manager.
/// </summary>
public class ResultsManager : MonoBehaviour
{
	public GameObject pResultsDistanceScore;
	public GameObject pResultsPointsScore;
	public SpriteText textTopYourFriends;
	public SpriteText textFriendDistance;
	public SpriteText textPlayersDistance;
		
	public UIPanelManager panelManager;

		// Loading Background
	public GameObject pLoadingBackground;
	public GameObject pLoadingBackground1024x600;
	public SpriteText TextLoading;
	
	// Black background when using store
	public GameObject pStoreBlackBackground;

	
		// prefabs
	public UIButton btnMenu;
	public UIButton btnTwitter;
	public UIButton btnFaceBook;
	public UIButton btnEmail;
	public UIButton btnPlay; 
	public UIButton btnStore;
	public UIButton btnGCAchievment;
	public UIButton btnGCLeaderboards; 
		
	private GUIController guiController;
	/// <summary>
	/// Set once Play starts and never cleared in this class, so repeated taps on the replay button
	/// cannot start a second load.
	/// </summary>
	private bool isPlayBtnProcessing;
	/// <summary>
	/// True from OnResultsIAPPowerUps until OnBackToResults; Update uses it to decide what the back
	/// key does.
	/// </summary>
	private bool isStorePanelActive;
	/// <summary>
	/// Refuses a second purchase request until StorePurchaseFinished runs.
	/// </summary>
	bool isProcessingIAP;

	/// <summary>
	/// Puts the distance score at the origin and the points score 3 units below it, keeping each
	/// object's own z.
	/// </summary>
	void Awake()
	{
		// Setup starting distance score position
		pResultsDistanceScore.transform.position = new Vector3(0, 0, pResultsDistanceScore.transform.position.z);
		pResultsPointsScore.transform.position = new Vector3(0, -3, pResultsPointsScore.transform.position.z);
	}
	
	private void OnEnable()
	{
		// Register for EtceteraAndroidManager events
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
		// register for VungleAndroidManager events
		if (Managers.SettingsMgr.IsLiteBuild && Managers.CurrentPlatform == PLATFORM.ANDROID)
		{
			// Ad handlers are added only for lite Android builds; OnDisable tests the same
			// condition, so each added handler is removed.
			VungleAndroidManager.onVungleAdStartEvent += onVungleAdStartEvent;
			VungleAndroidManager.onVungleAdEndEvent += onVungleAdEndEvent;
			VungleAndroidManager.onVungleViewEvent += onVungleViewEvent;
		}
		
		// Store handlers attach only if the store manager exists at enable time; without it, no
		// purchase events reach this screen.
		if (Managers.StoreMgr != null)
		{
			// register for store events
			Managers.StoreMgr.StorePurchaseInitiated += StorePurchaseInitated;
			// Complete, failed and cancelled all route to one handler, so any outcome unlocks the
			// store.
			Managers.StoreMgr.StorePurchaseComplete += StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseFailed += StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseCancelled += StorePurchaseFinished;
		}			
	}
	
	private void OnDisable()
	{
		// Unregister for EtceteraAndroidManager events
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
		// unregister for VungleAndroidManager events
		if (Managers.SettingsMgr.IsLiteBuild && Managers.CurrentPlatform == PLATFORM.ANDROID)
		{
			VungleAndroidManager.onVungleAdStartEvent -= onVungleAdStartEvent;
			VungleAndroidManager.onVungleAdEndEvent -= onVungleAdEndEvent;
			VungleAndroidManager.onVungleViewEvent -= onVungleViewEvent;	
		}

		if (Managers.StoreMgr != null)
		{
			// unregister store events
			Managers.StoreMgr.StorePurchaseInitiated -= StorePurchaseInitated;
			Managers.StoreMgr.StorePurchaseComplete -= StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseFailed -= StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseCancelled -= StorePurchaseFinished;
		}	
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// The back key closes the store panel first; only from the plain results screen does
			// it ask to quit.
			if(isStorePanelActive)
			{
				OnBackToResults();
				return;
			}

			EtceteraAndroid.showAlert("Quitting?", "Would you like to quit the app?", "Yes, Quit", "Cancel");
			return;
		}
	}

	void AlertButtonClicked( string msg )
	{
		// The clicked button's label arrives as the message, so this text must match the label
		// passed to showAlert in Update exactly; any other button, such as Cancel, does nothing.
		if (msg.Equals("Yes, Quit"))
		{
			Application.Quit();
			return;
		}
	}
	
	void Start()
	{
		// Lite builds alternate: when ShowVungleAD is true an ad is attempted and the flag is
		// cleared, otherwise the sound plays and the flag is set, giving ad, sound, ad, sound
		// across visits. After an ad, onVungleAdEndEvent plays the sound instead.
		if(Managers.SettingsMgr.IsLiteBuild)
		{
			if(Managers.SettingsMgr.ShowVungleAD)
			{
				// check for availability before trying to show
				if (VungleAndroid.isVideoAvailable())
				{
					VungleAndroid.displayIncentivizedAdvert(false);
				}
				else
				{
					Debug.Log("VungleAndroid: no AD available");
				}
				// Cleared even when no ad was available, so the next visit plays the sound.
				Managers.SettingsMgr.ShowVungleAD = false;
			}
			else
			{
				Managers.SettingsMgr.ShowVungleAD = true;
				Managers.SoundMgr.PlaySFX(16);
			}
		}
		else
		{
			Managers.SoundMgr.PlaySFX(16);
		}
	}

    private void Play()
    {
		// Turn on a loading message/graphic
		if(pLoadingBackground != null)
		{
			// These devices get the 1024x600 loading art; all others get the default background.
			if(Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE|| Managers.CurrentPlatform == PLATFORM.NOOKTABLET || Platforms.platform == Platform.iPhone568h2x)
			{
				Instantiate(pLoadingBackground1024x600, new Vector3(0, 0, -2f), Quaternion.identity);
			}
			else
			{
				Instantiate(pLoadingBackground, new Vector3(0, 0, -2f), Quaternion.identity);
			}
			
			GameObject clone = (GameObject)Instantiate(TextLoading.gameObject, new Vector3(0, 0, -2.1f), Quaternion.identity);
			SpriteText cloneSpriteText = clone.GetComponent<SpriteText>();
			if(cloneSpriteText != null)
			{
				cloneSpriteText.SetCharacterSize(cloneSpriteText.characterSize * 1f);
			}
		}
        Managers.GameStateMgr.SetState(typeof(GamePlayState));
    }

    private void MainMenu()
    {
        Managers.GameStateMgr.SetState(typeof(MainMenuState));
    }

	System.Collections.IEnumerator BringInStorePanel()
	{	
		// The panel slides in first and the results buttons are hidden a second later, unless
		// the panel was dismissed meanwhile; OnBackToResults must re-enable exactly this set of
		// buttons.
		panelManager.BringIn("pnl_Store_Results");
		yield return new WaitForSeconds(1.0f);
		if(!isStorePanelActive)
		{
			yield break;
		}

		btnMenu.gameObject.active = false;
		btnTwitter.gameObject.active = false;
		btnFaceBook.gameObject.active = false;
		btnEmail.gameObject.active = false;
		btnPlay.gameObject.active = false;
		btnStore.gameObject.active = false;
		
		// Game Center buttons are only touched on iOS, matching OnBackToResults.
		if(Platforms.IsiOS )
		{
			btnGCAchievment.gameObject.active = false;		
			btnGCLeaderboards.gameObject.active = false;
		}
	}
	
	#region On Click

	protected virtual void OnAchievements()
	{
		
	}
	
	protected virtual void OnLeaderboards()
	{
		
	}
	
	protected virtual void OnTwitter()
	{
		Settings.s_Instance.LaunchTwitter();
	}
	
	protected virtual void OnFacebook()
	{
		Settings.s_Instance.LaunchFacebook();
	}
	
	protected virtual void OnEmail()
	{
		Settings.s_Instance.LaunchEmail();
	}

	// Called for iPhone and Droid
	protected virtual void OnBackToResults()
	{
		btnMenu.gameObject.active = true;
		btnTwitter.gameObject.active = true;
		btnFaceBook.gameObject.active = true;
		btnEmail.gameObject.active = true;
		btnPlay.gameObject.active = true;
		btnStore.gameObject.active = true;

		
		if(Platforms.IsiOS )
		{
			btnGCAchievment.gameObject.active = true;		
			btnGCLeaderboards.gameObject.active = true;
		}
		
		// Clearing the flag makes the back key offer to quit again.
		isStorePanelActive = false;
		panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.TOLEFT);
	}

	protected virtual void OnResultsMainMenu()
	{
		FlurryAndroid.logEvent("r_Menu", false);
		MainMenu();
	}

	protected virtual void OnResultsPlayGame()
	{
		if (!isPlayBtnProcessing)
		{
			isPlayBtnProcessing = true;
			FlurryAndroid.logEvent("r_Play_Game", false);
			Play();
		}
	}
		
	
	protected virtual void OnResultsIAPPowerUps()
	{
		// Set before the coroutine starts, so the back key closes the store even during the
		// one-second slide-in.
		isStorePanelActive = true;
		
		// Bring in the Store Panel
		StartCoroutine(BringInStorePanel());
	}

	#endregion


	#region Store Events

	private void StorePurchaseInitated()
	{
		if(pStoreBlackBackground != null)
		{
			// Act like loading so that no clicking happens
			pStoreBlackBackground.renderer.enabled = true;
		}
	}
	
	private void StorePurchaseFinished()
	{
		isProcessingIAP = false;
		
		if(pStoreBlackBackground != null)
		{
			pStoreBlackBackground.renderer.enabled = false;
		}
	}

	#region Vungle Events

	// Vungle Events
	void onVungleAdStartEvent()
	{
		Debug.Log("VungleAndroid onVungleAdStartEvent");
	}


	void onVungleAdEndEvent()
	{
		Debug.Log("VungleAndroid onVungleAdEndEvent");			
		// Plays the results sound that Start skipped when it tried to show an ad.
		Managers.SoundMgr.PlaySFX(16);
	}


	void onVungleViewEvent(double watched, double length)
	{
		Debug.Log("VungleAndroid onVungleViewEvent. watched: " + watched + ", length: " + length);
	}


	#endregion


	
	
	#region IAP Invincibility Purchases
	
	// FOR ANDROID ONLY CURRENTLY!!!
	// We have to pass in the items we want to buy
	protected virtual void OnIAPInvincibility15()
	{
		// Only ask for a purchase if billing is supported
		if(Managers.StoreMgr.IsBillingSupported)
		{
			// The flag is set before the analytics event and the purchase request, so a second tap
			// in between is refused.
			if(!isProcessingIAP)
			{
				isProcessingIAP = true;
				// Send our flurry event
				var parameters = new Dictionary<string, string>(); 
            	// The Amount string matches the count passed to the store, here 15; the 40 and 100
            	// variants follow the same steps.
            	parameters.Add("Amount", "15");
            	FlurryAndroid.logEvent("r_Power_Ups_Purchased", parameters, false);	
				
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(15);
			}
		}
		else
		{
			BillingNotSupported();
		}
	}
	
	protected virtual void OnIAPInvincibility40()
	{
		// Only ask for a purchase if billing is supported
		if(Managers.StoreMgr.IsBillingSupported)
		{
			if(!isProcessingIAP)
			{
				isProcessingIAP = true;
				// Send our flurry event
				var parameters = new Dictionary<string, string>(); 
            	parameters.Add("Amount", "40");
            	FlurryAndroid.logEvent("r_Power_Ups_Purchased", parameters, false);	
				
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(40);
			}
		}
		else
		{
			BillingNotSupported();
		}	
	}
	
	protected virtual void OnIAPInvincibility100()
	{
		// Only ask for a purchase if billing is supported
		if(Managers.StoreMgr.IsBillingSupported)
		{
			if(!isProcessingIAP)
			{
				isProcessingIAP = true;
				// Send our flurry event
				var parameters = new Dictionary<string, string>(); 
            	parameters.Add("Amount", "100");
            	FlurryAndroid.logEvent("r_Power_Ups_Purchased", parameters, false);	
				
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(100);
			}
		}
		else
		{
			BillingNotSupported();
		}
	}
	
	// A popup on error if billing is not supported
	private void BillingNotSupported()
	{
		string errorMsg = "Billing is not supported for the current user or device";
		EtceteraAndroid.showAlert("Error", errorMsg, "Okay" );
	}

	#endregion

	#endregion
}

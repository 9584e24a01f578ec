/*
 * Turns HUD button presses and keys into gameplay events, and keeps the on-screen controls in step
 * with what the game currently allows. Handlers check shared disable flags and raise Jump, Shoot,
 * Pause and similar events for listeners. They also start coroutines that watch for a release or
 * block reuse for a set time. OnEnable subscribes to the platform, intro, player, alert and store
 * events, the first four only in gameplay state, and OnDisable removes them. Pausing sets time
 * scale to zero, so the time-based waits here stall until it is restored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// GUI controller.  Handles button events coming from the scene
/// 
/// 8/26/2013 - rewrote Jump as a Button and sends down a Jump event
/// to the player controller.
/// 
/// </summary>
/// 
public class GUIController : MonoBehaviour {
#region Members - Interface Elements
	/// <summary>
	/// The UIButton fields are read for their control state, while the matching Graphic objects are
	/// the visuals that get pulsed, hidden, moved or scaled.
	/// </summary>
	public UIButton pJumpButton;
	public GameObject pJumpButtonGraphic;
	public UIButton pShootButton;
	public GameObject pShootButtonGraphic;
	public UIButton pMainMenuButton;
	public UIButton pResumeButton;
	public UIButton pPauseButton;
	public UIButton pIAPPanelButton;
	public UIButton pRestartButton;
	
	/// <summary>
	/// Brings in and dismisses the in-game store panel.
	/// </summary>
	public UIPanelManager panelManager;
#endregion
	
#region Events
	/// <summary>
	/// Parameterless handler for the button events; the generic form below carries a value.
	/// </summary>
	public delegate void GUIControllerEventHandler();
	public event GUIControllerEventHandler Pause;
	public event GUIControllerEventHandler Resume;
	public event GUIControllerEventHandler Restart;
    public event GUIControllerEventHandler Jump;
	public event GUIControllerEventHandler JumpPressEnded;
	public event GUIControllerEventHandler Shoot;
	/// <summary>
	/// Same name with a type argument; InvincibilityUsed passes invincibilityDuration to its
	/// listeners.
	/// </summary>
	public delegate void GUIControllerEventHandler<T>(T arg);
	public event GUIControllerEventHandler<float> InvincibilityUsed;
#endregion
	
#region Members - Gameplay vars
	public GameObject pPauseBlackBackground;
	
	private bool paused; // have we call the pause delegate on the player(s)
	private float originalTimeScale; // the normal time scale for the game (updates in game via slowmo)
	/// <summary>
	/// Saved with originalTimeScale so resume, restart and main menu can put the physics step back
	/// after pausing sets it to zero.
	/// </summary>
	private float originalFixedDeltaTime;
	
	private bool jumpPressed;	// so we know when to fire off the released event
    /// <summary>
    /// Poll interval for jump release, built in Start from jumpButtonCheckDuration, whose
    /// initializer has already set it to 0.01 s.
    /// </summary>
    private WaitForSeconds waitForSeconds;
	
	private bool isJumpingDisabled;		// disabled when events occur that block the player from jumping
	private float jumpButtonOrigScale;	// so the button can return to the original scale after pulsing completes
	private float jumpButtonScaleFactor;	// bonus scale to indicate button is jumped
	
	private bool isShootingDisabled; // disabled when events occur that block the player from shooting
	/// <summary>
	/// Seconds that shooting stays blocked after each shot; it is read once in Start, so later
	/// changes don't reach the cached wait.
	/// </summary>
	public float shootingDelay = 2.0f;
	private WaitForSeconds waitForShootingDelay;
	private float shootButtonOrigScale; // so button can return to the original scale after pulsing completes
	private float shootButtonScaleFactor; // bonus scale to indicate button is shooting
	
	public float invincibilityDuration = 10.0f;	// duration of effect for 1 use of ability
	public float invincibilityReuseTime = 20.0f;	// time before player can reuse ability (each use, not the effect)
	private WaitForSeconds waitForInvincibilityDelay;
	private float totalPulseTime = 4.0f; // total time to pulse to get players attention when invincibility is given
	/// <summary>
	/// Blink state for PulseInvincibilityButton is kept in fields rather than locals, so every
	/// running pulse shares it.
	/// </summary>
	private float blinkTimeTimer;
	private bool blinkInvincibility;
	private int blinkInvincCount;
	/// <summary>
	/// Hidden and shown spans of one blink; their sum, 0.5 s, is the spacing between the starts of
	/// two blinks.
	/// </summary>
	private float blinkOffTime = 0.25f;
	private float blinkOnTime = 0.25f;
	private float blinkTime;
	/// <summary>
	/// Starts true so the first pass of the pulse loop doesn't show the button before any hide has
	/// happened.
	/// </summary>
	private bool blinkComplete = true;
	/// <summary>
	/// Polling step for the blink loop, so blink edges land within about 0.05 s.
	/// </summary>
	private WaitForSeconds waitForInvincibilityBlinkCheck;
	
	public GameObject pPlatformManager;
	private GameObject platformObj;
	private PlatformManager platformManager;
	private GameObject scriptedEventsManagerObj;
	private ScriptedEventsManager scriptedEventsManager;
	
	private GameObject playersObj;
	private PlayerController playerController;
	/// <summary>
	/// False during the reuse wait after a use; read by UpdateInvincibilityUses and
	/// OnInvincibilityUsed.
	/// </summary>
	private bool canUseInvincibility = true;
#endregion
	
#region Members - Loading Sprites + Text
	public GameObject pLoadingBackground;
    public GameObject pLoadingBackground1024x600;
	public SpriteText TextLoading;
#endregion
	
#region Members - Invincibility
	public GameObject invincibilityButtonUnavailable;	// Unavailable button for when invincibility is not available due to time between uses
	public GameObject invincibilityButtonAvailable;  // Available button for when invincibility is available
	public SpriteText textNumInvincibility;
#endregion
	
#region Members - Distance to Flag
	public GameObject pDistanceToCityMarker;
	public GameObject pDistanceToTrainMarker;
	public GameObject pDistanceToConstructionMarker;
	public GameObject pDistanceToNeighborhoodMarker;
	private WaitForSeconds waitForHideMarkerDelay;
	/// <summary>
	/// Seconds a distance marker stays visible once shown.
	/// </summary>
	private float hideMarkerDelay = 4.0f;
	private Renderer markerRenderer;
#endregion
	
#region Members - Flow IAP Stuff
	public GameObject pStoreBlackBackground;
	private bool isStorePanelActive = false;
	/// <summary>
	/// Set when a purchase starts and cleared by any store finish (complete, failed or cancelled),
	/// so only one purchase request is sent at a time.
	/// </summary>
	private bool isProcessingIAP = false;
#endregion

#region START
	// Use this for initialization
	void Start( ) {
        // Each WaitForSeconds is made once and reused by every yield; they count scaled time, so
        // they stall while paused.
        waitForSeconds = new WaitForSeconds(jumpButtonCheckDuration);
		waitForShootingDelay = new WaitForSeconds(shootingDelay);
		waitForInvincibilityDelay = new WaitForSeconds (invincibilityReuseTime);
		waitForHideMarkerDelay = new WaitForSeconds (hideMarkerDelay);
		waitForInvincibilityBlinkCheck = new WaitForSeconds(0.05f);
		
		// Captured before anything here changes time, as the values that pause and restart return
		// to.
		originalTimeScale = Time.timeScale;
		originalFixedDeltaTime = Time.fixedDeltaTime;
		
		// Buttons that belong to the pause screen start hidden.
		if (pMainMenuButton != null) {
			pMainMenuButton.gameObject.active = false;	
		}
        if (pResumeButton != null) {
			pResumeButton.gameObject.active = false;	
		}

		if(pIAPPanelButton != null) {
			pIAPPanelButton.gameObject.active = false;	
		}
		
		// Pulse targets are 1.5 times the scale read here, e.g. 1.0 gives 1.5; this runs before
		// CalculateInvincibilityPosition may set the graphics to 0.88.
		jumpButtonOrigScale = pJumpButtonGraphic.transform.localScale.x;
		jumpButtonScaleFactor = jumpButtonOrigScale * 1.5f;
		
		shootButtonOrigScale = pShootButtonGraphic.transform.localScale.x;
		shootButtonScaleFactor = shootButtonOrigScale * 1.5f;
		
		CalculateInvincibilityPosition();
	}
#endregion
	
#region ONENABLE / ONDISABLE
	
	void OnEnable() {
        // Gameplay-only hookups; in other states only the pause backdrop and store events are set
        // up.
        if (Managers.GameStateMgr.State is GamePlayState) {
		
			// Looks the manager up by the prefab field's name, so the scene object must carry that
			// same name.
			platformObj = GameObject.Find(pPlatformManager.name);
			if (platformObj != null) {
				platformManager = platformObj.GetComponent(typeof(PlatformManager)) as PlatformManager;
				platformManager.PlayerEnterEpicEvent += PlayerEntersEpicEvent;
				platformManager.PlayerExitsEpicEvent += PlayerExitsEpicEvent;
				platformManager.ShowDistanceToFlagMarker += ShowDistanceToFlagMarker;
				platformManager.PlayerPoweredUpInvincibility += PlayerGotInvincibility;

			}
			
			// Markers stay hidden until ShowDistanceToFlagMarker shows one.
			if (pDistanceToCityMarker != null) {
				pDistanceToCityMarker.renderer.enabled = false;
			}
			
			if (pDistanceToTrainMarker != null) {
				pDistanceToTrainMarker.renderer.enabled = false;
			}
			
			if (pDistanceToConstructionMarker != null) {
				pDistanceToConstructionMarker.renderer.enabled = false;
			}
			
			if (pDistanceToNeighborhoodMarker != null) {
				pDistanceToNeighborhoodMarker.renderer.enabled = false;
			}
			
			scriptedEventsManagerObj = GameObject.Find("pScriptedEventsManager");
			if (scriptedEventsManagerObj != null) {
				scriptedEventsManager = scriptedEventsManagerObj.GetComponent<ScriptedEventsManager>();
				scriptedEventsManager.IntroFinished += IntroFinished;
			}
			
			playersObj = GameObject.FindWithTag("Player");
			if (playersObj != null) {
				playerController = (PlayerController)playersObj.GetComponent(typeof(PlayerController));
				playerController.ShiftFlowerPowerTier += ShiftFlowerPowerTier;	
			}
			
			EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;

			// Sets the count text and the available or unavailable sprite from the store count
			// right away.
			UpdateInvincibilityUses();

		}

		if (pPauseBlackBackground != null) {
			pPauseBlackBackground.renderer.enabled = false;
		}
		
		if (Managers.StoreMgr != null) {
			// Complete, failed and cancelled all go to StorePurchaseFinished, which clears
			// isProcessingIAP.
			Managers.StoreMgr.StorePurchaseInitiated += StorePurchaseInitated;
			Managers.StoreMgr.StorePurchaseComplete += StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseFailed += StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseCancelled += StorePurchaseFinished;
		}
	}
	
	void OnDisable() {
		
		// The cached objects are set only by a gameplay-state OnEnable, so these guards skip
		// handlers that were never added.
		if (platformObj != null) {
			platformManager.PlayerEnterEpicEvent -= PlayerEntersEpicEvent;
			platformManager.PlayerExitsEpicEvent -= PlayerExitsEpicEvent;
			platformManager.ShowDistanceToFlagMarker -= ShowDistanceToFlagMarker;
			platformManager.PlayerPoweredUpInvincibility -= PlayerGotInvincibility;
		}
		
		if (scriptedEventsManagerObj != null) {
			scriptedEventsManager.IntroFinished -= IntroFinished;
		}
		
		if (playersObj != null) {
			playerController.ShiftFlowerPowerTier -= ShiftFlowerPowerTier;	
		}
		
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
		
		if (Managers.StoreMgr != null) {
			Managers.StoreMgr.StorePurchaseInitiated -= StorePurchaseInitated;
			Managers.StoreMgr.StorePurchaseComplete -= StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseFailed -= StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseCancelled -= StorePurchaseFinished;
		}
	}
#endregion
	
#region UPDATE
	
	// Update is called once per frame
	private void Update( ) {
		// Keys stand in for the touch buttons: Space jumps, A shoots, and Escape (the Android back
		// key) asks to quit, with AlertButtonClicked handling the answer.
		if (Managers.GameStateMgr.State is GamePlayState) {
			if (Input.GetKeyDown(KeyCode.Space)) {
				OnJumpKeyboard();
			}
			
			if (Input.GetKeyDown(KeyCode.A)) {
				OnShoot();
			}
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				EtceteraAndroid.showAlert("Quitting?", "Would you like to quit the app?", "Yes, Quit", "Cancel");
			}
		}
	}
#endregion
	
#region JUMP
	/// <summary>
	/// Declared here, but its initializer runs before Start builds waitForSeconds from it.
	/// </summary>
	private float jumpButtonCheckDuration = 0.01f;
	private bool showJumpButton = true;
	
	/// <summary>
	/// Starts a ping-pong scale tween of 1 s each way and keeps it going for as long as
	/// showJumpButton stays true, then stops it.
	/// </summary>
	IEnumerator PulseJumpButton() {
		float time = 1.0f;
		iTween.ScaleTo(pJumpButtonGraphic, iTween.Hash("scale", new Vector3(jumpButtonScaleFactor, jumpButtonScaleFactor, 1.0f), "time", time, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
		
		while(showJumpButton) {
			yield return null;	
		}
		
		iTween.Stop(pJumpButtonGraphic);
	}
#endregion
	
#region PAUSE / MAIN MENU
	
	void OnMainMenu() {
		// Pause sets time scale to 0, so any value other than 1 is restored before the state
		// change.
		if (Time.timeScale != 1.0f) {
            Time.timeScale = originalTimeScale;
            Time.fixedDeltaTime = originalFixedDeltaTime;
        }
        Managers.GameStateMgr.SetState(typeof(MainMenuState));	// do not call anything else here, we will be destroying the scene and instantiating again fresh
	}
	

	
	void OnPlay() {
		// The listed platforms get the 1024x600 loading art and all others the default; the
		// loading text is placed at a z 0.1 lower than the background.
		if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE || 
			Managers.CurrentPlatform == PLATFORM.NOOKTABLET ||
			Platforms.platform == Platform.iPhone568h2x)
			
		{
			if (pLoadingBackground1024x600 != null) {
				Instantiate(pLoadingBackground1024x600, new Vector3(0.0f, 0.0f, -16.0f), Quaternion.identity);
			}
		} else {
			if (pLoadingBackground != null) {
				Instantiate(pLoadingBackground, new Vector3(0.0f, 0.0f, -16.0f), Quaternion.identity);
			}
		}
		
		GameObject loadingText = (GameObject)Instantiate(TextLoading.gameObject, new Vector3(0.0f, 0.0f, -16.1f), Quaternion.identity);
	 	SpriteText spriteTextLoad = loadingText.GetComponent<SpriteText>();
		
		if (spriteTextLoad != null) {
			spriteTextLoad.SetCharacterSize(spriteTextLoad.characterSize * 1.0f);
		}
		
		Managers.GameStateMgr.SetState(typeof(GamePlayState));

	}
#endregion
	
#region CALC INVINCIBILITY POS
	/// <summary>
	/// Works out the screen diagonal in inches from pixels and dots per inch. For example, 1280x800
	/// at 160 dpi gives 8 by 5 inches, about 9.4 diagonal, which is above 5. In that case the
	/// invincibility controls move 6.5 left, and the jump and shoot graphics move 1.5 and shrink to
	/// 0.88. A 960x640 screen at 320 dpi gives about 3.6, and nothing moves.
	/// </summary>
	private void CalculateInvincibilityPosition() {
		float widthIN = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
		float heightIN = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
		
		float diagonal = Mathf.Sqrt((widthIN * widthIN) + (heightIN * heightIN));
		
		if (diagonal > 5.0f) {	// greater than 5 inches, might be a tablet
			
			invincibilityButtonUnavailable.transform.Translate(-6.5f, 0.0f, 0.0f);
			invincibilityButtonAvailable.transform.Translate(-6.5f, 0.0f, 0.0f);
			textNumInvincibility.transform.Translate(-6.5f, 0.0f, 0.0f);
			
			pJumpButtonGraphic.transform.Translate (1.5f, 0.0f, 0.0f);
			pJumpButtonGraphic.transform.localScale = new Vector3(0.88f, 0.88f, 1.0f);
			
			pShootButtonGraphic.transform.Translate (-1.5f, 0.0f, 0.0f);
			pShootButtonGraphic.transform.localScale = new Vector3(0.88f, 0.88f, 1.0f);
			pShootButton.transform.Translate(-5.5f, 0.0f, 0.0f);
		}
	}
#endregion
	
#region PLATFORM MANAGER EVENTS
	private void PlayerEntersEpicEvent(ENVIRONMENTS currentEnvironment, ENVIRONMENTS nextEnvironment) {
		// Epic events block jump and shoot until PlayerExitsEpicEvent clears both flags.
		isJumpingDisabled = true;
		isShootingDisabled = true;
	}
	
	private void PlayerExitsEpicEvent() {
		isJumpingDisabled = false;
		isShootingDisabled = false;
	}
	
#endregion
	
#region INVINCIBILITY ENHANCED WEAPON
	/// <summary>
	/// Does nothing without the text object. Otherwise it shows the store count, with the
	/// unavailable sprite when the count is 0 or during the reuse wait, and the available sprite in
	/// every other case.
	/// </summary>
	private void UpdateInvincibilityUses() {
		if (textNumInvincibility != null) {
			textNumInvincibility.Text = Managers.StoreMgr.GetNumInvincibility().ToString();
			if (Managers.StoreMgr.GetNumInvincibility() == 0) {
				invincibilityButtonUnavailable.renderer.enabled = true;
				invincibilityButtonAvailable.renderer.enabled = false;
			} else {
				if (canUseInvincibility == false) {
					// player has invincibility, but we're in the waiting period 
					// to use more so don't show the button
					invincibilityButtonUnavailable.renderer.enabled = true;
					invincibilityButtonAvailable.renderer.enabled = false;
				} else {
					invincibilityButtonUnavailable.renderer.enabled = false;
					invincibilityButtonAvailable.renderer.enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// A pickup refreshes the count, then blinks the available button for totalPulseTime seconds.
	/// </summary>
	private void PlayerGotInvincibility(float time, Vector3 location) {
		UpdateInvincibilityUses();
		StartCoroutine(PulseInvincibilityButton(totalPulseTime));
	}
	
	/// <summary>
	/// Adds the game time elapsed since the last pass and hides the button whenever the timer
	/// passes 0.5 s times the blink count. It shows the button again once 0.25 s has passed since
	/// that hide. Trace: the first pass adds 0, so nothing changes; at 0.05 s it hides (count 1,
	/// show after 0.30); near 0.35 it shows; after 0.50 it hides again. A pulseTime of 4 ends it
	/// after about eight blinks, while a negative one runs until StopPulseInvincibilityButton.
	/// </summary>
	IEnumerator PulseInvincibilityButton(float pulseTime) {
		blinkInvincibility = true;
		blinkTimeTimer = 0f;
		blinkInvincCount = 0;
		float lastCheckTime = Time.time;
		while(blinkInvincibility) {
			blinkTimeTimer += Time.time - lastCheckTime;
			lastCheckTime = Time.time;
			if (blinkTimeTimer > blinkOffTime * blinkInvincCount + blinkOnTime * blinkInvincCount) {
				invincibilityButtonAvailable.renderer.enabled = false;
				blinkInvincCount += 1;
				blinkComplete = false;
				blinkTime = blinkTimeTimer + blinkOffTime;
			} else {
				if ((blinkTimeTimer > blinkTime) && (blinkComplete == false)) {
					invincibilityButtonAvailable.renderer.enabled = true;
					blinkComplete = true;
				}
			}
			if ((pulseTime > 0f) && (blinkTimeTimer > pulseTime)) {
				StopPulseInvincibilityButton();
			}
			yield return waitForInvincibilityBlinkCheck;
		}
	}
	
	/// <summary>
	/// Clearing the shared flag ends every running pulse at its next pass, and the refresh restores
	/// the sprite that a blink may have left hidden.
	/// </summary>
	private void StopPulseInvincibilityButton() {
		blinkInvincibility = false;
		UpdateInvincibilityUses();
	}
#endregion
	
#region SHOW DISTANCE TO FLAG MARKER
	private void ShowDistanceToFlagMarker() {
		StartCoroutine(ToggleDistanceToFlagMarker());
	}
	
	/// <summary>
	/// Shows the marker for the area after the current one: neighborhood shows the city marker,
	/// roof the train, train yard the construction and construction the neighborhood. It hides the
	/// marker again after hideMarkerDelay.
	/// </summary>
	IEnumerator ToggleDistanceToFlagMarker() {
		switch (GameManager.instance.CurrentEnvironment) {
			case ENVIRONMENTS.NEIGHBORHOOD:
				markerRenderer = pDistanceToCityMarker.renderer;
			break;
			
			case ENVIRONMENTS.CITYROOF:
				markerRenderer = pDistanceToTrainMarker.renderer;
			break;
				
			case ENVIRONMENTS.TRAINYARD:
				markerRenderer = pDistanceToConstructionMarker.renderer;
			break;
			
			case ENVIRONMENTS.CONSTRUCTIONYARD:
				markerRenderer = pDistanceToNeighborhoodMarker.renderer;
			break;
		}
		
		markerRenderer.enabled = true;
		
		yield return waitForHideMarkerDelay;
		
		markerRenderer.enabled = false;
	}
#endregion
	
#region INTRO FINISHED
	
	/// <summary>
	/// Both controls start pulsing once the intro ends.
	/// </summary>
	private void IntroFinished() {
		StartCoroutine(PulseJumpButton());
		StartCoroutine(PulseShootButton());
	}
#endregion
	
#region SHOOT
	
	private bool showShootButton = true;
	
	IEnumerator PulseShootButton() {
		float time = 1.0f;
		iTween.ScaleTo(pShootButtonGraphic, iTween.Hash("scale", new Vector3(shootButtonScaleFactor, shootButtonScaleFactor, 1.0f), "time", time, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
		
		while(showShootButton) {
			yield return null;	
		}
		
		iTween.Stop(pShootButtonGraphic);
	}
#endregion
	
#region FLOWER POWER
	/// <summary>
	/// Tier 0 blinks the invincibility button with no time limit, tier 1 stops it, and other tiers
	/// leave it alone.
	/// </summary>
	private void ShiftFlowerPowerTier(int tier) {
		if (tier == 0) {
			StartCoroutine(PulseInvincibilityButton(-1.0f));
		} else if (tier == 1) {
			StopPulseInvincibilityButton();
		}
	}
#endregion
	
#region STORE FRONT
	private void StorePurchaseInitated() {
		if (pStoreBlackBackground != null) {
			pStoreBlackBackground.renderer.enabled = true;
		}
	}

	private void StorePurchaseFinished() {
		isProcessingIAP = false;
		UpdateInvincibilityUses();
		if (pStoreBlackBackground != null) {
			pStoreBlackBackground.renderer.enabled = false;
		}
	}
#endregion
	
#region ALERT BUTTON CLICKED
	private void AlertButtonClicked(string msg) {
		// Matches the button label given to the alert: Main Menu comes from OnPauseMainMenu and
		// Yes, Quit from the Escape key, while Cancel matches neither and does nothing.
		if (msg.Equals("Main Menu")) {
			FlurryAndroid.logEvent("g_Pause_Menu", false);
			OnMainMenu();
		} else if (msg.Equals("Yes, Quit")) {
			Debug.Log("GuiController: Yes, quit clicked: " + msg);
			Application.Quit();
		}
	}
#endregion
	
#region DELEGATES
	protected virtual void OnMainMenuPlayGame() {
		OnPlay();
	}
	
	protected virtual void OnPauseMainMenu() {
		// Going to the main menu from pause goes through a confirm alert, and the answer arrives
		// in AlertButtonClicked.
		EtceteraAndroid.showAlert("Lose Progess?", "Proceeding will lose current progress.", "Main Menu", "Cancel");
	}
	
	public virtual void OnPause( ) {
		// Needs a living player and at least one Pause listener; with no listener the press does
		// nothing. Time scale and fixed step go to 0 first, which freezes physics and every
		// scaled-time wait here.
		if (!paused && playerController.IsAlive && Pause != null) {
			
			Time.timeScale = 0.0f;
            Time.fixedDeltaTime = 0.0f;
			
			Pause.Invoke();
			
			pPauseBlackBackground.renderer.enabled = true;
			
			pPauseButton.gameObject.active = false;
			// Toggles invincibilityButtonAvailable as a GameObject, apart from the renderer flags
			// that UpdateInvincibilityUses sets.
			invincibilityButtonAvailable.active = false;
			
			pMainMenuButton.gameObject.active = true;
            pResumeButton.gameObject.active = true;
			pRestartButton.gameObject.active = true;
			
			if (Managers.CurrentPlatform != PLATFORM.NOOKTABLET) {
				pIAPPanelButton.gameObject.active = true;
			}
			
			// Blocks input while paused; OnResume clears both flags.
			isShootingDisabled = true;
			isJumpingDisabled = true;
			
			paused = true;
			
			FlurryAndroid.logEvent("g_Pause_Game", false);
		}
	}
	
	public virtual void OnResume( ) {
		// Needs a Resume listener; time is restored last, after the buttons are swapped back.
		if (paused && Resume != null) {
			
			Resume.Invoke();
			
			pPauseBlackBackground.renderer.enabled = false;
			
			pPauseButton.gameObject.active = true;
			invincibilityButtonAvailable.active = true;

            pMainMenuButton.gameObject.active = false;
			pResumeButton.gameObject.active = false;
			pRestartButton.gameObject.active = false;
			
			if (Managers.CurrentPlatform != PLATFORM.NOOKTABLET) {
				pIAPPanelButton.gameObject.active = false;
			}
			
			isShootingDisabled = false;
			isJumpingDisabled = false;
			
			paused = false;
			
			Time.timeScale = originalTimeScale;
            Time.fixedDeltaTime = originalFixedDeltaTime;
			
			FlurryAndroid.logEvent("g_Pause_Resume", false);
		}
	}
	
	protected virtual void OnRestart() {
		if (Restart != null) {
			Restart.Invoke();
		}
	}
	
	protected virtual void OnJump( ) {
		// Touch jump needs the GAME state, while the keyboard path relies on the state check in
		// Update.
		if (!isJumpingDisabled && GameManager.instance.CurrentGameState == GAMESTATE.GAME) {
			if (Jump != null) {
				Jump.Invoke();
			}
			
			// Every jump starts a watcher, and all watchers share jumpPressed, so the first one to
			// see the release raises JumpPressEnded and the rest exit.
			jumpPressed = true;
			StartCoroutine(CheckJumpPress());
			
			// While showJumpButton is true, a jump hides the jump graphic.
			if (showJumpButton) {
				pJumpButtonGraphic.renderer.enabled = false;	
			}
		}
	}
	
	protected virtual void OnJumpKeyboard() {
		if (!isJumpingDisabled) {
			if (Jump != null) {
				Jump.Invoke();
			}
			
			jumpPressed = true;
			StartCoroutine(CheckJumpPressKeyboard());
			
			if (showJumpButton && pJumpButtonGraphic != null) {
				pJumpButtonGraphic.renderer.enabled = false;	
			}
		}
	}
	
	protected virtual void OnJumpPressEnded() {
		if (!isJumpingDisabled && JumpPressEnded != null) {
			JumpPressEnded.Invoke();
		}
	}
	
	/// <summary>
	/// Checks every 0.01 s of game time; once the button is no longer ACTIVE it clears the flag and
	/// leaves the loop without another yield.
	/// </summary>
	private IEnumerator CheckJumpPress() {
		while (jumpPressed) {
			if (pJumpButton.controlState != UIButton.CONTROL_STATE.ACTIVE) {
				jumpPressed = false;
				OnJumpPressEnded();
			} else {
				yield return waitForSeconds;	
			}
		}
	}
	
	/// <summary>
	/// GetKeyUp is true only in the frame the key comes up, and it is checked on each resume of
	/// this loop.
	/// </summary>
	private IEnumerator CheckJumpPressKeyboard() {
		while (jumpPressed) {
			if (Input.GetKeyUp(KeyCode.Space)) {
				jumpPressed = false;
				OnJumpPressEnded();
			} else {
				yield return waitForSeconds;	
			}
		}
	}
	
	/// <summary>
	/// Blocks shooting for shootingDelay, 2 s by default, after a shot, and sets the shared flag
	/// back to false when it ends, whatever else set it.
	/// </summary>
	private IEnumerator ThrottleShooting() {
		isShootingDisabled = true;
		yield return waitForShootingDelay;
		isShootingDisabled = false;
	}
	
	protected virtual void OnShoot( ) {
		if (!isShootingDisabled && GameManager.instance.CurrentGameState == GAMESTATE.GAME) {
			if (Shoot != null) {
				Shoot.Invoke();
			}
			StartCoroutine(ThrottleShooting());
			
			if (showShootButton && pShootButtonGraphic != null) {
				pShootButtonGraphic.renderer.enabled = false;	
			}
		}
	}
	
	private IEnumerator ThrottleInvincibilityUse() {
		canUseInvincibility = false;
		UpdateInvincibilityUses();
		yield return waitForInvincibilityDelay;
		canUseInvincibility = true;
		UpdateInvincibilityUses();
	}
	
	/// <summary>
	/// Does nothing without an InvincibilityUsed listener. With reuse allowed, a living player and
	/// the GAME state, it spends one use if the store has any and otherwise plays the empty sound.
	/// During the reuse wait it plays the refresh sound instead.
	/// </summary>
	protected virtual void OnInvincibilityUsed() {
		if (InvincibilityUsed != null) {
			if ((canUseInvincibility) && (playerController.IsAlive) && (GameManager.instance.CurrentGameState == GAMESTATE.GAME)) {
				if (Managers.StoreMgr.GetNumInvincibility() > 0) {
					
					Managers.SoundMgr.PlaySFX(46);
					InvincibilityUsed.Invoke(invincibilityDuration);
					Managers.StoreMgr.IncrementNumInvincibility(-1);
					// Lowers the shown count by parsing the text, e.g. 3 becomes 2;
					// ThrottleInvincibilityUse then rewrites it from the store.
					textNumInvincibility.Text = (int.Parse(textNumInvincibility.Text) - 1).ToString();
					// Starts the reuse wait of invincibilityReuseTime, 20 s by default, with the
					// unavailable sprite showing.
					StartCoroutine(ThrottleInvincibilityUse());
					FlurryAndroid.logEvent("g_Invincibility_Consumed", false);
				} else {
					Managers.SoundMgr.PlaySFX(44);	// Player pressed button when invincibility=0
					FlurryAndroid.logEvent("g_Invincibility_EmptyTap", false);
				}
			} else { 
				if ((playerController.IsAlive) && (GameManager.instance.CurrentGameState == GAMESTATE.GAME)) {
					Managers.SoundMgr.PlaySFX(45);	// Player is currently invincible and pressed button to reset effect
					FlurryAndroid.logEvent("g_Invincibility_RefreshTap", false);
				}
			}
		}
	}
	
	// Store / Game Pause triggers
	protected virtual void OnGameIAPPowerUps() {
		// The store panel replaces the pause buttons, and OnBackToPause reverses this.
		pMainMenuButton.gameObject.active = false;
        pResumeButton.gameObject.active = false;
		pRestartButton.gameObject.active = false;
		if (Managers.CurrentPlatform != PLATFORM.NOOKTABLET) {
			pIAPPanelButton.gameObject.active = false;
		}
		panelManager.BringIn("pnl_Store_InGame");
		isStorePanelActive = true;
		
		FlurryAndroid.logEvent("g_Pause_Power_Ups", false);
	}
	
	protected virtual void OnBackToPause() {
		pMainMenuButton.gameObject.active = true;
		pResumeButton.gameObject.active = true;
		pRestartButton.gameObject.active = true;
		if (Managers.CurrentPlatform != PLATFORM.NOOKTABLET) {
			pIAPPanelButton.gameObject.active = true;
		}
		panelManager.Dismiss(UIPanelManager.MENU_DIRECTION.Forwards);
		isStorePanelActive = false;
	}
	
	// For Training Panel
	protected virtual void OnDismissTraining() {
		// Stores 1 under the training key so the panel counts as seen.
		EncryptedPlayerPrefs.SetInt(GameManager.instance.TrainingHasShownString, 1);
	}
	
	/// <summary>
	/// Restores time before raising Restart and loading gameplay again through OnPlay.
	/// </summary>
	protected virtual void OnRestartGame() {
		pMainMenuButton.gameObject.active = false;
        pResumeButton.gameObject.active = false;
		pRestartButton.gameObject.active = false;
		if (Managers.CurrentPlatform != PLATFORM.NOOKTABLET) {
			pIAPPanelButton.gameObject.active = false;
		}
		
		Time.timeScale = originalTimeScale;
	    Time.fixedDeltaTime = originalFixedDeltaTime;
		
		OnRestart();
		FlurryAndroid.logEvent("g_Pause_Restart", false);
		OnPlay();
	}
	
	/// <summary>
	/// Ignores taps while a purchase is in flight, until StorePurchaseFinished clears the flag; the
	/// 40 and 100 versions differ only in the amount.
	/// </summary>
	protected virtual void OnIAPInvincibility15() {
		if (Managers.StoreMgr.IsBillingSupported) {
			if (isProcessingIAP == false) {
				isProcessingIAP = true;
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("Amount", "15");
				FlurryAndroid.logEvent("g_Pause_Power_Ups_Purchased", parameters);
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(15);
			}
		} else {
			BillingNotSupported();
		}
	}
	
	protected virtual void OnIAPInvincibility40() {
		if (Managers.StoreMgr.IsBillingSupported) {
			if (isProcessingIAP == false) {
				isProcessingIAP = true;
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("Amount", "40");
				FlurryAndroid.logEvent("g_Pause_Power_Ups_Purchased", parameters);
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(40);
			}
		} else {
			BillingNotSupported();
		}
	}
	
	protected virtual void OnIAPInvincibility100() {
		if (Managers.StoreMgr.IsBillingSupported) {
			if (isProcessingIAP == false) {
				isProcessingIAP = true;
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("Amount", "100");
				FlurryAndroid.logEvent("g_Pause_Power_Ups_Purchased", parameters);
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(100);
			}
		} else {
			BillingNotSupported();
		}
	}
	
	private void BillingNotSupported() {
		string msg = "Billing is not supported for the current user or device";
		EtceteraAndroid.showAlert("Error", msg, "Okay");
	}
#endregion
} // end guicontroller

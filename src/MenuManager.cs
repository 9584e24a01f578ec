/*
 * Runs the main menu: it wires the buttons, sliders and About list to handlers, decides on Start
 * whether to play the intro gun shot or go straight to the menu, and switches between the menu and
 * its side panels. Each screen change plays a sound, brings in or dismisses a panel and raises
 * onTransitionCamera. MenuCamera raises CameraTransitionComplete when its tween ends, which clears
 * isMenuTransitioning and, in Play mode, switches the game state. Most buttons ignore presses
 * while isMenuTransitioning is set, so only one transition runs at a time. It also tracks store
 * purchases, grants a premium bonus and opens outside links.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour {
	/// <summary>
	/// Update reads Menu to choose between the quit prompt and returning to the menu;
	/// CameraTransitionComplete reads Menu and Play.
	/// </summary>
	enum MenuMode {Init, Intro, Menu, MoreGames, Store, About, Stats, Options, HowToPlay, Play};
	
	//Panels
	public UIPanelManager menuPanels;
	
	public UIButton btnMoreGames;
	public UIButton btnStore;
	public UIButton btnAbout;
	public UIButton btnStatsBulb;
	public UIButton btnStatsStem;
	public UIButton btnOptionsBulb;
	public UIButton btnOptionsStem;
	public UIButton btnHowToPlayBulb;
	public UIButton btnHowToPlayStem;
	public UIButton btnPlay;
	public UIButton btnGCLeaderboards;
	public UIButton btnGCAchievements;
	public UIButton btnBackMenu;
	public UIButton btnVideos;
	public PackedSprite flowerOpeningSprite;
	public UIRadioBtn [] btn_About_RadioArray;
	public UISlider sliderSFXVolume;
	public UISlider sliderMusicVolume;
	public UIScrollList sListAbout;
	public GameObject pSampleSpriteText;
	
	public SpriteText score1;
	public SpriteText score2;
	public SpriteText score3;
	public SpriteText score4;
	public SpriteText score5;
	
	public SpriteText distance1;
	public SpriteText distance2;
	public SpriteText distance3;
	public SpriteText distance4;
	public SpriteText distance5;
	
	public GameObject menuJalmefen;
	public Transform barrelEndTransform;
	public GameObject pSmokeEffect;
	
	public GameObject pStoreBlackBackground;//used when initiating complicated transactions
		
	private MenuMode myMode = MenuMode.Init;
	/// <summary>
	/// Set in Start and by each gated button before a transition begins, and cleared only in
	/// CameraTransitionComplete.
	/// </summary>
	private bool isMenuTransitioning = false;
	private AudioSource audioSource = null;
	private SpriteText spriteText = null;
	private MenuJalmefenController menuJalmefenController = null;
	
	/// <summary>
	/// Set by the OnIAPInvincibility methods and cleared by StorePurchaseFinished when the store
	/// reports complete, failed or cancelled.
	/// </summary>
	private bool isProcessingIAP = false;//used to stop accidental clicks while purchases are occurring

	
	
	
	//DELEGATES
	public delegate void GunFired (bool isIntro);
	/// <summary>
	/// MenuCamera handles this: 1 moves the camera to the menu position, -1 to the option position.
	/// </summary>
	public delegate void TransitionCamera (int theDir);
	public delegate void MenuManagerEventHandler<T>(T arg);
	/// <summary>
	/// These are static, so IntroTitle, MenuCamera and other listeners need no reference to this
	/// object; they subscribe in OnEnable and unsubscribe in OnDisable.
	/// </summary>
	public static event GunFired onGunFired;
	public static event TransitionCamera onTransitionCamera;
	/// <summary>
	/// Raised by FlowerOpening with barrelEndTransform as the argument.
	/// </summary>
	public static event MenuManagerEventHandler<Transform> JalmefenShoot;
	
	/// <summary>
	/// Both sliders share SliderChanges, which tells them apart by reference; only the SFX slider
	/// also gets a release handler that plays a sample sound.
	/// </summary>
	void Awake () {
		
		//Manage the sound sliders on the handhelds
		sliderMusicVolume.AddValueChangedDelegate(SliderChanges);
		sliderSFXVolume.AddValueChangedDelegate(SliderChanges);
		sliderSFXVolume.AddInputDelegate(SliderReleaseSFX);
		
		//on some specific platforms the sound defaults need to be set
		if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE) {
			sliderMusicVolume.defaultValue = 1;
			sliderSFXVolume.defaultValue = 1;
		}
		
		DisableGCButtons();
		// The back button stays hidden until a camera transition finishes while myMode is Menu.
		if (btnBackMenu != null)
		{
			btnBackMenu.gameObject.SetActiveRecursively(false);
		}
	}
		
	/// <summary>
	/// Complete, failed and cancelled purchases all go to StorePurchaseFinished, so any outcome
	/// clears isProcessingIAP and hides the dark backdrop; OnDisable removes the same handlers.
	/// </summary>
	void OnEnable () {
		EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClicked;
		MenuCamera.CameraTransitionComplete += CameraTransitionComplete;
		
		//Handle setting IAP flags
		if (Managers.StoreMgr != null) {
			Managers.StoreMgr.StorePurchaseInitiated += StorePurchaseInitated;
			Managers.StoreMgr.StorePurchaseComplete += StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseFailed += StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseCancelled += StorePurchaseFinished;
		}
	}
	
	void OnDisable () {
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClicked;
		MenuCamera.CameraTransitionComplete -= CameraTransitionComplete;

		if (Managers.StoreMgr != null) {
			Managers.StoreMgr.StorePurchaseInitiated -= StorePurchaseInitated;
			Managers.StoreMgr.StorePurchaseComplete -= StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseFailed -= StorePurchaseFinished;
			Managers.StoreMgr.StorePurchaseCancelled -= StorePurchaseFinished;
		}
	}
	
	/// <summary>
	/// btnMoreGames and btnStore may be left unassigned and are skipped when null; the other
	/// buttons, the About list and the radio array are used without a null check.
	/// </summary>
	void Start () {
		
		//Add Input Delegates
		btnBackMenu.AddInputDelegate(BtnBackMenu);
		if (btnMoreGames != null) {
			btnMoreGames.AddInputDelegate(BtnMoreGames);
		}
		
		if (btnStore != null) {
			btnStore.AddInputDelegate(BtnStore);
		}
		btnAbout.AddInputDelegate(BtnAbout);
		// The bulb and stem of each flower share one handler, so pressing either part opens the
		// same screen.
		btnStatsBulb.AddInputDelegate(BtnStats);
		btnStatsStem.AddInputDelegate(BtnStats);
		btnOptionsBulb.AddInputDelegate(BtnOptions);
		btnOptionsStem.AddInputDelegate(BtnOptions);
		btnHowToPlayBulb.AddInputDelegate(BtnHowToPlay);
		btnHowToPlayStem.AddInputDelegate(BtnHowToPlay);
		btnPlay.AddInputDelegate(BtnPlay);
		btnVideos.AddInputDelegate(BtnVideos);
		
		// Snapping the About list selects the radio button at the same index, and pressing a radio
		// button scrolls the list to that index, keeping the two in step.
		sListAbout.AddItemSnappedDelegate(AboutScrollListIndicator);
		foreach (UIRadioBtn radioBtn in btn_About_RadioArray) {
			radioBtn.AddInputDelegate(ChangeScrollListSelectedItem);
		}
		
		//Verify animation controller is on object
		if (menuJalmefen != null) {
			// FlowerOpening plays its clips through this controller.
			menuJalmefenController = menuJalmefen.GetComponentInChildren<MenuJalmefenController>();
		} else {
			Debug.LogError("ERROR: (" + gameObject.name + ") MenuManager missing menu jalmefen. Didyou forget to relink it?");
		}
	
		//Start the appropriate intro Animations
		isMenuTransitioning = true;
		// The flag is set first so no gated button works until the first camera transition
		// completes. If the state is not MainMenuState, neither branch runs and myMode stays Init.
		if (Managers.GameStateMgr.State is MainMenuState) {
			if (((MainMenuState)Managers.GameStateMgr.State).isIntro) {
				// After 2 seconds FireGun plays the shot and raises onGunFired(true); IntroTitle
				// tweens each title away and the last one calls LoadMenu, whose camera transition
				// ends by clearing isMenuTransitioning.
				StartCoroutine(FireGun(true, 2));	
				myMode = MenuMode.Intro;
			}else {
				// Without the intro the titles hide at once, and the last title still calls
				// LoadMenu.
				onGunFired(false);
				myMode = MenuMode.Menu;
			}
		}
		

		// Parenting the smoke to the barrel end makes it follow the gun as it moves.
		GameObject pSmoke = (GameObject)Instantiate(pSmokeEffect, barrelEndTransform.position, Quaternion.identity);
		pSmoke.transform.parent = barrelEndTransform;
		
		AwardPremiumBonus();
	}
	
	/// <summary>
	/// Escape, which Unity also reports for the Android back key, asks to quit on the main menu; on
	/// any other screen it returns to the menu without checking isMenuTransitioning.
	/// </summary>
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (myMode == MenuMode.Menu) {
				EtceteraAndroid.showAlert("Quitting?", "Would you like to quit the app?", "Yes, Quit", "Cancel");
			} else {
				LoadMenu();
			}
		}
	}
	
	/// <summary>
	/// The alert reports the pressed button's label, so this text must match the label passed to
	/// showAlert in Update.
	/// </summary>
	void AlertButtonClicked (string msg) {
		if (msg.Equals("Yes, Quit")) {
			Application.Quit();
		}
	}
	
	IEnumerator FireGun (bool isIntro, int theDelay) {
		yield return new WaitForSeconds(theDelay);
		Managers.SoundMgr.PlaySFX(9);//Gun Shoot
		if (onGunFired != null) {
			onGunFired(isIntro);
		}
	}
	
	/// <summary>
	/// myMode becomes Menu at once, but the back button appears and isMenuTransitioning clears only
	/// when the camera reports completion.
	/// </summary>
	public void LoadMenu () {
		menuPanels.Dismiss();
		Managers.SoundMgr.PlaySFX(10);//Close
		if (onTransitionCamera != null) {
			onTransitionCamera(1);
		}
		myMode = MenuMode.Menu;
	}
	
	/// <summary>
	/// theMode picks the panel: 0 more games, 1 store, 2 about, 3 stats, 4 options, 5 how to play,
	/// 6 play. Every value, unknown ones included, still raises onTransitionCamera(-1) afterwards,
	/// so the camera moves to the option position and its completion clears isMenuTransitioning.
	/// </summary>
	void LoadOptions (int theMode) {
		Managers.SoundMgr.PlaySFX(10);//Typewriter
		
		switch (theMode) {
			case 0:
				menuPanels.BringIn("pnl_MoreGames");
				myMode = MenuMode.MoreGames;
				FlurryAndroid.logEvent("m_More Games");
				break;
			case 1:
				menuPanels.BringIn("pnl_Store");
				myMode = MenuMode.Store;
				FlurryAndroid.logEvent("m_Power_Ups");
				break;
			case 2:
				menuPanels.BringIn("pnl_About");
				// The About list returns to its first item each time the panel opens.
				sListAbout.ScrollToItem(0, 0);
				myMode = MenuMode.About;
				FlurryAndroid.logEvent("m_About");
				break;
			case 3:
				// The stats labels are filled before the panel comes in, so it never shows old
				// values.
				UpdateStats();
				menuPanels.BringIn("pnl_Stats");
				myMode = MenuMode.Stats;
				FlurryAndroid.logEvent("m_Stats");
				break;
			case 4:
				menuPanels.BringIn("pnl_Options");
				myMode = MenuMode.Options;
				FlurryAndroid.logEvent("m_Options");
				break;
			case 5:
				menuPanels.BringIn("pnl_HowToPlay");
				myMode = MenuMode.HowToPlay;
				FlurryAndroid.logEvent("m_How_To_Play");
				break;
			// Play hides the back button and shows the loading panel; the switch to GamePlayState
			// waits for CameraTransitionComplete.
			case 6:
				myMode = MenuMode.Play;
				if (btnBackMenu != null)
				{
					btnBackMenu.gameObject.SetActiveRecursively(false);
				}
				menuPanels.BringIn("pnl_Loading");
				break;
			default:
				break;
		}
		if (onTransitionCamera != null) {
			onTransitionCamera(-1);
		}
	}
	
	/// <summary>
	/// SetActiveRecursively toggles each button object together with all of its children.
	/// </summary>
	public void DisableGCButtons () {
		btnGCLeaderboards.gameObject.SetActiveRecursively(false);
		btnGCAchievements.gameObject.SetActiveRecursively(false);
	}
	
	public void EnableGCButtons () {
		btnGCLeaderboards.gameObject.SetActiveRecursively(true);
		btnGCAchievements.gameObject.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Labels are filled in reverse order: if ScoresList is [10,20,30,40,50], score1 shows 50 and
	/// score5 shows 10, and the distances follow the same pattern. Both lists need at least five
	/// entries.
	/// </summary>
	public void UpdateStats () {
		score1.Text = Managers.ScoreMgr.ScoresList[4].ToString();
		score2.Text = Managers.ScoreMgr.ScoresList[3].ToString();
		score3.Text = Managers.ScoreMgr.ScoresList[2].ToString();
		score4.Text = Managers.ScoreMgr.ScoresList[1].ToString();
		score5.Text = Managers.ScoreMgr.ScoresList[0].ToString();
		
		distance1.Text = Managers.ScoreMgr.DistancesList[4].ToString();
		distance2.Text = Managers.ScoreMgr.DistancesList[3].ToString();
		distance3.Text = Managers.ScoreMgr.DistancesList[2].ToString();
		distance4.Text = Managers.ScoreMgr.DistancesList[1].ToString();
		distance5.Text = Managers.ScoreMgr.DistancesList[0].ToString();
	}
	
	//PREMIUM BONUS 15 FREE INVINCIBILITIES
	void AwardPremiumBonus () {
		
		//only give reward to premium users & the first time they launch the game
		if (!Managers.SettingsMgr.IsLiteBuild) {
			
			// Only in non-lite builds: a false result from ReadData grants 15 invincibilities and
			// shows the alert, while a true result skips them.
			if (!Managers.FileSaverMgr.ReadData()) {
				Managers.StoreMgr.IncrementNumInvincibility(15);
				string title = "Whoa, Wicked!";
				string msg = "As a special thanks for being a Flower Warfare fan we have added 15 FREE invincibilities to your inventory!";
				EtceteraAndroid.showAlert(title, msg, "OK");
			}
			
			// The flag is set and the data written on every non-lite launch, whether or not the
			// bonus was granted on this one.
			Managers.StoreMgr.HasAwaredPremiumBonus = true;
			Managers.FileSaverMgr.WriteData();
		}
	}
	
	
	//BUTTONS / 
	
	//Transms to More Games Screen
	void BtnMoreGames (ref POINTER_INFO thePointer) {
		// Only a PRESS counts, and only when no transition is running; the flag is set before
		// LoadOptions so a second press during the tween is ignored. The other gated buttons
		// follow the same pattern.
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS && !isMenuTransitioning) {
			isMenuTransitioning = true;
			LoadOptions(0);
		}
	}
	
	//Transms to DLC Screen
	void BtnStore (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS && !isMenuTransitioning) {
			isMenuTransitioning = true;
			LoadOptions(1);
		}
	}
	
	//Transms to About Screen
	void BtnAbout (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS && !isMenuTransitioning) {
			isMenuTransitioning = true;
			LoadOptions(2);
		}
	}
	
	//Open Top Bloom to Transition to Stats Screen
	void BtnStats (ref POINTER_INFO thePointer) {
		// Stats, Options and HowToPlay first play a flower animation in FlowerOpening, which calls
		// LoadOptions afterwards with the same number.
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS && !isMenuTransitioning) {
			isMenuTransitioning = true;
			StartCoroutine(FlowerOpening(3, btnStatsBulb.transform));
		}
	}
	
	//Open Mid Bloom to Transition to Options Screen
	void BtnOptions (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS && !isMenuTransitioning) {
			isMenuTransitioning = true;
			StartCoroutine(FlowerOpening(4, btnOptionsBulb.transform));
		}
	}
	
	//Open Bottom Bloom to Transition to HowToPlay Screen
	void BtnHowToPlay (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS && !isMenuTransitioning) {
			isMenuTransitioning = true;
			StartCoroutine(FlowerOpening(5, btnHowToPlayBulb.transform));
		}
	}
	
	//Transition to Play Game Screen
	void BtnPlay (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS && !isMenuTransitioning) {
			isMenuTransitioning = true;
			LoadOptions(6);
		}
	}
	
	//Transitions back to main menu screen
	void BtnBackMenu (ref POINTER_INFO thePointer) {
		// Unlike the other menu buttons, back is not gated by isMenuTransitioning.
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			LoadMenu();
		}
	}
	
	//Transitions to the YouTube page
	void BtnVideos (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			FlurryAndroid.logEvent("m_Videos");
			JalmefenYoutube();
		}
	}
	
	/// <summary>
	/// Cross-fades the matching flower clip, waits 0.5 s, raises JalmefenShoot and plays the shot,
	/// then places the opening sprite on the bulb and plays its Opening animation. When that
	/// finishes it loads the panel, and 0.5 s later it hides and unparents the sprite. An option
	/// other than 3 to 5 plays no clip but runs the remaining steps.
	/// </summary>
	IEnumerator FlowerOpening (int option, Transform bulbTransform) {
		
		//Play Animations
		switch (option) {
			case 3:
				menuJalmefenController.MyAnimation.CrossFade(menuJalmefenController.TopFlowerString);
				break;
			case 4:
				menuJalmefenController.MyAnimation.CrossFade(menuJalmefenController.MidFlowerString);
				break;
			case 5:
				menuJalmefenController.MyAnimation.CrossFade(menuJalmefenController.BottomFlowerString);
				break;
		}
		
		float jalmefenAnimLength = 0.5f;
		yield return new WaitForSeconds(jalmefenAnimLength);
		
		if (JalmefenShoot != null) {
			JalmefenShoot(barrelEndTransform);
		}
		
		Managers.SoundMgr.PlaySFX(9);//Gun Shoot
		
		flowerOpeningSprite.renderer.enabled = true;
		Vector3 newPosition = bulbTransform.position;
		// Lowering z by 0.1 places the sprite slightly in front of the bulb; parenting keeps it
		// attached if the bulb moves.
		newPosition.z -= 0.1f;
		flowerOpeningSprite.transform.position = newPosition;
		flowerOpeningSprite.transform.parent = bulbTransform;
		
		float openingLength = flowerOpeningSprite.GetAnim("Opening").GetLength();
		flowerOpeningSprite.PlayAnim("Opening");
		
		//Let the bloom animate before loading the next scene
		yield return new WaitForSeconds(openingLength);
			
		LoadOptions(option);
		// The sprite stays visible for 0.5 s while the panel comes in, then it is hidden and
		// detached from the bulb.
		yield return new WaitForSeconds(0.5f);
		flowerOpeningSprite.renderer.enabled = false;
		flowerOpeningSprite.transform.parent = null;
		
	}
	
	/// <summary>
	/// A linear search by reference. It returns 0 both for the first item and for an object not in
	/// the list, so an unmatched object selects the first radio button.
	/// </summary>
	int GetScrollListSelectedIndex (UIScrollList scrollList, IUIListObject obj) {
		for (int i = 0; i < scrollList.Count; i++) {
			if (obj == scrollList.GetItem(i)) {
				return i;
			}
		}
		
		return 0;
	}
	
	void AboutScrollListIndicator (IUIObject obj) {
		int selectedIndex = GetScrollListSelectedIndex(sListAbout, obj as IUIListObject);
		// The radio array needs at least as many entries as the list has items, or this index goes
		// out of range.
		UIRadioBtn selectedRadioButton = btn_About_RadioArray[selectedIndex];
		if (selectedRadioButton == null) {
			Debug.LogError("ERROR: (" + gameObject.name + ") failed to find the radio buttons");
		}	
		selectedRadioButton.Value = true;
	}
	
	//EZBUTTON INPUT DELEGATE - CHANGE SCROLLIST SELECTED ITEM - ABOUT SCREEN
	void ChangeScrollListSelectedItem (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.PRESS) {	
			
			// Matches the pressed button by reference and scrolls the list to the item at that
			// index over one second.
			for (int i = 0; i < btn_About_RadioArray.Length; i++) {
				if ((UIRadioBtn)thePointer.targetObj == btn_About_RadioArray[i]) {
					sListAbout.ScrollToItem(i, 1, EZAnimation.EASING_TYPE.ExponentialIn);
					break;
				}
			}
		}
	}
	
	//EZCAMERA DELEGATE
	void CameraTransitionComplete () {
		// Runs after both camera directions, so myMode decides what happens: Menu shows the back
		// button, Play switches to GamePlayState, and other modes only clear the flag.
		isMenuTransitioning = false;
		if (myMode == MenuMode.Menu) {
			btnBackMenu.gameObject.SetActiveRecursively(true);
		} else if (myMode == MenuMode.Play) {
			FlurryAndroid.logEvent("m_Play_Game");
			Managers.GameStateMgr.SetState(typeof(GamePlayState));
		}
	}
	
	void SliderChanges (IUIObject obj) {
		if (obj == sliderMusicVolume) {
			Managers.SoundMgr.SetMusicVolume(sliderMusicVolume.Value);
		} else if (obj == sliderSFXVolume) {
			Managers.SoundMgr.SetSFXVolume(sliderSFXVolume.Value);
		}
	}
	
	/// <summary>
	/// Plays a sample effect only when the SFX slider is released, so the new level is heard once
	/// rather than on every change.
	/// </summary>
	void SliderReleaseSFX (ref POINTER_INFO thePointer) {
		if (thePointer.evt == POINTER_INFO.INPUT_EVENT.RELEASE) {
			Managers.SoundMgr.PlaySFX(4);//phone ring
		}
	}
	
	/// <summary>
	/// The backdrop is shown only if one is assigned; nothing here blocks input.
	/// </summary>
	void StorePurchaseInitated () {
		if (pStoreBlackBackground != null) {
			pStoreBlackBackground.renderer.enabled = true;
		}
	}
	
	void StorePurchaseFinished () {
		isProcessingIAP = false;
		if (pStoreBlackBackground != null) {
			pStoreBlackBackground.renderer.enabled = false;
		}
	}
	
	
	//ABOUT - OPEN NATIVE WEBVIEW FOR SOCIAL NETWORKS
	public void AboutJalmefenFacebook () {
		// Opens the app link when the app is installed, and the web page otherwise. Each About
		// method logs its own event before opening a link.
		FlurryAndroid.logEvent("m_About_FW_FB");
		if (FacebookBinding.IsFacebookAppInstalled())
		{
			Application.OpenURL("fb://profile/100000000000001");
		}
		else 
		{
			Application.OpenURL("http://www.facebook.com/sampleartistpage");
		}
	}
	
	public void AboutJalmefenTwitter () {
		FlurryAndroid.logEvent("m_About_FW_Twitter");
		if (TwitterBinding.IsTwitterAppInstalled())
		{
			Application.OpenURL("twitter://user?screen_name=sampleartist");
		}
		else 
		{
			Application.OpenURL("http://twitter.com/#!/sampleartist");
		}
	}
	
	public void AboutJalmefenYouTube () {
		FlurryAndroid.logEvent("m_About_FW_YouTube");
		JalmefenYoutube();
	}
	
	/// <summary>
	/// Shared by the Videos button and the About YouTube entry, so both open the same page.
	/// </summary>
	void JalmefenYoutube () {
		Application.OpenURL("http://www.youtube.com/user/sampleartist");
	}
	
	public void AboutJalmefenWebSite () {
		FlurryAndroid.logEvent("m_About_FW_Web");
		Application.OpenURL("http://artist-site.example/");
	}
	
	//STUDIO
	public void AboutThrusterFacebook () {
		FlurryAndroid.logEvent("m_About_Thruster_FB");
		if (FacebookBinding.IsFacebookAppInstalled())
		{
			Application.OpenURL("fb://profile/100000000000002");
		}
		else 
		{
			Application.OpenURL("http://www.facebook.com/samplestudio");
		}
	}
	
	public void AboutThrusterTwitter () {
		FlurryAndroid.logEvent("m_About_Thruster_Twitter");
		if (TwitterBinding.IsTwitterAppInstalled())
		{
			Application.OpenURL("twitter://user?screen_name=@samplestudio");
		}
		else 
		{
			Application.OpenURL("http://twitter.com/#!/@samplestudio");
		}
	}
	
	public void AboutThrusterYouTube () {
		FlurryAndroid.logEvent("m_About_Thruster_YouTube");
		Application.OpenURL("http://www.youtube.com/user/samplestudio");
	}
	
	public void AboutThrusterWebSite () {
		FlurryAndroid.logEvent("m_About_Thruster_Web");
		Application.OpenURL("http://www.studio.example/games");
	}
	
	//PARTNER
	public void AboutCollectiveWebSite () {
		FlurryAndroid.logEvent("m_About_Collective_Web");
		Application.OpenURL("http://www.partner.example/");
	}
	
	//MORE GAMES - OPEN URL FOR APP STORE
	public void MoreGamesDoodleBomb () {
		// Each MoreGames method logs m_More_Games_Type with the game name as a parameter; only
		// some of them also open a link.
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Game", "Doodle Bomb");
		FlurryAndroid.logEvent("m_More_Games_Type", parameters);
	}
	
	public void MoreGamesFWPremium () {
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Game", "FloweWarfare Premium");
		FlurryAndroid.logEvent("m_More_Games_Type", parameters);
		Application.OpenURL("http://bit.ly/FWGoogle");
	}
	
	public void MoreGamesWings () {
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Game", "Wings Earth");
		FlurryAndroid.logEvent("m_More_Games_Type", parameters);
	}
	
	public void MoreGamesAnnoyingOrange () {
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Game", "Annoying Orange");
		FlurryAndroid.logEvent("m_More_Games_Type", parameters);
		
		// The platform decides which store link opens.
		if (Managers.CurrentPlatform == PLATFORM.AMAZONKINDLEFIRE) {
			Application.OpenURL("http://amzn.to/AOCarnage");
		} else {
			Application.OpenURL("http://bit.ly/KCLiteGoogle");
		}
	}
	
	public void MoreGamesItsFred () {
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Game", "Its Fred");
	}
	
	
	
	//PURCHASE THROUGH GOOGLE - IN-APP-PURCHASES
	
	//The 3 IAPs associated with the invincibility store
	protected virtual void OnIAPInvincibility15 () {
		// isProcessingIAP blocks a second purchase until the store reports complete, failed or
		// cancelled; if billing is unsupported, an alert is shown instead. The 40 and 100 versions
		// follow the same steps.
		if (Managers.StoreMgr.IsBillingSupported) {
			if (!isProcessingIAP) {
				isProcessingIAP = true;
				Dictionary<string,string> parameters = new Dictionary<string, string>();
				parameters.Add("Amount", "15");
				FlurryAndroid.logEvent("m_Power_Ups_Purchased", parameters);
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(15);
			}
		} else {
			BillingNotSupported();
		}
	}
	
	protected virtual void OnIAPInvincibility40 () {
		if (Managers.StoreMgr.IsBillingSupported) {
			if (!isProcessingIAP) {
				isProcessingIAP = true;
				Dictionary<string,string> parameters = new Dictionary<string, string>();
				parameters.Add("Amount", "40");
				FlurryAndroid.logEvent("m_Power_Ups_Purchased", parameters);
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(40);
			}
		} else {
			BillingNotSupported();
		}
	}
	
	protected virtual void OnIAPInvincibility100 () {
		if (Managers.StoreMgr.IsBillingSupported) {
			if (!isProcessingIAP) {
				isProcessingIAP = true;
				Dictionary<string,string> parameters = new Dictionary<string, string>();
				parameters.Add("Amount", "100");
				FlurryAndroid.logEvent("m_Power_Ups_Purchased", parameters);
				Managers.StoreMgr.IAPInitiatePurchaseInvincibility(100);
			}
		} else {
			BillingNotSupported();
		}
	}

	/// <summary>
	/// This alert is shown each time a purchase is tried while billing is unsupported.
	/// </summary>
	void BillingNotSupported () {
		string msg = "Billing is not supported for the current user or device";
		EtceteraAndroid.showAlert("Error", msg, "Okay");
	}
}

/*
 * Plays the scripted cutscenes for the intro and for each move from one environment to the next.
 * OnEnable caches the player, its animation and controller, the camera's CameraManager, the
 * GUIController and the two weapon children. It also subscribes to the platform manager's
 * epic-event notice and the GUI's pause and resume events, and OnDisable removes those handlers.
 * When the platform manager reports an epic event, PlayerEntersEpicEvent starts one coroutine
 * chosen by the current environment. Each coroutine moves player and camera together with iTween,
 * plays animations and sounds between timed waits, and fades the music out and back in. The intro
 * coroutine also waits on the training flag and raises IntroFinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScriptedEventsManager : MonoBehaviour
{
	/// <summary>
	/// Only this object's name is read: OnEnable looks up the scene object with that name and takes
	/// its GUIController.
	/// </summary>
	public GameObject pGUIController;
	/// <summary>
	/// Prefab instantiated by TrainYardToConstructionYard as the hook the player grabs; that
	/// coroutine destroys the instance when it finishes.
	/// </summary>
	public GameObject pY1TransitionHook;
	
	/// <summary>
	/// Brings in the how-to-play panel in Start; IntroToNeighborhood dismisses it once the training
	/// flag is set.
	/// </summary>
	public UIPanelManager panelManager;
	public UIPanel trainingPanel;

	private GameObject playersObj;
	private Transform playersTransform;
	private Animation playersAnimation;
	private PlayerController playerController;
	private PlatformManager platformManager;
	private CameraManager cameraManager;

	private GameObject GUIControllerObj;
	private GameObject platformManagerObj;
	private GUIController guiController;
	/// <summary>
	/// Scratch vectors shared by all coroutines; ConstructionYardToNeighborhood keeps the wrecking
	/// ball's start position in tempVector3B across many yields and restores the ball from it at
	/// the end.
	/// </summary>
	private Vector3 tempVector3A;
	private Vector3 tempVector3B;
	private GameObject bazookaObj;
	private GameObject gunObj;
	/// <summary>
	/// Saved at the start of each transition and tweened back to at its end, because path tweens
	/// and orienttopath change these rotations along the way.
	/// </summary>
	private Quaternion playerBeforeOrientation;
	private Quaternion cameraBeforeOrientation;
	private Transform cameraTransform;
	private string gcAchievementID;
	/// <summary>
	/// Reused for every analytics event; it is cleared first because Dictionary.Add throws when the
	/// "Zone" key is already present.
	/// </summary>
	Dictionary<string, string> eventParameters = new Dictionary<string, string>();

	public delegate void ScriptedEventsManagerEventHandler();

	/// <summary>
	/// Raised once by OnIntroFinished at the end of IntroToNeighborhood.
	/// </summary>
	public event ScriptedEventsManagerEventHandler IntroFinished;
	
	/// <summary>
	/// Needs a Player-tagged object and a main camera with a CameraManager: the camera lookup and
	/// the weapon lookups at the end run outside the null checks.
	/// </summary>
	void OnEnable ()
	{
		playersObj = GameObject.FindWithTag("Player");
		if(playersObj != null) {
			playersTransform = playersObj.transform;
			playersAnimation = playersObj.GetComponentInChildren<Animation>();
			playerController = (PlayerController)playersObj.GetComponent(typeof(PlayerController));
		}

		platformManagerObj = GameObject.Find("pPlatformManager");
		if(platformManagerObj != null) {
			platformManager = platformManagerObj.GetComponent<PlatformManager>();
			// Pairs with the removal in OnDisable, so a disabled manager stops starting
			// transitions.
			platformManager.PlayerEnterEpicEvent += PlayerEntersEpicEvent;
		}

		cameraManager = (CameraManager)Camera.main.GetComponent(typeof(CameraManager));
		cameraTransform = cameraManager.transform;

		GUIControllerObj = GameObject.Find(pGUIController.name);
		guiController = (GUIController)GUIControllerObj.GetComponent(typeof(GUIController));
		if(guiController != null) {
			// Pause and resume only reach the sound manager; running coroutines and tweens are not
			// touched here.
			guiController.Pause += PauseGame;
			guiController.Resume += ResumeGame;
		}
		else {
			Debug.LogError("ERROR: (" + gameObject.name + ") failed to find GUIController");
		}
		
		// The rifle and bazooka are cached here so NeighborhoodToCityRoof can swap them during the
		// rocket jump.
		gunObj = playersObj.GetChildTransform("AssaultRifle1").gameObject;
		bazookaObj = playersObj.GetChildTransform("Bazooka").gameObject;
	}
	
	void OnDisable ()
	{
		if(platformManagerObj != null) {
			platformManager.PlayerEnterEpicEvent -= PlayerEntersEpicEvent;
		}

		if(guiController != null) {
			guiController.Pause -= PauseGame;
			guiController.Resume -= ResumeGame;
		}
	}

	/// <summary>
	/// A training flag below 1 means the how-to-play panel has not been shown yet, so it is brought
	/// in now; IntroToNeighborhood later waits for the flag to reach 1.
	/// </summary>
	void Start ()
	{
		if(EncryptedPlayerPrefs.GetInt(GameManager.instance.TrainingHasShownString, 0) < 1) {
			panelManager.BringIn("pnl_HowToPlayInGame");
		}
	}

	/// <summary>
	/// The coroutine is chosen only by the current environment; an environment not listed starts
	/// nothing.
	/// </summary>
	void PlayerEntersEpicEvent (ENVIRONMENTS currentEnvironment, ENVIRONMENTS nextEnvironment)
	{
		switch(currentEnvironment) {
			case ENVIRONMENTS.INTRO:
				StartCoroutine(IntroToNeighborhood());
				break;
			case ENVIRONMENTS.NEIGHBORHOOD:
				StartCoroutine(NeighborhoodToCityRoof());
				break;
			case ENVIRONMENTS.CITYROOF:
				StartCoroutine(CityRoofToTrainYard());
				break;
			case ENVIRONMENTS.TRAINYARD:
				StartCoroutine(TrainYardToConstructionYard());
				break;
			case ENVIRONMENTS.CONSTRUCTIONYARD:
				StartCoroutine(ConstructionYardToNeighborhood());
				break;
		}
	}

	void PauseGame ()
	{
		Managers.SoundMgr.PauseMusic();
		Managers.SoundMgr.PauseSFX();
	}

	void ResumeGame ()
	{
		Managers.SoundMgr.ResumeMusic();
		Managers.SoundMgr.ResumeSFX();
	}

	/// <summary>
	/// Runs the intro: it waits for training, then plays the van sequence, turns on the window
	/// light, pans the camera, opens the door, starts the music, runs the player out and raises
	/// IntroFinished.
	/// </summary>
	IEnumerator IntroToNeighborhood()
	{
		while(!Application.isPlaying)
		{
		}

		// If training has not been shown, the loop polls once per frame until something sets the
		// flag, and only then dismisses the panel; if the flag was already set, no dismiss
		// happens.
		if(EncryptedPlayerPrefs.GetInt(GameManager.instance.TrainingHasShownString, 0) < 1) {
			while(EncryptedPlayerPrefs.GetInt(GameManager.instance.TrainingHasShownString, 0) < 1) {
				yield return null;
			}

			panelManager.Dismiss (UIPanelManager.MENU_DIRECTION.Backwards);
		}

		Managers.SoundMgr.FadeMusic(SoundManager.Fade.Out);
		
		// Only the camera's x changes, to -11, which is where the later pan to -2.85 starts.
		tempVector3A = cameraTransform.position;
		tempVector3A.x = -11f;
		cameraTransform.position = tempVector3A;
		
		GameObject vanObj = GameObject.Find("pIN(Clone)/pVan/Van2");
		GameObject trashCanFrontObj = GameObject.Find("pIN(Clone)/N1TrashcanFront");
		GameObject trashCanBackObj = GameObject.Find("pIN(Clone)/N1TrashcanBack");
		// If the van is missing, the van sequence is skipped and only logged; when found, the
		// three waits add up to 0.9 + 0.9 + 0.7 = 2.5 seconds.
		if(vanObj == null) {
			Debug.LogError("ERROR: (" + gameObject.name + ") couldn't find the Van in the Intro platform");
		}
		else {
			Managers.SoundMgr.PlaySFX(40);//Sound of Van Driving Up
			yield return new WaitForSeconds(0.9f);
			
			vanObj.animation.Play("IntroVan");
			trashCanFrontObj.animation.Play("TrashcanFront");
			trashCanBackObj.animation.Play("TrashcanBack");
			Managers.SoundMgr.PlaySFX(41);//Van Stop at nose sound
			yield return new WaitForSeconds(0.9f);
			
			Managers.SoundMgr.PlaySFX(42);//Trashcan Crash
			yield return new WaitForSeconds(0.7f);
		}
		
		GameObject windowLightObj = GameObject.Find("pIN(Clone)/IntroHouse/Window_Light_On");
		if(windowLightObj == null) {
			Debug.LogError("ERROR: (" + gameObject.name + ") couldn't find the Window_Light_On in the Intro platform");
		}
		else {
			// When the light object is found, the wait is clip 39's length plus 0.2 s; a 1.5 s
			// clip gives 1.7 s.
			yield return new WaitForSeconds(Managers.SoundMgr.pSFX[39].length + 0.2f);
		}
		
		windowLightObj.renderer.enabled = true;
		Managers.SoundMgr.PlaySFX(39);
		yield return new WaitForSeconds(Managers.SoundMgr.pSFX[39].length + 0.2f);

		Managers.SoundMgr.PlaySFX(8);//Play wind down effect 1
		// Waiting half of clip 8 makes the camera pan begin while the second half of that sound
		// still plays.
		yield return new WaitForSeconds(Managers.SoundMgr.pSFX[8].length / 2f);
		
		float cameraPanTime = 1.4f;
		// Only "x" is given, so iTween moves the camera along x from -11 to -2.85 over 1.4 s and
		// leaves y and z as they are.
		Hashtable ht = new Hashtable();
		ht.Add ("x", -2.85f);
		ht.Add ("time", cameraPanTime);
		ht.Add ("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(cameraManager.gameObject, ht);
		
		GameObject frontDoorObj = GameObject.Find("pIN(Clone)/IntroHouse/pN1IntroHouseDoor/N1IntroHouseDoor");
		if(frontDoorObj == null) {
			Debug.LogError("ERROR: (" + gameObject.name + ") can't find N1IntroHouseDoor. Checks its path name in the scene.");
		}
		
		// 1.4 + 0.2 = 1.6 s, so the pan has finished before the door opens.
		yield return new WaitForSeconds(cameraPanTime + 0.2f);
		
		Animation frontDoorAnimation = frontDoorObj.GetComponentInChildren<Animation>();
		frontDoorAnimation.Play("IntroDoorOpen");

		Managers.SoundMgr.PlayMusic(1);
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.In);
		
		float runOutOfHouseTime = 0.3f;
		// The player is tweened 3 units along +x from where it stands, over 0.3 s.
		tempVector3A = new Vector3(3f, 0f, 0f);
		tempVector3B = playersTransform.position + tempVector3A;
		iTween.MoveTo(playersTransform.gameObject, tempVector3B, runOutOfHouseTime);
		
		// IntroFinished is raised right after the run tween starts, not after it ends.
		OnIntroFinished();
	}

	IEnumerator NeighborhoodToCityRoof()
	{
		//We're using the dropkick camera, so we have to move the camera a little
		playerBeforeOrientation = playersTransform.rotation;
		cameraBeforeOrientation = cameraTransform.rotation;

		// The counter goes up before the label is built, so the first pass logs "Neighborhood[1]".
		GameManager.instance.NumNeighborhoodPasses++;

		#region Flurry: Track Level Completion
		eventParameters.Clear();
		eventParameters.Add( "Zone", "Neighborhood[" + GameManager.instance.NumNeighborhoodPasses.ToString() + "]" );
		FlurryAndroid.logEvent( "g_Zone Completed", eventParameters, false );
		#endregion
		
		// Both are translated by the negative of the player's y; the camera goes first because the
		// amount is read from the player's position, which the next call changes.
		cameraTransform.Translate(0, -playersTransform.position.y, 0);
		playersTransform.Translate(0, -playersTransform.position.y, 0);
		
		// Restores the controller's original gravity before the scripted moves.
		playerController.gravity = playerController.OriginalGravity;
		
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.Out);
		
		// make sure we're playing the correct animation    
		playersAnimation.CrossFade(playerController.RunString, 0.2f, PlayMode.StopAll);
		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", new Vector3(5f, -10f, 0f), "time", 1.5f));
		
		iTweenPath tweenPath = null;
		float playerLittleJumpTime = 0.5f;
		// Both paths are looked up by name and paired with the current player and camera
		// positions; the little jump runs both for the same 0.5 s so they move together.
		Vector3[] playerLittleJumpPath = tweenPath.GetPathOffset("playerLittleJumpPath", playersTransform.position);
		Vector3[] cameraLittleJumpPath = tweenPath.GetPathOffset("cameraLittleJumpPath", cameraTransform.position);
		
		//Move the player to the right and towards the dropkick camera
		playersAnimation.CrossFade(playerController.JumpString);
		iTween.MoveTo(cameraManager.gameObject, iTween.Hash("path", cameraLittleJumpPath, "time", playerLittleJumpTime, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(playersObj, iTween.Hash("path", playerLittleJumpPath, "time", playerLittleJumpTime, "easetype", iTween.EaseType.linear));
		
		yield return new WaitForSeconds(playerLittleJumpTime);

		// Only the bazooka shows during the rocket jump; the end of the coroutine swaps the rifle
		// back in.
		gunObj.SetActive (false);
		bazookaObj.SetActive (true);
		
		playersAnimation.CrossFade(playerController.RocketJumpString);
		
		//Play the animation for a bit before firing the gun
		yield return new WaitForSeconds(0.5f);
		
		Vector3[] playerRocketPath = tweenPath.GetPathOffset("playerRocketPath", playersTransform.position);
		Vector3[] cameraRocketPath = tweenPath.GetPathOffset("cameraRocketPath", cameraTransform.position);
		
		float rocketTime = 3f;
		iTween.MoveTo(cameraManager.gameObject, iTween.Hash("path", cameraRocketPath, "time", rocketTime, "easetype", iTween.EaseType.linear));
		// orienttopath turns the player along the path, which is why the saved
		// playerBeforeOrientation is tweened back later.
		iTween.MoveTo(playersObj, iTween.Hash("path", playerRocketPath, "time", rocketTime, "easetype", iTween.EaseType.linear, "orienttopath", true));
		playerController.OnPlayerFireRocket();
		Managers.SoundMgr.PlaySFX(7);
		
		// The 3 s flight is split into two 1.5 s halves: during the second half the camera rotates
		// back to its saved rotation, finishing as the flight ends.
		yield return new WaitForSeconds(rocketTime/2);
		
		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", cameraBeforeOrientation.eulerAngles, "time", rocketTime/2));
		yield return new WaitForSeconds(rocketTime/2);
		playersAnimation.Play(playerController.RunString, PlayMode.StopAll);
		iTween.RotateTo(playersObj, iTween.Hash("rotation", playerBeforeOrientation.eulerAngles));
		bazookaObj.SetActive (false);
		gunObj.SetActive (true);

		Managers.SoundMgr.PlayMusic(4);
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.In);
	}
	
	/// <summary>
	/// Same pattern as NeighborhoodToCityRoof, but the player falls off a roof and lands firing
	/// instead of rocket jumping.
	/// </summary>
	IEnumerator CityRoofToTrainYard()
	{
		//We're using the dropkick camera, so we have to move the camera a little
		playerBeforeOrientation = playersTransform.rotation;
		cameraBeforeOrientation = cameraTransform.rotation;

		GameManager.instance.NumCityRoofPasses++;

		#region Flurry: Track Level Completion
		eventParameters.Clear();
		eventParameters.Add( "Zone", "Rooftops[" + GameManager.instance.NumCityRoofPasses.ToString() + "]" );
		FlurryAndroid.logEvent( "g_Zone Completed", eventParameters, false );
		#endregion
		
		// Both are moved by 41 minus the player's y; for a player at y 38 this is +3. The camera
		// goes first for the same reason as in NeighborhoodToCityRoof.
		cameraTransform.Translate(0, 41f - playersTransform.position.y, 0);
		playersTransform.Translate(0, 41f - playersTransform.position.y, 0);

		playerController.gravity = playerController.OriginalGravity;
		
		// make sure we're playing the correct animation    
		playersAnimation.CrossFade(playerController.RunString, 0.2f, PlayMode.StopAll);	
		
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.Out);
		
		iTweenPath tweenPath = null;
		float playerLittleJumpTime = 0.5f;
		Vector3[] playerLittleJumpPath = tweenPath.GetPathOffset("playerLittleJumpPath", playersTransform.position);
		Vector3[] cameraLittleJumpPath = tweenPath.GetPathOffset("cameraLittleJumpPath", cameraTransform.position);
		
		//Move the player to the right and towards the dropkick camera
		playersAnimation.CrossFade(playerController.JumpString);
		iTween.MoveTo(cameraManager.gameObject, iTween.Hash("path", cameraLittleJumpPath, "time", playerLittleJumpTime, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(playersObj, iTween.Hash("path", playerLittleJumpPath, "time", playerLittleJumpTime, "easetype", iTween.EaseType.linear));
		// The wait is 0.05 s shorter than the 0.5 s jump, so the fall tweens start just before the
		// jump tweens end.
		yield return new WaitForSeconds(playerLittleJumpTime - 0.05f);

		Vector3[] playerFallPath = tweenPath.GetPathOffset("playerRoofFallPath", playersTransform.position);
		Vector3[] cameraFallPath = tweenPath.GetPathOffset("cameraRoofFallPath", cameraTransform.position);
		
		// roofTime is 2 s and each step below takes a quarter, 0.5 s: fall, flip, land, then the
		// shots. The camera turns to zero over the first 1 s and back over the next 1 s.
		float roofTime = 2f;
		playersAnimation.CrossFade(playerController.RoofFallString);
		iTween.MoveTo(cameraManager.gameObject, iTween.Hash("path", cameraFallPath, "time", roofTime, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(playersObj, iTween.Hash("path", playerFallPath, "time", roofTime, "easetype", iTween.EaseType.linear));
		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", new Vector3(0f, 0f, 0f), "time", roofTime/2));
		yield return new WaitForSeconds(roofTime/4);

		playersAnimation.CrossFade(playerController.RoofFlipString);
		yield return new WaitForSeconds(roofTime/4);

		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", cameraBeforeOrientation.eulerAngles, "time", roofTime/2));
		playersAnimation.CrossFade(playerController.RoofLandString);
		yield return new WaitForSeconds(roofTime/4);

		// One muzzle flash goes with three shot sounds 0.1 s apart, then 0.5 s passes before
		// running resumes, about 2.2 s after the fall began.
		playerController.OnShowFlowerMuzzleFlash();
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(0.1f);
		
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(0.1f);
		
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(roofTime/4);
		
		playersAnimation.Play(playerController.RunString, PlayMode.StopAll);
		iTween.RotateTo(playersObj, iTween.Hash("rotation", playerBeforeOrientation.eulerAngles));
		
		Managers.SoundMgr.PlayMusic(2);
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.In);	
	}
	
	IEnumerator TrainYardToConstructionYard()
	{
		//We're using the dropkick camera, so we have to move the camera a little
		playerBeforeOrientation = playersTransform.rotation;
		cameraBeforeOrientation = cameraTransform.rotation;

		GameManager.instance.NumTrainYardPasses++;

		#region Flurry: Track Level Completion
		eventParameters.Clear();
		eventParameters.Add( "Zone", "Trainyard[" + GameManager.instance.NumTrainYardPasses.ToString() + "]" );
		FlurryAndroid.logEvent( "g_Zone Completed", eventParameters, false );
		#endregion
		
		cameraTransform.Translate(0, -playersTransform.position.y, 0);
		playersTransform.Translate(0, -playersTransform.position.y, 0);

		playerController.gravity = playerController.OriginalGravity;
		
		// make sure we're playing the correct animation    
		playersAnimation.CrossFade(playerController.RunString, 0.2f, PlayMode.StopAll);	
		
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.Out);
		
		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", new Vector3(5f, -5f, 0f), "time", 1.5f));
		
		// The hook is placed 15 units ahead of the player, 13.9 up and 0.5 along z, turned -90
		// degrees about z.
		tempVector3A = playersTransform.position;
		tempVector3A.x += 15;
		tempVector3A.y += 13.9f;
		tempVector3A.z += 0.5f;
		
		GameObject y1transitionHookObj = (GameObject)GameObject.Instantiate(pY1TransitionHook, tempVector3A, Quaternion.Euler(0, 0, -90f));
		GameObject underwearObj = y1transitionHookObj.GetChildTransform("Underwear").gameObject;
		// The underwear child stays hidden until the player takes hold of the hook.
		underwearObj.renderer.enabled = false;
		
		float y1transitionHookTime = 1.5f;
		// iTween's RotateBy counts the amount in whole turns, so 0.25 on z is 90 degrees, taking
		// the hook from -90 to 0 over 1.5 s.
		iTween.RotateBy(y1transitionHookObj, iTween.Hash("amount", new Vector3(0, 0, .25f), "time", y1transitionHookTime, "easetype", iTween.EaseType.linear));
		Managers.SoundMgr.PlaySFX(0);
		
		// Player and camera share this hash, so both tween to the same absolute x, the player's x
		// plus 15, over the same 1.5 s as the hook swing.
		Hashtable ht = new Hashtable();
		ht.Add ("x", playersTransform.position.x + 15);
		ht.Add ("time", y1transitionHookTime);
		ht.Add ("easetype", iTween.EaseType.linear);

		iTween.MoveTo(playersTransform.gameObject, ht);
		iTween.MoveTo(cameraManager.gameObject, ht);
		
		yield return new WaitForSeconds(y1transitionHookTime);
		
		tempVector3A = playersTransform.position;
		tempVector3A.x += -0.75f;
		// The player is shifted 0.75 units back along x before the hook is parented to it.
		playersTransform.position = tempVector3A;
		
		// Parenting makes the hook follow the player along the throw path; halfway through it is
		// unparented and hidden, and it is destroyed at the end.
		y1transitionHookObj.transform.parent = this.playersTransform;
		underwearObj.renderer.enabled = true;
		
		Managers.SoundMgr.PlaySFX(37);
		playersAnimation.CrossFade(playerController.FlailString);
		
		iTweenPath tweenPath = null;
		Vector3[] playersTrainyardPath = tweenPath.GetPathOffset("playerHookThrowPath", playersTransform.position);
		Vector3[] camerasTrainyardPath = tweenPath.GetPathOffset("cameraHookThrowPath", cameraTransform.position);		
		
		float trainyardTime = 3f;
		iTween.MoveTo(cameraManager.gameObject, iTween.Hash("path", camerasTrainyardPath, "time", trainyardTime, "easetype", iTween.EaseType.linear));
		iTween.MoveTo(playersObj, iTween.Hash("path", playersTrainyardPath, "time", trainyardTime, "easetype", iTween.EaseType.linear));	
		// The player's model tilts to (60, 90, 0) over the first 1.5 s and back to (0, 90, 0) over
		// the second.
		iTween.RotateTo (playerController.PlayersModel, iTween.Hash("rotation", new Vector3(60f, 90f, 0f), "time", trainyardTime / 2));
		
		yield return new WaitForSeconds(trainyardTime/2);
		
		iTween.RotateTo (playerController.PlayersModel, iTween.Hash("rotation", new Vector3(0f, 90f, 0f), "time", trainyardTime / 2));
		y1transitionHookObj.transform.parent = null;
		y1transitionHookObj.SetActive(false);
		
		playersAnimation.CrossFade(playerController.Flail2String);
		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", cameraBeforeOrientation.eulerAngles, "time", trainyardTime / 2));
		yield return new WaitForSeconds(trainyardTime/2);
		
		playersAnimation.Play(playerController.RunString, PlayMode.StopAll);
		iTween.RotateTo(playersObj, iTween.Hash("rotation", playerBeforeOrientation.eulerAngles, "time", 0.5f));
		
		Managers.SoundMgr.PlayMusic(3);
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.In);
		
		// The hook is destroyed last, after it has been hidden and unparented.
		GameObject.Destroy(y1transitionHookObj);
	}	
	
	IEnumerator ConstructionYardToNeighborhood()
	{
		//We're using the dropkick camera, so we have to move the camera a little
		playerBeforeOrientation = playersTransform.rotation;
		cameraBeforeOrientation = cameraTransform.rotation;

		GameManager.instance.NumConstructionYardPasses++;

		#region Flurry: Track Level Completion
		eventParameters.Clear();
		eventParameters.Add( "Zone", "Construction[" + GameManager.instance.NumConstructionYardPasses.ToString() + "]" );
		FlurryAndroid.logEvent( "g_Zone Completed", eventParameters, false );
		#endregion
		
		cameraTransform.Translate(0, -playersTransform.position.y, 0);
		playersTransform.Translate(0, -playersTransform.position.y, 0);

		playerController.gravity = playerController.OriginalGravity;
		
		// make sure we're playing the correct animation    
		playersAnimation.CrossFade(playerController.RunString, 0.2f, PlayMode.StopAll);	
		
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.Out);
		
		// Missing objects are only logged here; the wrecking ball and board are moved and reset
		// later in this coroutine.
		GameObject wreckingBallObj = GameObject.Find("pYN(Clone)/pY1Transition2/Y1Trans2WreckBall");
		if(wreckingBallObj == null) {
			Debug.LogError("ERROR: (" + gameObject.name + ") couldn't find the wreckingball in the level");
		}
		
		GameObject boardObj = GameObject.Find("pYN(Clone)/pY1Transition2/Y1Trans2Board");
		if(boardObj == null) {
			Debug.LogError("ERROR: (" + gameObject.name + ") couldn't find the catapult board in the level");
		}
		
		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", new Vector3(0f, 5f, 0f), "time", 1.5f));

		// The two-point path moves the player 7.55 along x, then to 8.85 along x and 0.6 up, in
		// 0.8 s; the camera gets the same offsets from its own position, so their spacing is kept.
		float catapultTime = 0.8f;
		Vector3[] path = new Vector3[2];
		tempVector3A = new Vector3(7.55f, 0, 0);
		tempVector3B = new Vector3(8.85f, 0.6f, 0);
		path[0] = playersTransform.position + tempVector3A;
		path[1] = playersTransform.position + tempVector3B;
		
		Hashtable tempHash = new Hashtable();
		tempHash.Add ("path", path);
		tempHash.Add ("time", catapultTime);		
		tempHash.Add ("easetype", iTween.EaseType.linear);
		
		Vector3[] path2 = new Vector3[2];
		path2[0] = cameraTransform.position + tempVector3A;
		path2[1] = cameraTransform.position + tempVector3B;
		
		Hashtable tempHash2 = new Hashtable();
		tempHash2.Add ("path", path2);
		tempHash2.Add ("time", catapultTime);		
		tempHash2.Add ("easetype", iTween.EaseType.linear);
		
		iTween.MoveTo(playersTransform.gameObject, tempHash);
		iTween.MoveTo(cameraManager.gameObject, tempHash2);
		
		yield return new WaitForSeconds(catapultTime);
		playersAnimation.CrossFade(playerController.CatapultString);
		
		Managers.SoundMgr.PlaySFX(38);
		yield return new WaitForSeconds(0.8f);
		
		playerController.OnShowFlowerMuzzleFlash();
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(0.1f);
		
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(0.3f);
		
		playerController.OnShowFlowerMuzzleFlash();
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(0.1f);
		
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(0.3f);
		
		playerController.OnShowFlowerMuzzleFlash();
		Managers.SoundMgr.PlaySFX(5);
		yield return new WaitForSeconds(0.1f);
		
		Managers.SoundMgr.PlaySFX(5);
		// The ball's start position stays in tempVector3B until the end of the coroutine, so the
		// ball can be put back after it drops 9 units over 0.5 s.
		tempVector3B = wreckingBallObj.transform.position;
		tempVector3A = tempVector3B;
		tempVector3A.y += -9.0f;
		iTween.MoveTo(wreckingBallObj, tempVector3A, 0.5f);
		yield return new WaitForSeconds(0.1f);
		
		Managers.SoundMgr.PlaySFX(1);		
		// The board turns 90 degrees further down about z from its current angle, over 0.75 s.
		tempVector3A = boardObj.transform.rotation.eulerAngles;
		tempVector3A.z += -90.0f;
		iTween.RotateTo(boardObj, tempVector3A, 0.75f);

		iTweenPath tweenPath = null;
		Vector3[] playerCatapultThrowPath = tweenPath.GetPathOffset("playerCatapultThrowPath", playersTransform.position);
		Vector3[] cameraCatapultThrowPath = tweenPath.GetPathOffset("cameraCatapultThrowPath", cameraTransform.position);		
		
		// The 3 s throw is split in halves like the rocket jump: the camera rotates back to its
		// saved rotation over the second 1.5 s.
		float throwCatapultTime = 3f;
		iTween.MoveTo(cameraManager.gameObject, iTween.Hash("path", cameraCatapultThrowPath, "time", throwCatapultTime, "easetype", iTween.EaseType.linear));
		
		iTween.MoveTo(playersObj, iTween.Hash("path", playerCatapultThrowPath, "time", throwCatapultTime, "easetype", iTween.EaseType.linear, "orienttopath", true));
		playersAnimation.CrossFade(playerController.SupermanString);
		
		yield return new WaitForSeconds(throwCatapultTime/2);
		
		iTween.RotateTo(cameraManager.gameObject, iTween.Hash("rotation", cameraBeforeOrientation.eulerAngles, "time", throwCatapultTime / 2));
		yield return new WaitForSeconds(throwCatapultTime/2);
		
		playersAnimation.Play(playerController.RunString, PlayMode.StopAll);
		iTween.RotateTo(playersObj, iTween.Hash("rotation", playerBeforeOrientation.eulerAngles));

		Managers.SoundMgr.PlayMusic(1);
		Managers.SoundMgr.FadeMusic(SoundManager.Fade.In);
		
		// A tween time of 0 sets the board to zero rotation at once, and the ball jumps back to
		// its saved start, so the piece is reset for the next pass.
		tempVector3A = Vector3.zero;
		iTween.RotateTo (boardObj, tempVector3A, 0f);
		wreckingBallObj.transform.position = tempVector3B;
	}

	/// <summary>
	/// Invoking an event with no handlers throws, so the null check makes raising IntroFinished
	/// harmless when no one has subscribed.
	/// </summary>
	protected virtual void OnIntroFinished()
	{
		if (IntroFinished != null)
			IntroFinished();
	}
}

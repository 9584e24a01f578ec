/*
 * Coordinates a single run by finding the player, platform, enemy and GUI components in Awake and
 * subscribing to their events. Pickups, debris hits and enemy kills all go through ChangeScore,
 * which scales points by the multiplier of the current flower power tier and raises IncreaseScore
 * and then ScoreChanged. Tier shifts and environment changes start coroutines that fade the sky
 * plane and sun rays materials toward colors chosen per tier and per environment. Pause, resume
 * and epic-event handlers switch the game state, and player death leads to the game-over state one
 * frame after CurrentGameEnded fires. Awake must run before Start, because Start initializes the
 * platform manager that Awake resolved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public GameObject pEnemyManager;

    public PlatformManager pPlatformManager;

    public GUIController guiController;

    public GameObject pWeaponManager;

    /// <summary>
    /// Used twice: Awake picks the player's spawn position from it, and Start passes it to the
    /// platform manager's Initialize.
    /// </summary>
    public ENVIRONMENTS startingEnvironment;

    //Sky Effect Based Off Current FlowerPowerTier (Achieved by transparently overlaying a quad over the platform)
    public GameObject tierZeroEffectQuad;

    //Sky Effects Based Off Current FlowerPowerTier
    public GameObject skyPlane;
    /// <summary>
    /// The Normal pair is used for tiers 0 to 2 and for the first fade in Awake, on both the sky
    /// plane and the sun rays; Tier3Sky picks one of the Warped pairs by environment.
    /// </summary>
    public Color skyPlane_Normal_Diffuse;
    public Color skyPlane_Normal_Emissive;
    public Color skyPlane_NeighborhoodWarped_Diffuse;
    public Color skyPlane_NeighborhoodWarped_Emissive;
    public Color skyPlane_CityRoofWarped_Diffuse;
    public Color skyPlane_CityRoofWarped_Emissive;
    public Color skyPlane_TrainWarped_Diffuse;
    public Color skyPlane_TrainWarped_Emissive;
    public Color skyPlane_ConstructionWarped_Diffuse;
    public Color skyPlane_ConstructionWarped_Emissive;

    public GameObject pSunRaysNoTransp;

    #region Private Variables

    private GameObject playerObj;
    private PlayerController playerController;

    private Vector3 playerStartingPosition;

    /// <summary>
    /// GAME after Awake, EPICEVENT while inside an epic event, PAUSE while paused; stateBeforePause
    /// holds the state that ResumeGame restores.
    /// </summary>
    private GAMESTATE currentGameState;
    private GAMESTATE stateBeforePause;

    /// <summary>
    /// Assigned only after ShiftTiers has run its switch, and read by SunRaysEnvironmentTransition
    /// to decide which colors to fade to after an environment change.
    /// </summary>
    private int currentFlowerPowerTier;
    private ENVIRONMENTS currentEnvironment;

    private GameObject enemyManagerObj;
    private EnemyManager enemyManager;

    private PlatformManager platformManager;

    /// <summary>
    /// Scratch reference, used only inside AlphaBlendObject.
    /// </summary>
    private Material newMaterial;

    /// <summary>
    /// The four colors below are filled in by Tier4Sky just before it starts its fades.
    /// </summary>
    private RotatingMovement sunRaysRotatingMovement;
    private Color sunRaysDiffuseColor;
    private Color sunRaysEmissiveColor;
    private Color skyPlaneDiffuseColor;
    private Color skyPlaneEmissiveColor;

    /// <summary>
    /// Set in Start from the quad's renderer; ShiftTiers reads its color for tiers 0 and 1, so it
    /// must be set before the first tier shift.
    /// </summary>
    private Material tierZeroEffectMaterial;

    #endregion

    #region //Tier 4 Colors

    /// <summary>
    /// Each environment has a sky plane pair and a sun rays pair; Tier4Sky picks them by
    /// environment and falls back to the neighborhood set.
    /// </summary>
    public Color tier4_SkyPlane_Neighborhood_Diffuse = new Color(0.99f, 0.99f, 0.00f, 1.0f);
    public Color tier4_SkyPlane_Neighborhood_Emissive = new Color(0.99f, 0.99f, 0.00f, 1.0f);
    public Color tier4_SunRays_Neighborhood_Diffuse = new Color(1.00f, 0.56f, 0.00f, 1.0f);
    public Color tier4_SunRays_Neighborhood_Emissive = new Color(0.3647f, 0.29f, 0.00f, 1.0f);

    public Color tier4_SkyPlane_CityRoof_Diffuse = new Color(0.282f, 0.184f, 0.537f, 1.0f);
    public Color tier4_SkyPlane_CityRoof_Emissive = new Color(0.509f, 0.145f, 0.168f, 1.0f);
    public Color tier4_SunRays_CityRoof_Diffuse = new Color(0.282f, 0.184f, 0.537f, 1.0f);
    public Color tier4_SunRays_CityRoof_Emissive = new Color(0.49f, 0.00f, 0.078f, 1.0f);

    public Color tier4_SkyPlane_Train_Diffuse = new Color(0.00f, 0.137f, 0.156f, 1.0f);
    public Color tier4_SkyPlane_Train_Emissive = new Color(0.282f, 0.427f, 0.00f, 1.0f);
    public Color tier4_SunRays_Train_Diffuse = new Color(0.298f, 0.27f, 0.00f, 1.0f);
    public Color tier4_SunRays_Train_Emissive = new Color(0.282f, 0.427f, 0.00f, 1.0f);

    public Color tier4_SkyPlane_Construction_Diffuse = new Color(0.537f, 0.00f, 0.513f, 1.0f);
    public Color tier4_SkyPlane_Construction_Emissive = new Color(0.18f, 0.00f, 0.427f, 1.0f);
    public Color tier4_SunRays_Construction_Diffuse = new Color(0.745f, 0.00f, 0.752f, 1.0f);
    public Color tier4_SunRays_Construction_Emissive = new Color(0.18f, 0.00f, 0.427f, 1.0f);

    #endregion

    /// <summary>
    /// backDropChangeDelay is the length in seconds of each fade loop in ChangeMaterialColor, and
    /// backDropChangeSpeed scales the fraction blended per frame.
    /// </summary>
    private float backDropChangeDelay = 3f;
    private float backDropChangeSpeed = 1f;

    private int score = 0;
    /// <summary>
    /// Indexed by flower power tier 0 to 4: a 100-point bonus pays 75 at tier 0, 150 at tier 2 and
    /// 250 at tier 4.
    /// </summary>
    private float ScoreMultiplierLevel0 = 0.75f;
    private float ScoreMultiplierLevel1 = 1f;
    private float ScoreMultiplierLevel2 = 1.5f;
    private float ScoreMultiplierLevel3 = 2f;
    private float ScoreMultiplierLevel4 = 2.5f;

    /// <summary>
    /// Starts at the tier 0 value in Awake and is replaced by ShiftTiers on each tier change.
    /// </summary>
    private float currentScoreMultiplier;

    private int numEnemiesKilled = 0;
    /// <summary>
    /// The pass counters are written from outside through the properties below and are read here
    /// only when tier 4 is reached, to build the analytics label.
    /// </summary>
    private int numNeighborhoodPasses = 0;
    private int numCityRoofPasses = 0;
    private int numTrainYardPasses = 0;
    private int numConstructionYardPasses = 0;

    /// <summary>
    /// Keys into EncryptedPlayerPrefs. cityRoofReached stays 0 until the player first enters
    /// CITYROOF and is then stored as 1; numAttemptsReachCityRoof counts the runs started before
    /// that.
    /// </summary>
    private string trainingHasShownString = "TrainingHasShown";
    private string numAttemptsReachCityRoofString = "AttemptsReachCityRoof";
    private int numAttemptsReachCityRoof = 0;
    private string cityRoofReachedString = "CityRoofReached";
    private int cityRoofReached;

    #region Singleton Construct

    /// <summary>
    /// Cached by the instance getter and cleared in OnDestroy and OnApplicationQuit.
    /// </summary>
    private static GameManager s_Instance = null;

    public delegate void GameManagerEventHandler();
    public event GameManagerEventHandler CurrentGameEnded;

    /// <summary>
    /// Shares its name with the parameterless delegate above, which C# allows because the generic
    /// arity differs.
    /// </summary>
    public delegate void GameManagerEventHandler<T, U>(T arg1, U arg2);
    public event GameManagerEventHandler<int, Vector3> ScoreChanged;
    public event GameManagerEventHandler<int, Vector3> IncreaseScore;

    /// <summary>
    /// Lazily searches the scene on first use. If no GameManager exists it logs and returns null,
    /// so callers get null rather than an exception from this getter.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
                if (s_Instance == null)
                {
                    Debug.Log("Could not locate an GameManager object. You have to have exactly one GameManager in the scene.");
                }
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Clearing the static reference makes the next access search the scene again instead of
    /// returning this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        pEnemyManager = null;
        pPlatformManager = null;
        guiController = null;
        pWeaponManager = null;
        tierZeroEffectQuad = null;
        skyPlane = null;
        pSunRaysNoTransp = null;

        s_Instance = null;
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    public GAMESTATE CurrentGameState
    {
        get { return currentGameState; }
    }

    public int CurrentFlowerPowerTier
    {
        get { return currentFlowerPowerTier; }
    }

    public int NumEnemiesKilled
    {
        get { return numEnemiesKilled; }
    }

    public int NumNeighborhoodPasses
    {
        get { return numNeighborhoodPasses; }
        set { numNeighborhoodPasses = value; }
    }

    public int NumCityRoofPasses
    {
        get { return numCityRoofPasses; }
        set { numCityRoofPasses = value; }
    }

    public int NumTrainYardPasses
    {
        get { return numTrainYardPasses; }
        set { numTrainYardPasses = value; }
    }

    public int NumConstructionYardPasses
    {
        get { return numConstructionYardPasses; }
        set { numConstructionYardPasses = value; }
    }

    public string TrainingHasShownString
    {
        get {
            return trainingHasShownString;
        }
    }

    public ENVIRONMENTS CurrentEnvironment
    {
        get { return currentEnvironment; }
    }

    /// <summary>
    /// Forwards to the PlayerController found in Awake, so it can only be read once Awake has run.
    /// </summary>
    public bool IsPlayerAlive
    {
        get { return playerController.IsAlive; }
    }
    #endregion

    private void Awake()
    {
        // The run always begins in GAME at the tier 0 multiplier, whatever the starting
        // environment.
        currentGameState = GAMESTATE.GAME;

        currentScoreMultiplier = ScoreMultiplierLevel0;
        
        if (guiController != null)
        {
            // Pause and Resume from the GUI drive the state changes in PauseGame and ResumeGame.
            guiController.Pause += new GUIController.GUIControllerEventHandler(PauseGame);
            guiController.Resume += new GUIController.GUIControllerEventHandler(ResumeGame);
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find GUIController");
        }
        
        // The weapon manager prefab is spawned at the origin once per GameManager.
        Instantiate(pWeaponManager, Vector3.zero, Quaternion.identity);
        
        playerObj = GameObject.FindWithTag("Player");
        playerController = (PlayerController)playerObj.GetComponent(typeof(PlayerController));

        if (playerController != null)
        {
            // Player death starts the game-over sequence, and tier shifts change the multiplier
            // and sky colors.
            playerController.PlayerDied += new PlayerController.PlayerControllerEventHandler(GameOver);
            playerController.ShiftFlowerPowerTier += new PlayerController.PlayerControllerEventHandler<int>(ShiftTiers);
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find PlayerController");
        }
        
        if (pPlatformManager != null)
        {
            // Every platform event is mapped to a handler below; the four pickup and debris events
            // end in ChangeScore.
            pPlatformManager.PlayerPoweredUpFlowerPower += new PlatformManager.PlatformManagerEventHandler<int, Vector3>(PlayerGotFlowerPetal);
            pPlatformManager.PlayerPoweredUpPoints += new PlatformManager.PlatformManagerEventHandler<int, Vector3>(PlayerGotPointsBonus);
            pPlatformManager.PlayerPoweredUpInvincibility += new PlatformManager.PlatformManagerEventHandler<float, Vector3>(PlayerGotInvincibility);
            pPlatformManager.PlayerHitObstacleDebris += new PlatformManager.PlatformManagerEventHandler<Vector3>(PlayerHitDebris);
            pPlatformManager.NewEnvironment += new PlatformManager.PlatformManagerEventHandler<ENVIRONMENTS>(NewEnvironment);
            pPlatformManager.PlayerEnterEpicEvent += new PlatformManager.PlatformManagerEventHandler<ENVIRONMENTS, ENVIRONMENTS>(PlayerEntersEpicEvent);
            pPlatformManager.PlayerExitsEpicEvent += new PlatformManager.PlatformManagerEventHandler(PlayerExitsEpicEvent);
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find PlatformManager");
        }
        
        // Kept separately because Start calls Initialize on it.
        platformManager = pPlatformManager.GetComponent<PlatformManager>();
        // GameObject.Find looks up an active scene object by the name of the assigned reference.
        enemyManagerObj = GameObject.Find(pEnemyManager.name);
        enemyManager = (EnemyManager)enemyManagerObj.GetComponent(typeof(EnemyManager));

        if (enemyManager != null)
        {
            enemyManager.EnemyWasKilled += new EnemyManager.EnemyManagerEventHandler<int, Vector3>(EnemyWasKilled);
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find EnemyManager");
        }
        

        if (pSunRaysNoTransp != null)
        {
             sunRaysRotatingMovement = pSunRaysNoTransp.GetComponent<RotatingMovement>();
             // The sun rays start rotating as soon as the scene loads.
             sunRaysRotatingMovement.Spin = true;
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find pSunRaysNoTransp. Did you create a new backdrop forget to link it to the GameManager?");
        }
        

        currentEnvironment = startingEnvironment;

        playerStartingPosition = Vector3.zero;
        // The spawn point depends on the starting environment; CITYROOF starts high at y 30.2, the
        // intro starts further left at x -8.75, and an unlisted value logs an error and leaves the
        // player at the origin.
        switch (currentEnvironment)
        {
            case ENVIRONMENTS.INTRO:
                playerStartingPosition.x = -8.75f;
                playerStartingPosition.y = 0.1f;
                break;
            case ENVIRONMENTS.NEIGHBORHOOD:
                playerStartingPosition.x = 1.00f;
                playerStartingPosition.y = 0.1f;
                break;
            case ENVIRONMENTS.CITYROOF:
                playerStartingPosition.x = 1.00f;
                playerStartingPosition.y = 30.2f;
                break;
            case ENVIRONMENTS.TRAINYARD:
                playerStartingPosition.x = 1.00f;
                playerStartingPosition.y = 0.1f;
                break;
            case ENVIRONMENTS.CONSTRUCTIONYARD:
                playerStartingPosition.x = 1.00f;
                playerStartingPosition.y = 0.1f;
                break;
            default:
                Debug.LogError("ERROR: (" + gameObject.name + ") GameManager current environment not set correctly");
                break;
        }

        playerObj.transform.position = playerStartingPosition;
        
        //Set the color of the skyPlane and pSunRaysNoTransp so that they match their color in the level. 
        //(Otherwise they will fade in from white on the first tier color change, which is less than ideal).
        StartCoroutine(ChangeMaterialColor(skyPlane.renderer.sharedMaterial, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, 0.1f));
        // Both fades use the normal sky colors over 0.1 s on the shared materials, so the first
        // real tier fade starts from the level's own colors.
        StartCoroutine(ChangeMaterialColor(pSunRaysNoTransp.renderer.sharedMaterial, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, 0.1f));
       
    }

    /// <summary>
    /// Removing a newly created delegate works because C# matches delegates for removal by target
    /// and method, so each handler added in Awake is detached here.
    /// </summary>
    void OnDisable()
    {
        if (guiController != null)
        {
            guiController.Pause -= new GUIController.GUIControllerEventHandler(PauseGame);
            guiController.Resume -= new GUIController.GUIControllerEventHandler(ResumeGame);
        }

        if (playerController != null)
        {
            playerController.PlayerDied -= new PlayerController.PlayerControllerEventHandler(GameOver);
            playerController.ShiftFlowerPowerTier -= new PlayerController.PlayerControllerEventHandler<int>(ShiftTiers);
        }
        if (pPlatformManager != null)
        {
            pPlatformManager.PlayerPoweredUpFlowerPower -= new PlatformManager.PlatformManagerEventHandler<int, Vector3>(PlayerGotFlowerPetal);
            pPlatformManager.PlayerPoweredUpPoints -= new PlatformManager.PlatformManagerEventHandler<int, Vector3>(PlayerGotPointsBonus);
            pPlatformManager.PlayerPoweredUpInvincibility -= new PlatformManager.PlatformManagerEventHandler<float, Vector3>(PlayerGotInvincibility);
            pPlatformManager.PlayerHitObstacleDebris -= new PlatformManager.PlatformManagerEventHandler<Vector3>(PlayerHitDebris);
            pPlatformManager.NewEnvironment -= new PlatformManager.PlatformManagerEventHandler<ENVIRONMENTS>(NewEnvironment);
            pPlatformManager.PlayerEnterEpicEvent -= new PlatformManager.PlatformManagerEventHandler<ENVIRONMENTS, ENVIRONMENTS>(PlayerEntersEpicEvent);
            pPlatformManager.PlayerExitsEpicEvent -= new PlatformManager.PlatformManagerEventHandler(PlayerExitsEpicEvent);
        }
        if (enemyManager != null)
        {
            enemyManager.EnemyWasKilled -= new EnemyManager.EnemyManagerEventHandler<int, Vector3>(EnemyWasKilled);
        }

    }

    // Use this for initialization
    void Start()
    {
        if (tierZeroEffectQuad != null)
        {
            // renderer.material gives this renderer its own material instance, so the alpha fades
            // in ShiftTiers change only this quad.
            tierZeroEffectMaterial = tierZeroEffectQuad.renderer.material;
           
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find TierZeroEffectQuad for the platform");
        }
        

        //Initialize the platformManager which starts spawning the enviro.
        platformManager.Initialize(startingEnvironment);

        // Until the rooftops have been reached once, each start of a run adds one to the stored
        // attempt count.
        cityRoofReached = EncryptedPlayerPrefs.GetInt(cityRoofReachedString, 0);
        if (cityRoofReached < 1)
        {
            numAttemptsReachCityRoof = EncryptedPlayerPrefs.GetInt(numAttemptsReachCityRoofString, 0);
            numAttemptsReachCityRoof += 1;
            EncryptedPlayerPrefs.SetInt(numAttemptsReachCityRoofString, numAttemptsReachCityRoof);
        }
    }
    #region Methods

    //updates the score and sends out the event to update the UI's score and any other objects that need to know the score changed
    private void ChangeScore(int scoreChange, Vector3 location)
    {
        // Listeners get the change amount first and the new total second, after the total has been
        // updated.
        OnIncreaseScore(scoreChange, location);
        score += scoreChange;
        OnScoreChanged(score, location);
    }


    //This increments the texture blend level from 0 - 1 of the texture between two textures.
    private void AlphaBlendObject(ref GameObject blendObject, float blendPercentage)
    {
        //set the blend amount of the object from 0 (full texture) to 1 (secondary texture)
        if (blendObject.renderer != null)
        {
            newMaterial = blendObject.renderer.sharedMaterial; //material instance is created by getting just newMaterial = blendObject.renderer.material;
            // _Blend runs from 0, the main texture, to 1, the secondary texture.
            newMaterial.SetFloat("_Blend", blendPercentage);
        }
    }

    //This changes the diffuse color of a material, keeping its current emissive color.
    private System.Collections.IEnumerator ChangeMaterialDiffuseColor(Material theMaterial, Color newDiffuseColor, float changeSpeed, float delayTime)
    {
        
        // Passing the current emission as the target keeps emission where it is while only the
        // diffuse color fades.
        Color currentEmmissiveColor = theMaterial.GetColor("_Emission");
        // The nested fade runs on its own; this coroutine finishes after one frame.
        StartCoroutine(ChangeMaterialColor(theMaterial, newDiffuseColor, currentEmmissiveColor, changeSpeed, delayTime));

        yield return null;
    }

    //This changes the diffuse and emmissive colors of a material.
    private System.Collections.IEnumerator ChangeMaterialColor(Material theMaterial, Color newDiffuseColor, Color newEmissiveColor, float changeSpeed, float delayTime)
    {
        
        if (theMaterial != null)
        {
            
            Color currentColor = theMaterial.color;
            Color currentEmmissiveColor = theMaterial.GetColor("_Emission");
            // If the diffuse color already matches, nothing is changed, not even the emission.
            if (currentColor != newDiffuseColor)
            {
                // The loop runs for delayTime seconds, not until the target is reached. At speed 1
                // and 60 fps each frame passes about 0.017 to Colorx.Slerp, and with a 3 s delay
                // that is about 180 steps.
                float timer = 0;
                while (timer < delayTime)
                {
                    currentColor = Colorx.Slerp(currentColor, newDiffuseColor, changeSpeed * Time.deltaTime);
                    theMaterial.SetColor("_Color", currentColor);

                    currentEmmissiveColor = Colorx.Slerp(currentEmmissiveColor, newEmissiveColor, changeSpeed * Time.deltaTime);
                    theMaterial.SetColor("_Emission", currentEmmissiveColor);

                    timer += Time.deltaTime;
                    yield return null;
                }
            }
        }
    }

    //This just fires off an event that lets anything that cares know that the player has died. 
    //GUIController, SoundManager, PlayerController all listen for the event.
    private System.Collections.IEnumerator EndGame()
    {

        // Listeners react before the state changes; the game-over state is set one frame later.
        OnCurrentGameEnded();
        FlurryAndroid.logEvent("g_Game Over", false);

        yield return null;
        Managers.GameStateMgr.SetState(typeof(GameOverState));
    }

    //GameOver is triggered by events
    private void GameOver()
    {
        // Runs EndGame as a coroutine so the state switch can wait a frame.
        StartCoroutine(EndGame());
    }

    //This moves the player up a tier and changes the score multiplier for the current tier.
    private void ShiftTiers(int newTier)
    {
        Color tierZeroColor;

        // Tiers 0 to 4 are handled; any other value changes neither the colors nor the multiplier,
        // but is still stored below.
        switch (newTier)
        {
            case 0:
                // Tier 0 fades the platform overlay quad to half alpha over 2 s, and tier 1 fades
                // it fully transparent.
                tierZeroColor = tierZeroEffectMaterial.color;
                tierZeroColor.a = 0.5f;
                
                StartCoroutine(ChangeMaterialDiffuseColor(tierZeroEffectMaterial, tierZeroColor, backDropChangeSpeed, 2f));
                                
                StartCoroutine(ChangeMaterialColor(skyPlane.renderer.material, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, backDropChangeDelay));
                StartCoroutine(ChangeMaterialColor(pSunRaysNoTransp.renderer.material, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, backDropChangeDelay));

                currentScoreMultiplier = ScoreMultiplierLevel0;
                break;
            case 1:
                tierZeroColor = tierZeroEffectMaterial.color;
                tierZeroColor.a = 0f;

                StartCoroutine(ChangeMaterialDiffuseColor(tierZeroEffectMaterial, tierZeroColor, backDropChangeSpeed, backDropChangeDelay));

                StartCoroutine(ChangeMaterialColor(skyPlane.renderer.material, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, backDropChangeDelay));
                StartCoroutine(ChangeMaterialColor(pSunRaysNoTransp.renderer.material, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, backDropChangeDelay));

                currentScoreMultiplier = ScoreMultiplierLevel1;
                break;
            case 2:
                // Tier 2 keeps the normal sky and only raises the multiplier to 1.5.
                StartCoroutine(ChangeMaterialColor(skyPlane.renderer.material, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, backDropChangeDelay));
                StartCoroutine(ChangeMaterialColor(pSunRaysNoTransp.renderer.material, skyPlane_Normal_Diffuse, skyPlane_Normal_Emissive, backDropChangeSpeed, backDropChangeDelay));

                currentScoreMultiplier = ScoreMultiplierLevel2;
                break;
            case 3:

                // Tier 3 switches the sky to the warped colors of the current environment.
                Tier3Sky(instance.currentEnvironment);

                currentScoreMultiplier = ScoreMultiplierLevel3;
                break;
            case 4:

                Tier4Sky(instance.currentEnvironment);

                currentScoreMultiplier = ScoreMultiplierLevel4;

                // The analytics label combines the zone and its pass count, such as "CityRoof[3]".
                // For an environment outside the four, the zone stays empty and the label is just
                // the count and a bracket.
                string zone = string.Empty;
                int passNum = 0;


                if (instance.currentEnvironment == ENVIRONMENTS.NEIGHBORHOOD)
                {
                    zone = "Neighborhood[";
                    passNum = numNeighborhoodPasses;
                    
                }
                else if (instance.currentEnvironment == ENVIRONMENTS.CITYROOF)
                {
                    zone = "CityRoof[";
                    passNum = numCityRoofPasses; 
                }
                else if (instance.currentEnvironment == ENVIRONMENTS.TRAINYARD)
                {
                    zone = "TrainYard[";
                    passNum = numTrainYardPasses; 
                }
                else if (instance.currentEnvironment==ENVIRONMENTS.CONSTRUCTIONYARD)
                {
                    zone = "Construction[";
                    passNum = numConstructionYardPasses;
                }

                Dictionary<string, string> flurryParams = new Dictionary<string, string>();

                flurryParams.Add("Zone", zone + passNum.ToString() + "]");
                FlurryAndroid.logEvent("g_Nirvana Achieved", flurryParams, false);


                break;
        }

        // Stored after the visuals start, so readers of CurrentFlowerPowerTier see the new tier
        // from here on.
        currentFlowerPowerTier = newTier;
    }

    private void Tier3Sky(ENVIRONMENTS theEnvironment)
    { 
        // The neighborhood colors are the default for environments the switch does not list, such
        // as INTRO.
        Color theSkyPlaneDiffuse = skyPlane_NeighborhoodWarped_Diffuse;
        Color theSkyPlaneEmissive = skyPlane_NeighborhoodWarped_Emissive;

        switch (theEnvironment)
        {
            case ENVIRONMENTS.NEIGHBORHOOD:
                theSkyPlaneDiffuse = skyPlane_NeighborhoodWarped_Diffuse;
                theSkyPlaneEmissive = skyPlane_NeighborhoodWarped_Emissive;
                break;
            case ENVIRONMENTS.CITYROOF:
                theSkyPlaneDiffuse = skyPlane_CityRoofWarped_Diffuse;
                theSkyPlaneEmissive = skyPlane_CityRoofWarped_Emissive;
                break;
            case ENVIRONMENTS.TRAINYARD:
                theSkyPlaneDiffuse = skyPlane_TrainWarped_Diffuse;
                theSkyPlaneEmissive = skyPlane_TrainWarped_Emissive;
                break;
            case ENVIRONMENTS.CONSTRUCTIONYARD:
                theSkyPlaneDiffuse = skyPlane_ConstructionWarped_Diffuse;
                theSkyPlaneEmissive = skyPlane_ConstructionWarped_Emissive;
                break;
        }

        // Tier 3 gives the sky plane and the sun rays the same pair of colors.
        StartCoroutine(ChangeMaterialColor(skyPlane.renderer.material, theSkyPlaneDiffuse, theSkyPlaneEmissive, backDropChangeSpeed, backDropChangeDelay));
        StartCoroutine(ChangeMaterialColor(pSunRaysNoTransp.renderer.material, theSkyPlaneDiffuse, theSkyPlaneEmissive, backDropChangeSpeed, backDropChangeDelay));
    }

    private void Tier4Sky(ENVIRONMENTS theEnvironment)
    {
        //Sets the color for the environment.
        switch (theEnvironment)
        {
            case ENVIRONMENTS.NEIGHBORHOOD:
                sunRaysDiffuseColor = tier4_SunRays_Neighborhood_Diffuse;
                sunRaysEmissiveColor = tier4_SunRays_Neighborhood_Emissive;
                skyPlaneDiffuseColor = tier4_SkyPlane_Neighborhood_Diffuse;
                skyPlaneEmissiveColor = tier4_SkyPlane_Neighborhood_Emissive;
                break;
            case ENVIRONMENTS.CITYROOF:
                sunRaysDiffuseColor = tier4_SunRays_CityRoof_Diffuse;
                sunRaysEmissiveColor = tier4_SunRays_CityRoof_Emissive;
                skyPlaneDiffuseColor = tier4_SkyPlane_CityRoof_Diffuse;
                skyPlaneEmissiveColor = tier4_SkyPlane_CityRoof_Emissive;
                break;
            case ENVIRONMENTS.TRAINYARD:
                sunRaysDiffuseColor = tier4_SunRays_Train_Diffuse;
                sunRaysEmissiveColor = tier4_SunRays_Train_Emissive;
                skyPlaneDiffuseColor = tier4_SkyPlane_Train_Diffuse;
                skyPlaneEmissiveColor = tier4_SkyPlane_Train_Emissive;
                break;
            case ENVIRONMENTS.CONSTRUCTIONYARD:
                sunRaysDiffuseColor = tier4_SunRays_Construction_Diffuse;
                sunRaysEmissiveColor = tier4_SunRays_Construction_Emissive;
                skyPlaneDiffuseColor = tier4_SkyPlane_Construction_Diffuse;
                skyPlaneEmissiveColor = tier4_SkyPlane_Construction_Emissive;
                break;
            default://Set Neighborhood in case we have a bug
                sunRaysDiffuseColor = tier4_SunRays_Neighborhood_Diffuse;
                sunRaysEmissiveColor = tier4_SunRays_Neighborhood_Emissive;
                skyPlaneDiffuseColor = tier4_SkyPlane_Neighborhood_Diffuse;
                skyPlaneEmissiveColor = tier4_SkyPlane_Neighborhood_Emissive;
                break;
        }

        // Unlike tier 3, tier 4 gives the sun rays and the sky plane different colors.
        StartCoroutine(ChangeMaterialColor(pSunRaysNoTransp.renderer.material, sunRaysDiffuseColor, sunRaysEmissiveColor, backDropChangeSpeed, backDropChangeDelay));
        StartCoroutine(ChangeMaterialColor(skyPlane.renderer.material, skyPlaneDiffuseColor, skyPlaneEmissiveColor, backDropChangeSpeed, backDropChangeDelay));
    }
    
    //This changes the material so that it has a warped color that matches the FlowerPowerTier 3 color
    //and then fades back to blue as an accent glow
    private System.Collections.IEnumerator SunRaysEnvironmentTransition()
    {
        
        // Only tiers 3 and 4 react to an environment change; at lower tiers the normal colors
        // simply stay.
        if (currentFlowerPowerTier == 3)
        {
            yield return new WaitForSeconds(1.25f);
            Tier3Sky(instance.currentEnvironment);
        }
        else if (currentFlowerPowerTier == 4)
        {

            // Maps the new environment to the one whose warped colors are shown first:
            // NEIGHBORHOOD and CONSTRUCTIONYARD both map to TRAINYARD, CITYROOF to NEIGHBORHOOD,
            // TRAINYARD to CITYROOF.
            ENVIRONMENTS previousEnvironment;

            //get the previous environment for the color.
            switch (instance.currentEnvironment)
            {
                case ENVIRONMENTS.NEIGHBORHOOD:
                    previousEnvironment = ENVIRONMENTS.TRAINYARD;
                    break;
                case ENVIRONMENTS.CITYROOF:
                    previousEnvironment = ENVIRONMENTS.NEIGHBORHOOD;
                    break;
                case ENVIRONMENTS.TRAINYARD:
                    previousEnvironment = ENVIRONMENTS.CITYROOF;
                    break;
                case ENVIRONMENTS.CONSTRUCTIONYARD:
                    previousEnvironment = ENVIRONMENTS.TRAINYARD;
                    break;
                default:
                    previousEnvironment = ENVIRONMENTS.NEIGHBORHOOD;
                    break;
            }

            // The sky fades at once to the previous environment's warped colors, then after 2.25 s
            // to the tier 4 colors of the new environment.
            Tier3Sky(previousEnvironment);
            yield return new WaitForSeconds(2.25f);
            Tier4Sky(instance.currentEnvironment);
        }
        
    }
    #endregion

    #region EventHandlers
    //The following are called by events and are defered from game manager.

    //When the player collects a flowerPetal bonus object
    private void PlayerGotFlowerPetal(int changeInFlowerPower, Vector3 location)
    {
        // The int cast truncates the scaled points; a 10-point value at tier 0 gives 7.5, which is
        // stored as 7.
        ChangeScore((int)((int)POINTSYSTEM.GETFLOWER * currentScoreMultiplier), location);
    }

    //When the player collects a points bonus object
    private void PlayerGotPointsBonus(int pointsBonus, Vector3 location)
    {
        // Uses the bonus amount carried by the event rather than a fixed POINTSYSTEM value.
        ChangeScore((int)(pointsBonus * currentScoreMultiplier), location);
    }

    //When the player collects an invincibility bonus object
    private void PlayerGotInvincibility(float time, Vector3 location)
    {
        ChangeScore((int)((int)POINTSYSTEM.INVINCIBILITY * currentScoreMultiplier), location);
    }

    //When the player collides with an obstacle debris
    private void PlayerHitDebris(Vector3 location)
    {
        // Scaled by the same multiplier as the pickups, so debris points grow with the tier too.
        ChangeScore((int)((int)POINTSYSTEM.HITDEBRIS * currentScoreMultiplier), location);
    }

    //When the trigger at the end of a platform is hit
    //Fires off events telling the sunRays to change their color accordingly.
    private void NewEnvironment(ENVIRONMENTS newEnvironment)
    {
        // Must be stored before the transition starts, because SunRaysEnvironmentTransition reads
        // currentEnvironment.
        currentEnvironment = newEnvironment;

        if (newEnvironment == ENVIRONMENTS.CITYROOF)
        {
            // Only the first arrival ever is recorded; the attempt count sent is the one updated
            // in Start.
            if (cityRoofReached < 1)
            {
                EncryptedPlayerPrefs.SetInt(cityRoofReachedString, 1);
                cityRoofReached = 1;
                Dictionary<string, string> flurryParams = new Dictionary<string, string>();
                flurryParams.Add("Attempts", numAttemptsReachCityRoof.ToString());
                FlurryAndroid.logEvent("g_Attempts To Reach Rooftops", flurryParams, false);
            }
        }

        StartCoroutine(SunRaysEnvironmentTransition());
    }

    //When the player collides with an epicEvent trigger
    //Enters the epic event state
    private void PlayerEntersEpicEvent(ENVIRONMENTS currentEnvironment, ENVIRONMENTS nextEnvironment)
    {
        currentGameState = GAMESTATE.EPICEVENT;
    }

    //When the player exits an Epic event
    private void PlayerExitsEpicEvent()
    {
        // Resetting stateBeforePause too means a later resume returns to GAME rather than to
        // EPICEVENT.
        stateBeforePause = GAMESTATE.GAME;
        currentGameState = GAMESTATE.GAME;
    }

    //When the pause button is clicked on the gui - Called by events
    private void PauseGame()
    {
        // The saved state lets ResumeGame return to either GAME or EPICEVENT.
        stateBeforePause = currentGameState;
        currentGameState = GAMESTATE.PAUSE;
    }

    //When the resume button is clicked on the gui or if the game is going to be restarted from the beginning Called by events
    private void ResumeGame()
    {
        currentGameState = stateBeforePause;
    }

    //Called by event when an enemy is killed by the player
    private void EnemyWasKilled(int enemyPointValue, Vector3 location)
    {
        ChangeScore((int)((int)POINTSYSTEM.SHOOTENEMY * currentScoreMultiplier), location);

        // The counter only grows during a run, and the milestones match exact values, so each
        // sound plays at most once, at 10, 25, 50 and 75 kills.
        numEnemiesKilled++;
        //This triggers when the player has killed a set number of enemies
        switch (numEnemiesKilled)
        {
            case 10:
                Managers.SoundMgr.PlaySFX(35);
                break;

            case 25:
                Managers.SoundMgr.PlaySFX(31);
                break;

            case 50:
                Managers.SoundMgr.PlaySFX(32);
                break;

            case 75:
                Managers.SoundMgr.PlaySFX(33);
                break;

            default:
                break;
        }

    }
    #endregion

    #region Event Functions
    protected virtual void OnScoreChanged(int newScore, Vector3 location)
    {
        // With no subscribers, raising the event does nothing instead of throwing.
        if (ScoreChanged != null)
        {
            ScoreChanged(newScore, location);
        }
    }

    protected virtual void OnIncreaseScore(int amount, Vector3 location)
    {
        // Carries the signed change amount, unlike ScoreChanged, which carries the running total.
        if (IncreaseScore != null)
        {
            IncreaseScore(amount, location);
        }
    }

    protected virtual void OnCurrentGameEnded()
    {
        // Raised once per death, through EndGame.
        if (CurrentGameEnded != null)
        {
            CurrentGameEnded();
        }
    }
    #endregion

    
}

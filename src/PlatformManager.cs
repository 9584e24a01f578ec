/*
 * Pools and spawns an endless run of platform segments and the power-ups placed on them, and turns
 * collisions reported by those segments into events for other listeners. Awake builds every pool
 * up front: one parked, inactive instance per platform prefab, queued by prefab name and indexed
 * by environment and difficulty; one instance per transition prefab, keyed by its pair of
 * environments; and eight instances per power-up prefab. Initialize must then be called to spawn
 * the first segment. After that, each platform trigger the player hits despawns the previous
 * segment and spawns the next one 160 units further along x, with transition segments inserted at
 * fixed spawn counts. Many fields are scratch values shared between methods, so their contents
 * only hold until the next call that reuses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class PlatformManager : MonoBehaviour {

    /// <summary>
    /// Each event is raised through its protected On... method below; the power-up and debris
    /// events that carry a Vector3 send the player's position, taken from the transform found in
    /// Awake.
    /// </summary>
    public event PlatformManagerEventHandler PlayerKilled;
    public event PlatformManagerEventHandler<int> NewDifficulty;
    public event PlatformManagerEventHandler<Vector3> RequestEnemy;
    public event PlatformManagerEventHandler<int, TYPESOFDAMAGE> PlayerDamaged;
    public event PlatformManagerEventHandler<int, Vector3> PlayerPoweredUpFlowerPower;
    public event PlatformManagerEventHandler<int, Vector3> PlayerPoweredUpPoints;
    public event PlatformManagerEventHandler<float, Vector3> PlayerPoweredUpInvincibility;
    public event PlatformManagerEventHandler<Vector3> PlayerHitObstacleDebris;
    public event PlatformManagerEventHandler<float, float> PlayerTemporarySpeedChange;
    public event PlatformManagerEventHandler<float> PlayerPermanentSpeedChange;
    public event PlatformManagerEventHandler<ENVIRONMENTS> NewEnvironment;
    /// <summary>
    /// Arguments are the environment being left and the environment being entered, in that order.
    /// </summary>
    public event PlatformManagerEventHandler<ENVIRONMENTS, ENVIRONMENTS> PlayerEnterEpicEvent;
    public event PlatformManagerEventHandler PlayerExitsEpicEvent;
    public event PlatformManagerEventHandler ShowDistanceToFlagMarker;

    /// <summary>
    /// Handler shapes with zero, one and two arguments, shared by the events above.
    /// </summary>
    public delegate void PlatformManagerEventHandler();
    public delegate void PlatformManagerEventHandler<T>(T arg);
    public delegate void PlatformManagerEventHandler<T,U>(T arg1, U arg2);


    public Color darkenedDiffuseColor;
    public Color normalDiffuseColor;

    public GameObject[] platformLibrary;
    public GameObject[] transitionPlatformLibary;
    public GameObject[] powerUpLibrary;

    /// <summary>
    /// Indexes the 10-slot difficulty arrays, so useful values are 0 to 9; an empty slot falls back
    /// to the lowest filled one.
    /// </summary>
    public int startingDifficulty;
    /// <summary>
    /// Feeds the transition test in IsTransitionPlatformTime.
    /// </summary>
    public int numPlatformsPerEnvironment = 4;
    public int numBoxesForInvincibility = 10;

    /// <summary>
    /// Parking spot for pooled objects; despawned power-ups return here, while each platform
    /// returns to its own nonActivePosition offset from it.
    /// </summary>
    Vector3 offScreenSpawnPos = new Vector3(0f, -200f, 0f);
	/// <summary>
	/// Scratch vector reused by platform creation, platform placement and power-up placement; each
	/// user overwrites what it needs before reading it.
	/// </summary>
	Vector3 tempVector3 = Vector3.zero;
    ENVIRONMENTS currentEnvironment = ENVIRONMENTS.NEIGHBORHOOD;
    ENVIRONMENTS transitionEnvironment = ENVIRONMENTS.CITYROOF;
    /// <summary>
    /// Scratch reference to one environment's difficulty array; the 20-slot array created here is
    /// replaced by a 10-slot one while the difficulty table is built.
    /// </summary>
    ArrayList[] environmentArray = new ArrayList[20];
    ArrayList difficultyArray = new ArrayList();
    /// <summary>
    /// Instances created per platform prefab; with one, a prefab whose instance is on the track
    /// can't be picked again until that instance is despawned and requeued.
    /// </summary>
    int maxNumPlatforms = 1;
    /// <summary>
    /// Spacing between segment centres along x; see SpawnNextPlatform.
    /// </summary>
    float platformWidth = 160f;
    int currentTier;
    int index;
    
    /// <summary>
    /// Segments currently on the track, transitions included; background warps and material blends
    /// iterate this list.
    /// </summary>
    ArrayList SpawnedPlatforms = new ArrayList();
    /// <summary>
    /// Prefab name to the queue of its parked instances; SpawnPlatform dequeues, and
    /// DespawnPlatform requeues after stripping the clone suffix from the instance name.
    /// </summary>
    Dictionary<string, Queue> platformTable = new Dictionary<string, Queue>();
    Queue platformQ = new Queue();
	GameObject gameObj;
    GameObject[] gameObjArray;
    Transform playersTransform;
    int currentDifficulty;
    ENVIRONMENTS environment;
    int counterEnvironments;

    /// <summary>
    /// Environment to a 10-slot array indexed by difficulty digit; each slot holds a list of
    /// platform prefabs, or null when no prefab has that difficulty.
    /// </summary>
    Dictionary<ENVIRONMENTS , ArrayList[]> platformDifficultyTable = new Dictionary<ENVIRONMENTS, ArrayList[]>();
    /// <summary>
    /// From-environment to to-environment to the single transition instance for that pair; these
    /// instances are reused in place and never queued.
    /// </summary>
    Dictionary<ENVIRONMENTS, Dictionary<ENVIRONMENTS, GameObject>> transitionTable = new Dictionary<ENVIRONMENTS, Dictionary<ENVIRONMENTS, GameObject>>();

	/// <summary>
	/// Prefabs still available to pick for the current environment and difficulty; drawn from
	/// without replacement and refilled when empty.
	/// </summary>
	List<GameObject> platformSpawnPool = new List<GameObject>();
	GameObject platformObj;
    /// <summary>
    /// Count of segments placed so far; drives both x placement and transition timing.
    /// </summary>
    int numPlatformsSpawned = 0;
    /// <summary>
    /// Count of ordinary platform triggers hit; drives the permanent speed-ups.
    /// </summary>
    int numNonTransitionPlatforms = 0;
    /// <summary>
    /// The segment whose trigger the player last hit; it is despawned when the next trigger is hit.
    /// </summary>
    GameObject currentPlatform;
	PlatformSegment platform;
    Dictionary<ENVIRONMENTS, GameObject> transitionPlatformDict;

    /// <summary>
    /// Last completed _Blend value; newly spawned segments receive it, and
    /// BlendBackgroundMaterialOverTime only updates it when it finishes.
    /// </summary>
    float currentMaterialBlendPercentage;

    string objectName;
    MorphTargets morphTargets;
    Material newMaterial;

    GameObject obstacleObj;
    Obstacle[] obstaclesArray;
	Pit pit;
    Obstacle obstacle;
    Debris debris;
    int spikesDamageValue = 1;

    GameObject powerUpObj;
    PowerUpFlowerPower powerUpFlowerPower;
    PowerUp powerUp;
    int numFlowersCollected = 0;
    /// <summary>
    /// Instances created per power-up prefab; CreatePowerUpSet dequeues without checking, so this
    /// must cover the most instances of one prefab that can be out at once.
    /// </summary>
    int maxNumPowerUps = 8;
    int boxCountTowardInvincibility = 0;
    /// <summary>
    /// Upper bound on power-ups per segment; fewer spawn points mean fewer power-ups.
    /// </summary>
    int powerUpsPerPlatform = 2;
    /// <summary>
    /// Prefab name to an ArrayList whose element 0 is the queue of that prefab's parked instances.
    /// </summary>
    Dictionary<string, ArrayList> powerUpTable = new Dictionary<string, ArrayList>();
    ArrayList powerUpArray = new ArrayList();
    Queue powerUpQ = new Queue();
    /// <summary>
    /// Current batch of dequeued power-up instances waiting to be placed; SpawnPowerUp draws from
    /// it and builds a new batch when it is empty.
    /// </summary>
    List<GameObject> powerUpSet = new List<GameObject>();
    PowerUp[] powerUps;
    /// <summary>
    /// Rotation of 18 degrees about y given to every power-up instance when it is created.
    /// </summary>
    Quaternion billboardSpriteOrientation = Quaternion.Euler(0f, 18f, 0f);
    /// <summary>
    /// Power-up prefabs sorted by their PowerUp subtype and keyed by prefab name, so
    /// CreatePowerUpSet can pick from each kind.
    /// </summary>
    Dictionary<string, GameObject> pointsPowerUpsDict = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> flowerPowerPowerUpsDict = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> invincibilityPowerUpsDict = new Dictionary<string, GameObject>();

    /// <summary>
    /// Incremented once for each flower power-up the player hits.
    /// </summary>
    public int NumFlowersCollected { get { return numFlowersCollected; } }

    /// <summary>
    /// Call after Awake has built the pools. The first spawn always takes the transition branch,
    /// since no segment has been placed yet, so the transition table must hold an instance from the
    /// starting environment to the one NextEnvironment gives; a start of INTRO, for example, spawns
    /// the INTRO-to-NEIGHBORHOOD transition.
    /// </summary>
    public void Initialize(ENVIRONMENTS startingEnvironment)
    {
        currentEnvironment = startingEnvironment;
        transitionEnvironment = NextEnvironment(currentEnvironment);
        OnNewEnvironment(currentEnvironment);
        SpawnNextPlatform();
    }

    /// <summary>
    /// Subscribes to tier shifts so background warping follows the player's flower-power tier, then
    /// builds every pool before any spawn can happen.
    /// </summary>
    void Awake()
    {
        currentDifficulty = startingDifficulty;
        obstaclesArray = new Obstacle[10];
        
        PlayerController playerController = GameObject.FindWithTag("Player").GetComponent(typeof(PlayerController)) as PlayerController;
        if (playerController != null)
        {
            playersTransform = playerController.transform;
            playerController.ShiftFlowerPowerTier += new PlayerController.PlayerControllerEventHandler<int>(ShiftTiers);
        }
        else
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find PlayerController");
        }
        CreateAssets();
    }

    /// <summary>
    /// All instantiation happens here, so later spawning only moves, activates and parents objects
    /// that already exist.
    /// </summary>
    void CreateAssets()
    {
        CreatePowerUpTable();
        CreatePlatformDifficultyTable();
        CreatePlatformTable();
        CreateTransitionPlatformTable();
    }

	void CreatePlatformTable()
	{
        // Declared outside the prefab loop so it keeps counting across prefabs, giving each
        // instance its own parking spot: the first at (-100, -200, -100), the second at (-200,
        // -200, -200), and so on.
        float offsetStep = 1f;
		foreach (GameObject platformLibraryObj in platformLibrary)
		{
			platformQ = null;
			platformQ = new Queue();
            for (int i = 0; i < maxNumPlatforms; i++)
			{
                tempVector3 = offScreenSpawnPos;
                tempVector3.x += offsetStep * -100f;
                tempVector3.z += offsetStep * -100f;
                gameObj = Instantiate(platformLibraryObj, tempVector3, Quaternion.identity) as GameObject;
				platform = gameObj.GetComponent(typeof(PlatformSegment)) as PlatformSegment;
                if (platform == null)
                {
                    Debug.LogError("ERROR: (" + gameObject.name + ") failed to find PlatformSegment component on " + platformLibraryObj.name);
                }
                // Recorded so DespawnPlatform can return this instance to the same spot.
                platform.nonActivePosition = tempVector3;
                // Obstacle events are wired while the instance is still active, because
                // GetComponentsInChildren without the include-inactive flag skips inactive
                // components.
                RegisterObstacleListeners(gameObj);
                gameObj.SetActiveRecursively(false);
                platformQ.Enqueue(gameObj);
                offsetStep++;
			}
            // Keyed by prefab name; Dictionary.Add throws if two library prefabs share a name.
            platformTable.Add(platformLibraryObj.name, platformQ);
		}
	}

    /// <summary>
    /// Each transition prefab name encodes its pair, with character 1 the environment being left
    /// and character 2 the one being entered. One instance per prefab is kept, parked at a random
    /// spot up to 1000 units out on x and z, and flagged so DespawnPlatform does not requeue it.
    /// </summary>
    void CreateTransitionPlatformTable()
    {
        ENVIRONMENTS firstEnvironment = ENVIRONMENTS.INTRO;
        ENVIRONMENTS secondEnvironment = ENVIRONMENTS.NEIGHBORHOOD;
        foreach (GameObject transitionPlatformObj in transitionPlatformLibary)
        {
            EnvironmentTransition(transitionPlatformObj.name, out firstEnvironment, out secondEnvironment);
            tempVector3 = offScreenSpawnPos;
            tempVector3.x += Random.Range(0f, 10f) * -100f;
            tempVector3.z += Random.Range(0f, 10f) * -100f;
            gameObj = Instantiate(transitionPlatformObj, tempVector3, Quaternion.identity) as GameObject;
            RegisterObstacleListeners(gameObj);
            platform = gameObj.GetComponent(typeof(PlatformSegment)) as PlatformSegment;
            if (platform != null)
            {
                platform.IsTransitionPlatform = true;
            }
            else
            {
                Debug.LogError("ERROR: (" + gameObject.name + ") tranition platform, " + transitionPlatformObj.name + ", is missing a PlatformSegment script component");
            }
            platform.nonActivePosition = tempVector3;
            Dictionary<ENVIRONMENTS, GameObject> transitionPlatformDict;
            // The inner dictionary is created on the first transition seen for a from-environment;
            // a second prefab for the same pair makes Add throw.
            if (!transitionTable.ContainsKey(firstEnvironment))
            {
                transitionPlatformDict = new Dictionary<ENVIRONMENTS, GameObject>();
            }
            else
            {
                transitionPlatformDict = transitionTable[firstEnvironment];
            }
            transitionPlatformDict.Add(secondEnvironment, gameObj);
            transitionTable[firstEnvironment] = transitionPlatformDict;
            gameObj = null;
            transitionPlatformDict = null;
        }
    }

    /// <summary>
    /// Uses the same letter codes as platform names; a name whose characters 1 and 2 are 'N' and
    /// 'C' maps to NEIGHBORHOOD then CITYROOF, and a name shorter than three characters makes
    /// Substring throw.
    /// </summary>
    void EnvironmentTransition (string platformName, out ENVIRONMENTS firstEnvironment, out ENVIRONMENTS secondEnvironment)
    {
        string envFirst = platformName.Substring(1, 1);
        string envSecond = platformName.Substring(2, 1);
        firstEnvironment = PlatformEnvironment(envFirst[0]);
        secondEnvironment = PlatformEnvironment(envSecond[0]);
    }

    /// <summary>
    /// The loop runs NEIGHBORHOOD, CITYROOF, TRAINYARD, CONSTRUCTIONYARD and back to NEIGHBORHOOD;
    /// INTRO only leads into it and is never returned.
    /// </summary>
    ENVIRONMENTS NextEnvironment(ENVIRONMENTS currEnvironment)
    {
        switch(currEnvironment)
        {
            case ENVIRONMENTS.INTRO:
                return ENVIRONMENTS.NEIGHBORHOOD;
            case ENVIRONMENTS.NEIGHBORHOOD:
                return ENVIRONMENTS.CITYROOF;
            case ENVIRONMENTS.CITYROOF:
                return ENVIRONMENTS.TRAINYARD;
            case ENVIRONMENTS.TRAINYARD:
                return ENVIRONMENTS.CONSTRUCTIONYARD;
            case ENVIRONMENTS.CONSTRUCTIONYARD:
                return ENVIRONMENTS.NEIGHBORHOOD;
            default:
                Debug.LogError("ERROR: (" + gameObject.name + ") currentEnvironment is non-standard");
                return ENVIRONMENTS.NEIGHBORHOOD;
        }
    }

    /// <summary>
    /// Sorts every platform prefab into its environment's 10-slot array by the difficulty digit in
    /// its name, creating a slot's list the first time that slot is used. Only the four looping
    /// environments get arrays; a prefab whose letter maps anywhere else, INTRO included, is logged
    /// and filed under NEIGHBORHOOD. A single parsed digit always falls within the 10 slots.
    /// </summary>
    void CreatePlatformDifficultyTable()
    {
        ArrayList[] neighborhoodArray = new ArrayList[10];
        ArrayList[] cityroofArray = new ArrayList[10];
        ArrayList[] trainyardArray = new ArrayList[10];
        ArrayList[] constructionyardArray = new ArrayList[10];
        int platformDifficulty = 0;

        foreach (GameObject levelSegment in platformLibrary)
        {
            // Both calls go through the shared environment field, which PlatformEnvironment also
            // writes.
            environment = PlatformEnvironment(levelSegment.name);
            platformDifficulty = PlatformDifficulty(levelSegment.name);
            switch (environment)
            {
                case ENVIRONMENTS.NEIGHBORHOOD:
                    environmentArray = neighborhoodArray;
                    break;
                case ENVIRONMENTS.CITYROOF:
                    environmentArray = cityroofArray;
                    break;

                case ENVIRONMENTS.TRAINYARD:
                    environmentArray = trainyardArray;
                    break;
                case ENVIRONMENTS.CONSTRUCTIONYARD:
                    environmentArray = constructionyardArray;
                    break;
                default:
                    Debug.LogError("ERROR: incorrect environment (" + gameObject.name + ")");
                    environmentArray = neighborhoodArray;
                    break;
            }
            if (environmentArray[platformDifficulty] == null)
            {
                difficultyArray = new ArrayList();
                difficultyArray.Add(levelSegment);
                environmentArray[platformDifficulty] = difficultyArray;
                continue;
            }
            else
            {
                difficultyArray = environmentArray[platformDifficulty];
                difficultyArray.Add(levelSegment);
                environmentArray[platformDifficulty] = difficultyArray;
                continue;
            }
        }
        platformDifficultyTable.Add(ENVIRONMENTS.NEIGHBORHOOD, neighborhoodArray);
        platformDifficultyTable.Add(ENVIRONMENTS.CITYROOF, cityroofArray);
        platformDifficultyTable.Add(ENVIRONMENTS.TRAINYARD, trainyardArray);
        platformDifficultyTable.Add(ENVIRONMENTS.CONSTRUCTIONYARD, constructionyardArray);
    }

    /// <summary>
    /// The environment letter is the character at index 1 of the name.
    /// </summary>
    ENVIRONMENTS PlatformEnvironment(string platformName)
    {
        string envString = platformName.Substring(1, 1);
        return PlatformEnvironment(envString[0]);
    }

    /// <summary>
    /// Maps the name letters I, N, C, Y and T to environments. The result passes through the shared
    /// environment field, so an unrecognised letter is logged and whatever that field last held is
    /// returned.
    /// </summary>
    ENVIRONMENTS PlatformEnvironment(char nameChar)
    {
        switch (nameChar)
        {
            case('I'):
                environment = ENVIRONMENTS.INTRO;
                break;
            case ('N'):
                environment = ENVIRONMENTS.NEIGHBORHOOD;
                break;
            case ('C'):
                environment = ENVIRONMENTS.CITYROOF;
                break;
            case ('Y'):
                environment = ENVIRONMENTS.CONSTRUCTIONYARD;
                break;
            case ('T'):
                environment = ENVIRONMENTS.TRAINYARD;
                break;
            default:
                Debug.LogError("ERROR: naming character, " + nameChar + " does not match naming scheme");
                break;
        }
        return environment;
    }

    /// <summary>
    /// A name whose third character is '3' gives difficulty 3; a character that is not a digit
    /// makes int.Parse throw a FormatException.
    /// </summary>
    int PlatformDifficulty(string platformName)
    {
        string difficultyString = platformName.Substring(2, 1);
        return int.Parse(difficultyString);
    }

    /// <summary>
    /// Refills the pick pool from the current environment and difficulty. When that difficulty slot
    /// is empty it falls back to the lowest filled slot: with only slots 1 and 4 filled and
    /// currentDifficulty 3, the pool comes from slot 1.
    /// </summary>
    void PopulateSpawnPlatformPool()
    {
		difficultyArray = null;
        environmentArray = platformDifficultyTable[currentEnvironment];
        if (environmentArray[currentDifficulty] != null)
        {
            difficultyArray = environmentArray[currentDifficulty];
        }
        else
        {
            Debug.LogWarning("WARNING: no plaform for the current difficulty");
            int i = 0;
            for (; i < environmentArray.Length; i++)
            {
                if (environmentArray[i] != null)
                {
                    difficultyArray = environmentArray[i];
                    break;
                }
            }
            if (i == environmentArray.Length)
            {
                Debug.LogError("ERROR: (" + gameObject.name + ") platformLibrary has no platforms for the current environment " + currentEnvironment.ToString());
            }
        }
		platformSpawnPool.Clear();
		// Copies the prefab list, so removing picks from the pool leaves the difficulty table
		// intact.
		platformSpawnPool = difficultyArray.ToList<GameObject>();
        // A piece whose only instance is still on the track waits for the next refill.
        platformSpawnPool.RemoveAll(p => platformTable[p.name].Count == 0);
    }

    /// <summary>
    /// Draws a random prefab without replacement. When the pool is empty it refills it and calls
    /// itself again, so a refill must yield at least one prefab whose instance is still queued.
    /// </summary>
    void GetPlatform(out GameObject pObj)
    {
        if (platformSpawnPool.Count > 0)
        {
            index = Random.Range(0, platformSpawnPool.Count);
            pObj = platformSpawnPool[index];
            platformSpawnPool.RemoveAt(index);
        }
        else
        {
            PopulateSpawnPlatformPool();
            GetPlatform(out pObj);
        }
    }

    /// <summary>
    /// Places segments end to end at x = (spawned + 1) × 160 − 80, so the first three centres land
    /// at 80, 240 and 400; CITYROOF segments sit 30 units higher. The counter is advanced after
    /// SpawnPlatform because the transition test reads its pre-spawn value.
    /// </summary>
    void SpawnNextPlatform()
    {
        // Every component is reset because the shared vector may still hold a parking or power-up
        // position.
        tempVector3.x = 0f;
        tempVector3.y = 0f;
        tempVector3.z = 0f;

        switch(currentEnvironment)
        {
			case ENVIRONMENTS.CITYROOF:
                tempVector3.y = 30f;
                break;
        }
        tempVector3.x = (numPlatformsSpawned + 1) * platformWidth - (platformWidth / 2f);
        platformObj = SpawnPlatform(tempVector3);
        numPlatformsSpawned++;
        // Passes the field by ref; ConfigureSpawnedPlatform also reads that same field to find the
        // PlatformSegment.
        ConfigureSpawnedPlatform(ref platformObj);
    }

	/// <summary>
	/// Returns the transition instance for the current pair when the transition test passes,
	/// counting it in counterEnvironments; otherwise it picks a prefab and dequeues that prefab's
	/// parked instance. Both paths add the object to SpawnedPlatforms, which blending and warping
	/// iterate.
	/// </summary>
	GameObject SpawnPlatform(Vector3 location)
	{
        if (IsTransitionPlatformTime())
        {
            transitionPlatformDict = transitionTable[currentEnvironment];
            gameObj = transitionPlatformDict[transitionEnvironment];
            gameObj.transform.position = location;
            gameObj.SetActiveRecursively(true);
            SpawnedPlatforms.Add(gameObj);
            counterEnvironments++;
            return gameObj;
        }
        GetPlatform(out gameObj);
        // GetPlatform returns a library prefab, whose name is the key of its instance queue.
        platformQ = platformTable[gameObj.name];
        if (platformQ.Count > 0)
        {
            gameObj = platformQ.Dequeue() as GameObject;
            gameObj.transform.position = location;
            gameObj.SetActiveRecursively(true);
            SpawnedPlatforms.Add(gameObj);
            return gameObj;
        }
        else
        {
            Debug.LogError("Error: (" + gameObject.name + ") queue for " + gameObj.name + "out of avaiable platforms");
            return null;
        }
	}

    /// <summary>
    /// Brings a reused segment in line with the current state: an instant warp to 1 above tier 1,
    /// the stored material blend, then its power-ups and enemy requests.
    /// </summary>
    void ConfigureSpawnedPlatform(ref GameObject spawnedPlatform)
    {
        platform = platformObj.GetComponent(typeof(PlatformSegment)) as PlatformSegment;
        if (platform == null)
        {
            Debug.LogError("ERROR: (" + transform.name + ") failed to find PlatformSegment component on " + platformObj.name);
        } 
        if (currentTier > 1)
        {
            WarpBackground(spawnedPlatform, 1f, true);
        }
        BlendBackgroundMaterial(ref spawnedPlatform, currentMaterialBlendPercentage);
        SpawnPlatformPowerUps(ref platform);
        SpawnPlatformEnemies(ref platform);
    }

    /// <summary>
    /// Picks up to two distinct spawn points at random, removing each chosen point from a working
    /// list; a segment with one point gets one power-up and a segment with none gets nothing.
    /// </summary>
    void SpawnPlatformPowerUps(ref PlatformSegment thePlatform)
    {
        int numPowerUps = powerUpsPerPlatform;
        if (thePlatform.powerUpSpawnPoints.Length < numPowerUps)
        {
            numPowerUps = thePlatform.powerUpSpawnPoints.Length;
        }
        List<PowerUpSpawnGizmo> spawnPointList = new List<PowerUpSpawnGizmo>();
        foreach (PowerUpSpawnGizmo spawnPoint in thePlatform.powerUpSpawnPoints)
        {
            spawnPointList.Add(spawnPoint);
        }
        int spawnIndex;
        for (int i = 0; i < numPowerUps; i++)
        {
            spawnIndex = Random.Range(0, spawnPointList.Count);
            SpawnPowerUp(spawnPointList[spawnIndex].transform);
            spawnPointList.Remove(spawnPointList[spawnIndex]);
        }
	}

    /// <summary>
    /// Picks up to three distinct enemy positions the same way and raises RequestEnemy for each;
    /// creating the enemies is left to listeners.
    /// </summary>
    void SpawnPlatformEnemies(ref PlatformSegment thePlatform)
    {
        int numEnemies = 3;
        if (thePlatform.enemySpawnPointList.Length < numEnemies)
        {
            numEnemies = thePlatform.enemySpawnPointList.Length;
        }
        List<Vector3> spawnPositionList = new List<Vector3>();
        foreach (EnemySpawnGizmo spawnPoint in thePlatform.enemySpawnPointList)
        {
            spawnPositionList.Add(spawnPoint.transform.position);
        }
        for (int i = 0; i < numEnemies; i++)
        {
            index = Random.Range(0, spawnPositionList.Count);
            OnRequestEnemy(spawnPositionList[index]);
            spawnPositionList.Remove(spawnPositionList[index]);
        }
    }

	/// <summary>
	/// Reads the count of segments already placed, so it answers whether the next spawn is a
	/// transition. Spawn 0 always is; after that, with 4 platforms per environment and
	/// counterEnvironments c, the test is spawned == 5c − 1. With c = 1 it passes at 4 and with c =
	/// 2 at 9, giving three ordinary segments after the first transition and four between later
	/// ones.
	/// </summary>
	bool IsTransitionPlatformTime()
	{
		if (numPlatformsSpawned == 0)
		{
			return true;
		}
		if (numPlatformsSpawned == (numPlatformsPerEnvironment * counterEnvironments) + counterEnvironments - 1)
		{
			return true;
		}
		return false;
	}

     /// <summary>
     /// Active power-ups are unparented and despawned before the segment is deactivated. The
     /// segment then returns to its parking spot with its warp cleared and leaves SpawnedPlatforms,
     /// and only non-transition segments go back into their queue.
     /// </summary>
     void DespawnPlatform(GameObject platformObject)
     {
        // The include-inactive flag finds every PowerUp below the segment, but only those
        // reporting IsActive are despawned.
        powerUps = platformObject.GetComponentsInChildren<PowerUp>(true);
        foreach (PowerUp powerUp in powerUps)
        {
            if (powerUp.IsActive)
            {
                powerUp.transform.parent = null;
                powerUp.Despawn();
            }
        }
        platform = platformObject.GetComponent(typeof(PlatformSegment)) as PlatformSegment;
        platformObject.transform.position = platform.nonActivePosition;
        ResetBackgroundWarp(platformObject);
        platformObject.SetActiveRecursively(false);
        SpawnedPlatforms.Remove(platformObject);
        if (!platform.IsTransitionPlatform)
        {
            objectName = platformObject.name;
            // Unity names an instance after its prefab with the seven-character "(Clone)" suffix;
            // stripping it recovers the prefab name used as the queue key.
            objectName = objectName.Remove(objectName.Length - 7, 7);
            if (platformTable.ContainsKey(objectName))
            {
                platformQ = platformTable[objectName];
                platformQ.Enqueue(platformObject);
            }
            else
            {
                Debug.LogError("ERROR: (" + gameObject.name + ") platformTable can't find Q for " + objectName);
            }
        }
    }

    /// <summary>
    /// Starts a gradual warp on every spawned segment, towards 0 for NONWARPED and 1 for WARPED1;
    /// other values do nothing.
    /// </summary>
    void WarpBackground(MESHTYPE meshType)
    {
        foreach (GameObject spawnedPlatform in SpawnedPlatforms)
        {
            switch (meshType)
            {
                case MESHTYPE.NONWARPED:
                    WarpBackground(spawnedPlatform, 0f, false);
                    break;
                case MESHTYPE.WARPED1:
                    WarpBackground(spawnedPlatform, 1f, false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Instant mode sets the first morph attribute of every MorphTargets in the object at once.
    /// Gradual mode only moves targets whose object name ends in "D", each with a random delay of 0
    /// to 2 s and a duration of 1 to 2 s. More than three are split into three groups of Count / 3,
    /// with the last group taking the remainder, so eight become groups of 2, 2 and 4.
    /// </summary>
    void WarpBackground(GameObject backgroundObject, float targetMeshWarpValue, bool instantWarp)
    {
        MorphTargets[] morphTargetsArray = backgroundObject.GetComponentsInChildren<MorphTargets>();

        if (instantWarp)
        {
            foreach (MorphTargets morphTargets in morphTargetsArray)
            {
                if (morphTargets.attributeProgress.Length > 0)
                {
                    morphTargets.attributeProgress[0] = targetMeshWarpValue;
                    morphTargets.SetMorph();
                }
            }
        }
        else
        {
            List<MorphTargets> morphTargetsList = new List<MorphTargets>(morphTargetsArray);
            List<MorphTargets> morphTargetsToBeWarped = new List<MorphTargets>();
            foreach (MorphTargets morphTargets in morphTargetsList)
            {
                if (morphTargets.name.EndsWith("D"))
                {
                    morphTargetsToBeWarped.Add(morphTargets);
                }
            }
            if (morphTargetsToBeWarped.Count < 1)
                return;
            float delayTime;
            float morphTime;
            if (morphTargetsToBeWarped.Count > 3)
            {
                int groupSize = 3;
                int groupSizeFraction = morphTargetsToBeWarped.Count / groupSize;
                int index = 0;
                for (int i = 0; i < groupSize; i++)
                {
                    MorphTargets[] morphTargets;
                    if (i == groupSize - 1)
                    {
                        morphTargets = morphTargetsToBeWarped.GetRange(index, morphTargetsToBeWarped.Count - index).ToArray();
                    }
                    else
                    {
                        morphTargets = morphTargetsToBeWarped.GetRange(index, groupSizeFraction).ToArray();
                    }
                    delayTime = Random.Range(0f, 2f);
                    morphTime = Random.Range(1f, 2f);
                    StartCoroutine(WarpBackgroundMesh(morphTargets, targetMeshWarpValue, morphTime, delayTime));
                    index = groupSizeFraction * (i + 1);
                }
            }
            else
            {
                foreach (MorphTargets morphTargets in morphTargetsToBeWarped)
                {
                    delayTime = Random.Range(0f, 2f);
                    morphTime = Random.Range(1f, 2f);
                    StartCoroutine(WarpBackgroundMesh(morphTargets, targetMeshWarpValue, morphTime, delayTime));
                }
            }
        }
    }

    /// <summary>
    /// Interpolates each frame from the value read at start towards the target over morpTime
    /// seconds after the delay. Mathf.Lerp clamps t at 1, so the last frame lands exactly on the
    /// target; with morpTime 2 the rate is 0.5, about halfway after one second. A target with no
    /// attributes ends at once.
    /// </summary>
    IEnumerator WarpBackgroundMesh(MorphTargets morphObject, float targetMeshWarpValue, float morpTime, float delayTime)
    {
        float i = 0f;
        float rate = 1 / morpTime;
        if (morphObject.attributeProgress.Length > 0)
        {
            float currentMeshWarpValue = morphObject.attributeProgress[0];
            yield return new WaitForSeconds(delayTime);
            while (i < 1f)
            {
                i += Time.deltaTime * rate;
                float meshWarpValue = Mathf.Lerp(currentMeshWarpValue, targetMeshWarpValue, i);
                morphObject.attributeProgress[0] = meshWarpValue;
                morphObject.SetMorph();
                yield return null;
            }
        }
    }

    /// <summary>
    /// Moves a whole group together, stepping every 0.1 s. Each step adds the time elapsed since
    /// the previous step times the rate, so progress still tracks seconds despite the coarse
    /// updates. The start value comes from the first element only, and every member with attributes
    /// gets the same value.
    /// </summary>
    IEnumerator WarpBackgroundMesh(MorphTargets[] morphObjectArray, float targetMeshWarpValue, float morpTime, float delayTime)
    {
        float i = 0f;
        float rate = 1 / morpTime;
        if (morphObjectArray[0].attributeProgress.Length < 1)
        {
            Debug.LogWarning("WARNING: (" + gameObject.name + ") attribute progress not set correctly for " + morphObjectArray[0].gameObject.name);
            yield break;
        }
        float currentMeshWarpValue = morphObjectArray[0].attributeProgress[0];
        yield return new WaitForSeconds(delayTime);
        float time = Time.time;

        while (i < 1f)
        {
            i += (Time.time - time) * rate;
            float meshWarpValue = Mathf.Lerp(currentMeshWarpValue, targetMeshWarpValue, i);
            foreach (MorphTargets morphObject in morphObjectArray)
            {
                if (morphObject.attributeProgress.Length > 0)
                {
                    morphObject.attributeProgress[0] = meshWarpValue;
                    morphObject.SetMorph();
                }
            }
            time = Time.time;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Zeroes every morph attribute so a reused instance starts unwarped; ConfigureSpawnedPlatform
    /// warps it again instantly when the tier is above 1.
    /// </summary>
    void ResetBackgroundWarp(GameObject backgroundObject)
    {
        MorphTargets[] morphTargetsArray = backgroundObject.GetComponentsInChildren<MorphTargets>();
        foreach (MorphTargets morphTargets in morphTargetsArray)
        {
            for (int i = 0; i < morphTargets.attributeProgress.Length; i++)
            {
                morphTargets.attributeProgress[i] = 0f;
                morphTargets.SetMorph();
            }
        }
    }

    /// <summary>
    /// Lerps _Blend from the stored percentage towards the target over time seconds. The stored
    /// value stays as the fixed start until the loop ends, so segments spawned mid-fade get the old
    /// value.
    /// </summary>
    IEnumerator BlendBackgroundMaterialOverTime(float targetBlendPercentage, float time)
    {
        float i = 0f;
        float rate = 1/time;
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            float blendValue = Mathf.Lerp(currentMaterialBlendPercentage, targetBlendPercentage, i);
            BlendBackgroundMaterial(blendValue);
            yield return null;
        }
        currentMaterialBlendPercentage = targetBlendPercentage;
    }

    void BlendBackgroundMaterial(float blendPercentage)
    {
        foreach (GameObject spawnedBackgroundObj in SpawnedPlatforms)
        {
            gameObj = spawnedBackgroundObj;
            BlendBackgroundMaterial(ref gameObj, blendPercentage);
        }
    }

    /// <summary>
    /// Walks the hierarchy depth-first, setting _Blend on each renderer's shared material whenever
    /// the shader has that property. Because the material is shared, the change reaches every
    /// renderer using it, not only this object.
    /// </summary>
    void BlendBackgroundMaterial(ref GameObject gObj, float blendPercentage)
    {
        if (gObj.renderer != null)
        {
            newMaterial = gObj.renderer.sharedMaterial;
            if (newMaterial != null)
            {
                if (newMaterial.HasProperty("_Blend"))
                {
                    newMaterial.SetFloat("_Blend", blendPercentage);
                }
            }
            else
            {
                Debug.LogWarning("WARNING; (" + gameObject.name + ") platform object, " + gObj.name + ", has a renderer but no material set");
            }
        }
        foreach (Transform child in gObj.transform)
        {
            GameObject childObj = child.gameObject;
            BlendBackgroundMaterial(ref childObj, blendPercentage);
        }
    }

    /// <summary>
    /// Subscribes this manager to each obstacle and trigger type found among the object's active
    /// children. It runs once per pooled instance at creation, so reusing an instance never adds
    /// duplicate handlers. An epic trigger found on an object without PlatformSegment is logged but
    /// still subscribed.
    /// </summary>
    void RegisterObstacleListeners(GameObject platformObject)
    {
        obstaclesArray = platformObject.GetComponentsInChildren<Pit>();
        foreach (Pit pit in obstaclesArray)
        {
            pit.PlayerHitPit += new Pit.PitEventHandler<GameObject>(PlayerHitPit);
        }

        obstaclesArray = platformObject.GetComponentsInChildren<Spikes>();
        foreach(Spikes spikes in obstaclesArray)
        {
            spikes.PlayerHitSpikes += new Spikes.SpikesEventHandler<GameObject>(PlayerHitSpikes);
        }

        obstaclesArray = platformObject.GetComponentsInChildren<Debris>();
        foreach (Debris debris in obstaclesArray)
        {
            debris.PlayerHitDebris += new Debris.DebrisEventHandler<GameObject>(PlayerHitDebris);
        }

        obstaclesArray = platformObject.GetComponentsInChildren<PlatformTrigger>();
        foreach(PlatformTrigger trigger in obstaclesArray)
        {
            trigger.PlayerHitPlatformTrigger += new PlatformTrigger.PlatformTriggerEventHandler<GameObject>(PlayerHitPlatformTrigger);
        }
        
        obstaclesArray = platformObject.GetComponentsInChildren<EpicEventTrigger>();
        platform = platformObject.GetComponent<PlatformSegment>();
        if (obstaclesArray.Length > 0 && platform  == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") an EpicEventTrigger is on  background, " + platformObject.name + ", but it needs be on a platform");
        }
        
        foreach (EpicEventTrigger epicEventTrigger in obstaclesArray)
        {
            epicEventTrigger.PlayerEnterEpicTrigger += new EpicEventTrigger.EpicEventTriggerEventHandler<GameObject>(PlayerEntersEpicTrigger);
            epicEventTrigger.PlayerExitsEpicTrigger += new EpicEventTrigger.EpicEventTriggerEventHandler<GameObject>(PlayerExitsEpicTrigger);
        }
    }

    /// <summary>
    /// For each power-up prefab, files the prefab under its PowerUp subtype, then creates eight
    /// parked instances with the billboard rotation and subscribes to their hit and despawn events.
    /// The queue is stored as element 0 of an ArrayList under the prefab name, which is how every
    /// reader looks it up. A prefab of any other subtype is pooled but never chosen by
    /// CreatePowerUpSet.
    /// </summary>
    void CreatePowerUpTable()
    {
        foreach (GameObject powerUpLibraryObj in powerUpLibrary)
        {
            powerUpQ = null;
            powerUpQ = new Queue();
            powerUpArray = null;
            powerUpArray = new ArrayList();
            powerUp = powerUpLibraryObj.GetComponent(typeof(PowerUp)) as PowerUp;
            if (powerUp is PowerUpPointsBonus)
            {
                pointsPowerUpsDict.Add(powerUpLibraryObj.name, powerUpLibraryObj);
            }
            else if(powerUp is PowerUpFlowerPower)
            {
                flowerPowerPowerUpsDict.Add(powerUpLibraryObj.name, powerUpLibraryObj);
            }
            else if(powerUp is PowerUpInvincibility)
            {
                invincibilityPowerUpsDict.Add(powerUpLibraryObj.name, powerUpLibraryObj);
            }
            powerUp = null;

            for (int i = 0; i < maxNumPowerUps; i++)
            {
                powerUpObj = Instantiate(powerUpLibraryObj, offScreenSpawnPos, billboardSpriteOrientation) as GameObject;
                powerUp = powerUpObj.GetComponent(typeof(PowerUp)) as PowerUp;
                if (powerUp != null)
                {
                    powerUp.PlayerHitPowerUp += new PowerUp.PowerUpEventHandler<GameObject>(PlayerHitPowerUp);
                    powerUp.DespawnPowerUp += new PowerUp.PowerUpEventHandler<GameObject>(DespawnPowerUp);
                }
                powerUpQ.Enqueue(powerUpObj);
            }
            powerUpArray.Add(powerUpQ);
            powerUpTable.Add(powerUpLibraryObj.name, powerUpArray);
        }
    }

    /// <summary>
    /// Dequeues a fresh batch: one random flower-power instance; one random invincibility instance
    /// in CITYROOF or CONSTRUCTIONYARD; and, when more than two points prefabs exist, two instances
    /// each of the first three in the dictionary's enumeration, plus one more of the first when the
    /// invincibility slot does not apply. With every kind present, a batch holds eight either way.
    /// Queue.Dequeue throws on an empty queue, so each prefab's pool must still hold what is taken.
    /// </summary>
    void CreatePowerUpSet()
    {
        gameObj = null;
        List<GameObject> list;
        if (flowerPowerPowerUpsDict.Count > 0)
        {
            list = new List<GameObject>(flowerPowerPowerUpsDict.Values);
            gameObj = list[Random.Range(0, list.Count)];
            if (gameObj != null)
            {
                powerUpArray = powerUpTable[gameObj.name];
                powerUpQ = powerUpArray[0] as Queue;
                gameObj = powerUpQ.Dequeue() as GameObject;
                powerUpSet.Add(gameObj);
            }
        }

        // True in every environment other than CITYROOF and CONSTRUCTIONYARD; it swaps the
        // invincibility instance for an extra points instance.
        bool noObstaclesInWorld = false;
        if(currentEnvironment == ENVIRONMENTS.CITYROOF || currentEnvironment == ENVIRONMENTS.CONSTRUCTIONYARD)
        {
            if(invincibilityPowerUpsDict.Count > 0)
            {
                list = new List<GameObject>(invincibilityPowerUpsDict.Values);
                gameObj = list[Random.Range(0, list.Count)];
                if (gameObj != null)
                {
                    powerUpArray = powerUpTable[gameObj.name];
                    powerUpQ = powerUpArray[0] as Queue;
                    gameObj = powerUpQ.Dequeue() as GameObject;
                    powerUpSet.Add(gameObj);
                }
            }
        }
        else
        {
            noObstaclesInWorld = true;
        }

        if(pointsPowerUpsDict.Count > 2)
        {
            list = new List<GameObject>(pointsPowerUpsDict.Values);
            for (int i = 0; i < 3; i++)
            {
                gameObj = list[i];
                if (gameObj != null)
                {
                    powerUpArray = powerUpTable[gameObj.name];
                    powerUpQ = powerUpArray[0] as Queue;
                    gameObj = powerUpQ.Dequeue() as GameObject;
                    powerUpSet.Add(gameObj);
                    gameObj = powerUpQ.Dequeue() as GameObject;
                    powerUpSet.Add(gameObj);
                }
            }
            if(noObstaclesInWorld)
            {
                gameObj = list[0];
                if (gameObj != null)
                {
                    powerUpArray = powerUpTable[gameObj.name];
                    powerUpQ = powerUpArray[0] as Queue;
                    gameObj = powerUpQ.Dequeue() as GameObject;
                    powerUpSet.Add(gameObj);
                }
            }
        }
    }

    /// <summary>
    /// Takes a random instance from the batch, activates it 0.5 units above the spawn point and
    /// parents it to that point. When the batch is empty it builds another and retries, so
    /// CreatePowerUpSet must add at least one instance.
    /// </summary>
    void SpawnPowerUp(Transform location)
    {
        if (powerUpSet.Count > 0)
        {
            index = Random.Range(0, powerUpSet.Count);
            powerUpObj = powerUpSet[index];
            powerUpSet.RemoveAt(index);
            powerUpObj.SetActiveRecursively(true);
            tempVector3 = location.position;
            tempVector3.y += 0.5f;
            powerUpObj.transform.position = tempVector3;
            powerUpObj.transform.parent = location;
            powerUpObj.GetComponent<PowerUp>().Spawn();
        }
        else
        {
            CreatePowerUpSet();
            SpawnPowerUp(location);
        }
    }

    /// <summary>
    /// A pit kills outright, while spikes deal the fixed spikesDamageValue of 1.
    /// </summary>
    void PlayerHitPit(GameObject sender)
    {
        OnPlayerKilled();
    }

    void PlayerHitSpikes(GameObject sender)
    {
        OnPlayerDamaged(spikesDamageValue, TYPESOFDAMAGE.SPIKES);
    }

    /// <summary>
    /// Reads the slowdown amount and duration from the debris that fired, raising the temporary
    /// speed change before the debris hit event.
    /// </summary>
    void PlayerHitDebris(GameObject sender)
    {
        debris = sender.GetComponent(typeof(Debris)) as Debris;
        if (debris == null)
        {
            Debug.LogError("Error: (" + gameObject.name + ") unable to find Debris component");
        }
        OnPlayerTemporarySpeedChange(debris.speedChange, debris.speedChangeDuration);
        OnPlayerHitObstacleDebris();
    }
    
    /// <summary>
    /// Branches on the PowerUp subtype. Points raise the points event and count a box; flower power
    /// raises its event and counts a flower; invincibility adds one to the stored invincibility
    /// count and raises its event with the power-up's lifetime. Each branch also logs an analytics
    /// event.
    /// </summary>
    void PlayerHitPowerUp(GameObject sender)
    {
        powerUp = sender.GetComponent(typeof(PowerUp)) as PowerUp;
        if (powerUp is PowerUpPointsBonus)
        {
            OnPlayerPoweredUpPoints(((PowerUpPointsBonus)powerUp).pointBonusValue);
            boxCountTowardInvincibility++;
            FlurryAndroid.logEvent("g_Cereal Collected", false);
        }
        else if (powerUp is PowerUpFlowerPower)
        {
            OnPlayerPoweredUpFlowerPower(((PowerUpFlowerPower)powerUp).powerUpValue);
            numFlowersCollected++;
            FlurryAndroid.logEvent("g_Flowers Collected", false);
        }
        else if (powerUp is PowerUpInvincibility)
        {
            Managers.StoreMgr.IncrementNumInvincibility(1);
            OnPlayerPoweredUpInvincibility(((PowerUpInvincibility)powerUp).lifeTime);
			FlurryAndroid.logEvent("g_Invincibility_Earned_IG", false);
        }
    }

    /// <summary>
    /// Handler for a power-up's own despawn event: it parks the power-up offscreen, unparents it
    /// and returns it to its prefab's queue, found by stripping "(Clone)" from the instance name.
    /// </summary>
    void DespawnPowerUp(GameObject sender)
    {
        sender.transform.position = offScreenSpawnPos;
        sender.transform.parent = null;
        objectName = sender.name;
        objectName = objectName.Remove(objectName.Length - 7, 7);
        powerUpArray = powerUpTable[objectName];
        powerUpQ = powerUpArray[0] as Queue;
        powerUpQ.Enqueue(sender);
    }

    /// <summary>
    /// Expects the trigger to be a direct child of its segment's root, which becomes the current
    /// segment after the previous one is despawned. Transition timing is checked before spawning,
    /// so the first branch runs when the segment about to spawn is a transition.
    /// </summary>
    void PlayerHitPlatformTrigger (GameObject sender)
    {
        if (currentPlatform != null)
        {
            DespawnPlatform(currentPlatform);
        }
        currentPlatform = sender.transform.parent.gameObject;

        if (IsTransitionPlatformTime())
        {
            SpawnNextPlatform();
            // Difficulty rises by one per transition until it reaches 3, then alternates between 2
            // and 3: from 1 it goes 2, 3, 2, 3.
            if (currentDifficulty == 3)
                currentDifficulty = 2;
            else
                currentDifficulty++;

            OnNewDifficulty(currentDifficulty);
        }
        else
        {
            numNonTransitionPlatforms++;
            // Fires on every other ordinary trigger from the third one on: counts 3, 5, 7 and so
            // on.
            if (numNonTransitionPlatforms > 1 && ((numNonTransitionPlatforms - 1) % 2 == 0))
            {
                OnPlayerPermanentSpeedChange(1f);
            }

            // 3 + (c − 1) × 5 is one less than the next transition spawn, 5c − 1, so the flag
            // marker shows as the last ordinary segment before a transition is spawned: at 3 for c
            // = 1 and 8 for c = 2.
            if (numPlatformsSpawned == (3 + (counterEnvironments - 1) * 5))
            {
                OnShowDistanceToFlagMarker();
            }
            SpawnNextPlatform();
        }
    }


    /// <summary>
    /// Announces the change with the old and new environments, advances both environment fields,
    /// and clears the pick pool so the next GetPlatform refills from the new environment. It then
    /// handles the hit as a platform trigger, so the epic trigger must also be a direct child of
    /// its segment's root.
    /// </summary>
    void PlayerEntersEpicTrigger (GameObject sender)
    {
        OnPlayerEnterEpicEvent(currentEnvironment, transitionEnvironment);
        currentEnvironment = transitionEnvironment;
        transitionEnvironment = NextEnvironment(currentEnvironment);
        OnNewEnvironment(currentEnvironment);
        platformSpawnPool.Clear();
        PlayerHitPlatformTrigger(sender);
    }
	
	void PlayerExitsEpicTrigger (GameObject sender)
	{
		OnPlayerExitsEpicEvent();
    }

    /// <summary>
    /// Reacts to the player's flower-power tier. Moving to tier 1 from tier 1 or above unwarps
    /// every spawned segment; rising to 2 warps them gradually, while reaching 2 from 2 or above
    /// fades the blend to 0 over 2 s; rising to 3 fades it to 1 over 2 s.
    /// </summary>
    void ShiftTiers(int newTier)
    {
        switch (newTier)
        {
            case(0):
                break;
            case (1):
                if (currentTier >= newTier)
                {
                    WarpBackground(MESHTYPE.NONWARPED);
                }
                break;
            case (2):
                if (currentTier < newTier)
                {
                    WarpBackground(MESHTYPE.WARPED1);
                }
                else
                {
                    StartCoroutine(BlendBackgroundMaterialOverTime(0f, 2f));
                }
                break;
            case (3):
                if (currentTier < newTier)
                {
                    StartCoroutine(BlendBackgroundMaterialOverTime(1f, 2f));
                }
                break;
            default:
                break;
        }
        // Stored last so that each case compares the previous tier with the new one; tier 0 is
        // stored without any other change.
        currentTier = newTier;
    }


    /// <summary>
    /// Each invoker checks for subscribers first, since invoking an event with no handlers would
    /// throw a NullReferenceException; being virtual, subclasses can override how an event is
    /// raised.
    /// </summary>
    protected virtual void OnPlayerKilled()
    {
        if (PlayerKilled != null)
        {
            PlayerKilled();
        }
    }

    protected virtual void OnPlayerHitObstacleDebris()
    {
        if (PlayerHitObstacleDebris != null)
        {
            // Uses the player transform found in Awake, as do the power-up invokers below.
            PlayerHitObstacleDebris(playersTransform.position);
        }
    }

    protected virtual void OnPlayerDamaged(int amount, TYPESOFDAMAGE typeOfDamage)
    {
        if (PlayerDamaged != null)
        {
            PlayerDamaged(amount, typeOfDamage);
        }
    }

    protected virtual void OnPlayerPoweredUpFlowerPower(int amount)
    {
        if (PlayerPoweredUpFlowerPower != null)
        {
            PlayerPoweredUpFlowerPower(amount, playersTransform.position);
        }
    }

    protected virtual void OnPlayerPoweredUpPoints(int amount)
    {
        if (PlayerPoweredUpPoints != null)
        {
            PlayerPoweredUpPoints(amount, playersTransform.position);
        }
    }

    protected virtual void OnPlayerPoweredUpInvincibility(float lifeTime)
    {
        if (PlayerPoweredUpInvincibility != null)
        {
            PlayerPoweredUpInvincibility(lifeTime, playersTransform.position);
        }
    }

    protected virtual void OnNewDifficulty(int newDifficulty)
    {
        if (NewDifficulty != null)
        {
            NewDifficulty(newDifficulty);
        }
    }

    protected virtual void OnRequestEnemy(Vector3 spawnPoint)
    {
        if (RequestEnemy != null)
        {
            RequestEnemy(spawnPoint);
        }
    }

    protected virtual void OnPlayerTemporarySpeedChange(float percentChange, float duration)
    {
        if (PlayerTemporarySpeedChange != null)
        {
            PlayerTemporarySpeedChange(percentChange, duration);
        }
    }

    protected virtual void OnPlayerPermanentSpeedChange(float amount)
    {
        if (PlayerPermanentSpeedChange != null)
        {
            PlayerPermanentSpeedChange(amount);
        }
    }

    protected virtual void OnNewEnvironment(ENVIRONMENTS newEnvironment)
    {
        if (NewEnvironment != null)
        {
            NewEnvironment(newEnvironment);
        }
    }

    protected virtual void OnPlayerEnterEpicEvent(ENVIRONMENTS currentEnv, ENVIRONMENTS nextEnv)
    {
        if (PlayerEnterEpicEvent != null)
        {
            PlayerEnterEpicEvent(currentEnv, nextEnv);
		}
	}
   
	protected virtual void OnPlayerExitsEpicEvent()
	{
		if (PlayerExitsEpicEvent != null) {
			PlayerExitsEpicEvent ();
		}
	}

    protected virtual void OnShowDistanceToFlagMarker()
    {
        if (ShowDistanceToFlagMarker != null)
        {
            ShowDistanceToFlagMarker();
        }
    }
}

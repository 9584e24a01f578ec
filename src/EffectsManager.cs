/*
 * Keeps a fixed-size pool of instances for each special effect prefab and places them in the scene
 * in response to player, enemy, menu and score events. Start fills one queue per prefab, keyed by
 * prefab name. The handlers subscribed in OnEnable call SpawnEffect, which takes an idle instance,
 * positions it, spawns it and records it in liveEffectTable by its ID. When an instance raises its
 * DespawnEffect event, it is parked off screen and queued again under its prefab name. RestartGame
 * despawns every live effect. The scratch fields specialEffect, specialEffectsQ and tempVector3
 * are overwritten by each call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectsManager : MonoBehaviour			
{
	/// <summary>
	/// Idle pooled instances are parked at this position when they are created and again on every
	/// despawn.
	/// </summary>
	private Vector3 offScreenSpawnPos = new Vector3(0, -40, 0);					//offscreen spawn position

	//Inspector-set varaibles
	public GameObject[] specialEffectsLibrary;										//holds all the special effect prefabs
	
	/// <summary>
	/// Only its name is used: OnEnable looks up the scene object with that name, so this must be
	/// assigned in the Inspector or OnEnable throws.
	/// </summary>
	public GameObject pEnemyManager;
	
	/// <summary>
	/// Also used for an amount of zero, because ScoreChangeEvent tests amount &gt; -1.
	/// </summary>
	public Color scoreChangePositive;												//color of the +xx scoreChangeEffect sprite text
	public Color scoreChangeNegative;												//color of the -xx scoreChangeEffect sprite text
	
	//Local Variables
	private Transform playerTransform;
	private PlayerController playerController;
	private EnemyManager enemyManager;
	private MenuManager menuManager;
	private GUIController guiController;
	private GameManager gameManager;
	
	/// <summary>
	/// Each prefab gets exactly this many instances, so at most five of one type can be live at
	/// once; further requests are dropped by GetSpecialEffect with a warning.
	/// </summary>
	private int maxNumEffects = 5;													//max number of a type of effect to create pool
	private Vector3 tempVector3;
	private string tempString;
	
	/// <summary>
	/// Values are non-generic Queues of idle GameObjects, so entries are cast back with 'as
	/// GameObject' when dequeued.
	/// </summary>
	private Dictionary<string, Queue> specialEffectsTable= new Dictionary<string, Queue>();		//holds each special effect type in a queue
	/// <summary>
	/// Keyed by SfxIDNum; an entry exists from SpawnEffect until the instance's DespawnEffect event
	/// removes it, which lets RestartGame find every active effect.
	/// </summary>
	private Dictionary<int, SpecialEffect> liveEffectTable = new Dictionary<int, SpecialEffect>();	//holds all the special effects that are active
	private Queue specialEffectsQ = new Queue();
	/// <summary>
	/// Incremented before each instantiation, so IDs start at 1 and are unique across all pools;
	/// e.g. with three prefabs, the second prefab's instances get IDs 6 to 10.
	/// </summary>
	private int numEffectsCreated;													//holds the count of numbers created for ID purpose
	private GameObject specialEffectObj;
	private SpecialEffect specialEffect;
	private SpriteText spriteText;
	
	private GameObject flashObj;
	private Quaternion flashOrientation;
	
	private Quaternion identityQuaternion = Quaternion.identity;

	////////////////////////////
	//Muzzle Flash
	private GameObject playerMuzzleFlashObj, enemyMuzzleFlashObj;
	
	private Quaternion playerMuzzleOrientation = Quaternion.identity;
	private Quaternion enemyMuzzleOrientation = Quaternion.Euler(0, 0, 180);
	
	private Quaternion playerOrientation = Quaternion.Euler(0, 90, 0);
	private Quaternion enemyOrientation = Quaternion.Euler(0, -90, 0);
	
	/////////////////////////////////////////
	//These are the names of the special effects library
	//These are the particles emitted when a leaves are shot
	private string leavesPlayer = "pLeavesPlayer";
	/// <summary>
	/// These names are dictionary keys and must equal the prefab names in specialEffectsLibrary
	/// exactly, or GetSpecialEffect logs an error and returns null.
	/// </summary>
	private string leavesEnemy = "pLeavesEnemy";
	private string petalsPlayer = "pPetalsPlayer";
	private string petalsEnemy = "pPetalsEnemy";
	private string rocketStream = "pRocketStream";
	
	private string flowerMeshMuzzleFlash = "pFlowerMeshMuzzleFlash";
	private string flowerMeshMuzzleLargeFlash = "pFlowerMeshMuzzleLargeFlash";
	private string muzzleFlash = "pMuzzleFlash";
	private string invincibilityEffect = "pInvincibilityEffect";
	private string scoreChangeEffect = "pScoreChangeEffect";
	
	private ParticleEmitter particleEmitterInstance;
	private GameObject leavesObj;
	
	private void Awake()
	{
		//Don't destroy this object when loading a new level; this object should persist in the game
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Looks up collaborators by name, tag or type and subscribes handlers; a missing object just
	/// skips its subscriptions. OnEnable runs before Start, so an event arriving before
	/// CreateEffects has run finds no pool and spawns nothing.
	/// </summary>
	private void OnEnable()
	{
		GameObject managers_menu = GameObject.Find("Managers/mgr_Menu");
		if(managers_menu) {
			// JalmefenShoot is reached through the type name, so it is a static event; it is
			// subscribed only when the menu manager object exists in the scene.
			MenuManager.JalmefenShoot += ShowPlayersFlowerMuzzleFlash;
		}
		
		////////////////////
		//Setup Player Effects
		GameObject playerObj = GameObject.FindWithTag("Player");
		if(playerObj) {
			playerTransform = playerObj.transform;
			playerController = playerTransform.GetComponent<PlayerController>();
			if(playerController) {
				playerController.ShowMuzzleFlash += ShowPlayersMuzzleFlash;
				playerController.ShowFlowerMuzzleFlash += ShowPlayersFlowerMuzzleFlash;
				playerController.PlayerHitByBullet += PlayerHitByBullet;
				playerController.PlayerFireRocket += PlayerFireRocket;
				playerController.PowerUpPlayerInvincible += PlayerInvincibleEffect;
				
				// Player death and the GUI restart both route to RestartGame, which clears every
				// live effect.
				playerController.PlayerDied += RestartGame;
			}
		}

		//////////////////////
		//Setup Enemy Blood Splaters
		GameObject enemyManagerObj = GameObject.Find(pEnemyManager.name);
		if(enemyManagerObj) {
			enemyManager = enemyManagerObj.GetComponent<EnemyManager>();
			if(enemyManager) {
				enemyManager.ShowMuzzleFlash += ShowEnemysMuzzleFlash;
				enemyManager.ShowFlowerMuzzleFlash += ShowEnemysFlowerMuzzleFlash;
				enemyManager.EnemyHitByBullet += EnemyHitByBullet;
			} else {
				Debug.LogError("ERROR: " + "(" + gameObject.name + ") failed to find EnemyManager");
			}
		}
		
		///////////////////////
		//Setup GUIController
		GameObject guiControllerObj = GameObject.Find("pGUIController"); 
		if(guiControllerObj) {
			guiController = guiControllerObj.GetComponent<GUIController>();
			if(guiController) {
				guiController.Restart += RestartGame;
			} else {
				Debug.LogError("ERROR: " + "(" + gameObject.name + ") failed to find GUIController component");
			}
		}
		gameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		if(gameManager) {
			gameManager.IncreaseScore += ScoreChangeEvent;
		}
	}//end of OnEnable()
	
	/// <summary>
	/// Removes every subscription made in OnEnable; in C#, removing a handler that was never added
	/// does nothing, so the unconditional JalmefenShoot removal has no effect when the menu object
	/// was absent.
	/// </summary>
	private void OnDisable()
	{
		MenuManager.JalmefenShoot -= ShowPlayersFlowerMuzzleFlash;
		
		if(playerController) {
			playerController.ShowMuzzleFlash -= ShowPlayersMuzzleFlash;
			playerController.ShowFlowerMuzzleFlash -= ShowPlayersFlowerMuzzleFlash;
			playerController.PlayerHitByBullet -= PlayerHitByBullet;
			playerController.PlayerFireRocket -= PlayerFireRocket;
			playerController.PowerUpPlayerInvincible -= PlayerInvincibleEffect;
			playerController.PlayerDied -= RestartGame;
		}
		
		if(enemyManager) {
			enemyManager.ShowMuzzleFlash -= ShowEnemysMuzzleFlash;
			enemyManager.ShowFlowerMuzzleFlash -= ShowEnemysFlowerMuzzleFlash;
			enemyManager.EnemyHitByBullet -= EnemyHitByBullet;
		}
		
		if(guiController) {
			guiController.Restart -= RestartGame;
		}
		if(gameManager) {
			gameManager.IncreaseScore -= ScoreChangeEvent;
		}
	}//end of OnDisable()

	// Use this for initialization
	private void Start()
	{
		CreateEffects();

	}//end of Start()
	
	/// <summary>
	/// Builds one queue per prefab. An instance without a SpecialEffect component is still
	/// instantiated but never queued, so that pool ends up short. Prefab names must be unique,
	/// because Dictionary.Add throws on a duplicate key.
	/// </summary>
	private void CreateEffects()
	{
		//create the special effect objects in the library
		foreach(GameObject specialEffectPrefab in specialEffectsLibrary) {			
			//create a queue
			specialEffectsQ = new Queue();
			
			//fix for the particle emitters not being setup properly when called upon
			//create the object instances
			for(int i = 0; i < maxNumEffects; ++i) {
				numEffectsCreated++;
				
				specialEffectObj = Instantiate(specialEffectPrefab, offScreenSpawnPos, Quaternion.identity) as GameObject; 
				
				particleEmitterInstance = specialEffectObj.GetComponent<ParticleEmitter>();
				if(particleEmitterInstance) {				
					particleEmitterInstance.enabled = true;
					particleEmitterInstance.emit = false;
				} 
				
				specialEffect = specialEffectObj.GetComponent<SpecialEffect>();
				
				if(specialEffect) {
					specialEffect.SfxIDNum = numEffectsCreated;
					// The manager subscribes to each instance once here, so every later Despawn
					// returns the object to its queue through DespawnEffect.
					specialEffect.DespawnEffect += DespawnEffect;
					specialEffectsQ.Enqueue(specialEffectObj);
				} else {
					Debug.LogError("ERROR: " + "(" + gameObject.name + ") " + "object, " + specialEffectPrefab.name + " in specialEffectsLibrary does not have a SpecialEffect component");
				}
			}//end of for; i
			
			//save the queue in the dictionary
			specialEffectsTable.Add(specialEffectPrefab.name, specialEffectsQ);
		}//end of foreach; specialEffectObj
	}//end of CreateEffects()
	
	/// <summary>
	/// Takes an idle instance of the named type. It logs and returns null when the name is unknown,
	/// when the pool is empty, or when the object lacks a SpecialEffect component. A dequeued
	/// object without the component is not put back.
	/// </summary>
	private SpecialEffect GetSpecialEffect(string effectName)
	{
		if(specialEffectsTable.ContainsKey(effectName)) {
			specialEffectsQ	= specialEffectsTable[effectName];
			if(specialEffectsQ.Count > 0) {
				specialEffectObj = specialEffectsQ.Dequeue() as GameObject; 
				specialEffect = specialEffectObj.GetComponent<SpecialEffect>();
				if(specialEffect) {
					return specialEffect;
				} else {
					Debug.LogError("ERROR: (" + gameObject.name + ") special effect, " + effectName + ", special effect library does not have SpecialEffect component");
				}
			} else {
				Debug.LogWarning("WARNING: trying to spawn special effect, " + effectName + ", but not enough available.");
			}
		} else {
			Debug.LogError("ERROR: (" + gameObject.name + ") requesting a special effect, " + effectName +", not " + 
				"in the special effect library");
		}
		return null;
	}//end of GetSpecialEffect()
	
	
	/// <summary>
	/// Positions and rotates the pooled instance before Spawn activates it. On success, both the
	/// out parameter and the specialEffect field hold the instance; on failure, the out parameter
	/// is null.
	/// </summary>
	private void SpawnEffect(string effectName, Vector3 location, Quaternion orientation, out SpecialEffect specialEfct)
	{
		specialEffect = GetSpecialEffect(effectName);
		if(specialEffect) {
			specialEffect.transform.position = location;	
			specialEffect.transform.rotation = orientation;
			specialEffect.Spawn();
			specialEfct = specialEffect;
			
			// A duplicate ID means the instance is already recorded; the warning lists every live
			// entry, and the effect still plays without a new table entry.
			if(!liveEffectTable.ContainsKey(specialEffect.SfxIDNum)) {
				liveEffectTable.Add(specialEfct.SfxIDNum, specialEfct);
			} else {
				Debug.LogWarning("ERROR: Trying to add a SpecialEffect, " + specialEffect.name + " with the ID num, " 
					+ specialEffect.SfxIDNum.ToString() + " to the liveEffectTable but it already contains an entry for that id num.");
				
				foreach(KeyValuePair<int, SpecialEffect> pair in liveEffectTable) {
					Debug.LogWarning("Entry[" + pair.Key.ToString() + "] = " + pair.Value.name.ToString());
				}
			}
		} else {
			specialEfct = null;
		}
	}//end of SpawnEffect()
	
	/// <summary>
	/// Parents the effect to the given transform after placing it at that transform's position, so
	/// it follows that object; DespawnEffect clears the parent when the effect returns to the pool.
	/// </summary>
	private void SpawnEffect(string effectName, Transform transformToParent, Quaternion orientation, out SpecialEffect specialEfct)
	{
		SpawnEffect(effectName, transformToParent.position, orientation, out specialEfct);
		if(specialEfct) {
			specialEfct.transform.parent = transformToParent;
		}
	}//end of SpawnEffect()

	private void ShowPlayersMuzzleFlash(Transform effectTransform)
	{
		///////////////////////
		//Play the player's effect
		tempVector3.x = 0;
		tempVector3.y = 0;
		tempVector3.z = 0;
		SpawnEffect(muzzleFlash, effectTransform, playerMuzzleOrientation, out specialEffect);
	}
	
	/// <summary>
	/// Spawns the flower flash, the large one in the main menu, parented to the muzzle. Leaves are
	/// spawned at the muzzle position without a parent, so they stay where they were fired. In any
	/// other game state nothing spawns.
	/// </summary>
	private void ShowPlayersFlowerMuzzleFlash(Transform effectTransform)
	{
		//////////////////
		//Player Effects
		if(Managers.GameStateMgr.State is GamePlayState) {
			SpawnEffect(flowerMeshMuzzleFlash, effectTransform, Quaternion.LookRotation(effectTransform.forward), out specialEffect);
			SpawnEffect(leavesPlayer, effectTransform.position, Quaternion.LookRotation(effectTransform.forward), out specialEffect);
			
		} else if(Managers.GameStateMgr.State is MainMenuState) {
			SpawnEffect(flowerMeshMuzzleLargeFlash, effectTransform, Quaternion.LookRotation(effectTransform.forward), out specialEffect);
			SpawnEffect(leavesPlayer, effectTransform.position, Quaternion.LookRotation(effectTransform.forward), out specialEffect);
		}
	}
	
	private void ShowEnemysMuzzleFlash(Transform effectTransform)
	{
		///////////////////////
		//Play the enemies effect
		tempVector3 = effectTransform.position;
		// These are offsets from the enemy's origin: an enemy at (10, 0, 0) gets its flash at
		// (8.5, 1.2, -0.1).
		tempVector3.x += -1.5f;
		tempVector3.y += 1.2f;
		tempVector3.z += -0.1f;		
		SpawnEffect(muzzleFlash, tempVector3, enemyMuzzleOrientation, out specialEffect);
	}

	private void ShowEnemysFlowerMuzzleFlash(Transform effectTransform)
	{
		////////////////////
		//Enemy Effects
		tempVector3 = effectTransform.position;
		// For example, an enemy at (10, 0, 0) gives (8.75, 1.2, -0.1) for both the flash and the
		// leaves.
		tempVector3.x += -1.25f;
		tempVector3.y += 1.2f;
		tempVector3.z += -0.1f;		
		SpawnEffect(flowerMeshMuzzleFlash, tempVector3, enemyOrientation, out specialEffect);
		SpawnEffect(leavesEnemy, tempVector3, enemyOrientation, out specialEffect);
	}
	
	private void PlayerHitByBullet()
	{
		// Needs playerTransform and playerController from OnEnable; with the player at (0, 0, 0),
		// the petals appear at (2, 1.1, 0).
		tempVector3 = playerTransform.position;
		tempVector3.x += 2;
		tempVector3.y += 1.1f;
		
		if(playerController.FlowerPowerTier > 0) {
			SpawnEffect(petalsPlayer, tempVector3, playerOrientation, out specialEffect);
		} else {
			SpawnEffect(petalsPlayer, tempVector3, playerOrientation, out specialEffect);
		}
	}
	
	private void EnemyHitByBullet(GameObject enemy)
	{
		tempVector3 = enemy.transform.position;
		tempVector3.x += -0.25f;
		tempVector3.y += 1.2f;
		
		if(playerController.FlowerPowerTier > 0) {
			SpawnEffect(petalsEnemy, tempVector3, playerOrientation, out specialEffect);
		} else {
			SpawnEffect(petalsEnemy, tempVector3, playerOrientation, out specialEffect);
		}
	}
	
	private void PlayerFireRocket(Transform parentTransform)
	{
		SpawnEffect(rocketStream, parentTransform, Quaternion.LookRotation(parentTransform.forward), out specialEffect);
	}
	
	private void PlayerInvincibleEffect(float lifeTime, Transform effectTransform)
	{
		SpawnEffect(invincibilityEffect, effectTransform, identityQuaternion, out specialEffect);
	}
	
	/// <summary>
	/// Handles each instance's DespawnEffect event. It unparents the object and resets its
	/// transform so a reused instance starts clean, removes its ID from the live table, then queues
	/// it again under its prefab name.
	/// </summary>
	private void DespawnEffect(GameObject effectGO)
	{
		effectGO.transform.parent = null;	
		effectGO.transform.rotation = Quaternion.identity;
		effectGO.transform.position = offScreenSpawnPos;

		//add effect back to the special effect queue
		SpecialEffect specialEffectInstance = effectGO.GetComponent<SpecialEffect>();
		
		liveEffectTable.Remove(specialEffectInstance.SfxIDNum);
		
		//get the special effect type for the queue
		tempString = effectGO.name;
		// Instantiate names copies with a seven-character '(Clone)' suffix; e.g.
		// 'pMuzzleFlash(Clone)' becomes 'pMuzzleFlash', the key used in CreateEffects.
		if(tempString.EndsWith("(Clone)")) {
			tempString = tempString.Remove(tempString.Length-7, 7);
		}
		
		//check to see if it exists in the special effect table
		if(specialEffectsTable.ContainsKey(tempString)) {
			specialEffectsQ	= specialEffectsTable[tempString];
			specialEffectsQ.Enqueue(effectGO);
		} else {
			Debug.LogError("ERROR: " + "(" + gameObject.name + ") trying to despawn a special effect, " + tempString + ", not in the special effect library");
		}
	}//end of DespawnEffect()
	
	/// <summary>
	/// Spawns the score text at the fixed point (-12, 0, 0), then sets its text and color on the
	/// SpriteText component.
	/// </summary>
	private void ScoreChangeEvent(int amount, Vector3 location)
	{
		tempVector3.x = -12.00f;
		tempVector3.y = 0.00f;
		tempVector3.z = 0.00f;
		
		//show the score change effect
		SpecialEffect specialEffect;
		SpawnEffect(scoreChangeEffect, tempVector3, Quaternion.identity, out specialEffect);
		if(specialEffect) {
			spriteText = specialEffect.GetComponent<SpriteText>();
			if(spriteText) {
				//update the sprite text
				if(amount > -1) {
					// Zero counts as positive: 0 shows '+0', while -5 shows '-5' because ToString
					// supplies the minus sign.
					spriteText.Text = "+" + amount.ToString();
					spriteText.SetColor(scoreChangePositive);
				} else {
					spriteText.Text = amount.ToString();
					spriteText.SetColor(scoreChangeNegative);
				}
			}
		}
	}//end of ScoreChangeEvent()
	
	/// <summary>
	/// Copies the live effects into a list first, because each Despawn raises DespawnEffect, which
	/// removes the entry from liveEffectTable, and changing a Dictionary during its enumeration
	/// throws.
	/// </summary>
	private void RestartGame()
	{
		//despawn all special effects
		ArrayList specialEffectList = new ArrayList();
		foreach(KeyValuePair<int, SpecialEffect> pair in liveEffectTable) {
			specialEffectList.Add(pair.Value);
		}

		foreach(SpecialEffect sfx in specialEffectList) {
			sfx.Despawn();
		}
	}
	
	
}//end of Effects Manager Class

/*
 * Keeps a fixed pool of enemy objects, created in Start at an off-screen position and held in a
 * queue until a level asks for one. During gameplay, OnLevelWasLoaded subscribes to the
 * PlatformManager's enemy requests and the GUIController's restart. Each request takes an enemy
 * from the queue, moves it into place, and records it in a table keyed by its ID. When an enemy
 * dies or despawns, it is moved off screen, removed from the table and put back in the queue. Each
 * enemy's shot, hit and kill events are raised again as this manager's events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	public GameObject pEnemy;
	public GameObject pPlatformManager;

	/// <summary>
	/// This is both the number of enemies created in Start and the live-count limit checked in
	/// SpawnEnemy; with 0, no enemies exist and spawn requests return quietly.
	/// </summary>
	public int maxNumEnemies = 3;
	public float offsetSpawnDistance = 10.0f;
	public float spawnInterval = 4.0f;

	//##############Enemy Position Variables####################
	private Vector3 offScreenSpawnPos = new Vector3(-40.0f, -40.0f, 0.0f);
	//##############Enemy Tracking Variables###################
	private Queue<GameObject> freeEnemiesQ = new Queue<GameObject>();		// holds the list of available enemies to be spawned
	/// <summary>
	/// Keys are the EnemyIDNum values set in CreateEnemy (1, 2, 3 …), so each pooled enemy has its
	/// own key.
	/// </summary>
	private Dictionary<int, GameObject> liveEnemyTable = new Dictionary<int, GameObject>();		// holds the list of enemies that are currently spawned
	/// <summary>
	/// Counter that supplies each new enemy's ID; it is incremented before use, so the first ID is
	/// 1.
	/// </summary>
	private int numEnemiesCreated = 0;

	//##############EnemyManager Delegates & Events###################
	public delegate void EnemyManagerEventHandler<T>(T arg);
	public event EnemyManagerEventHandler<GameObject> EnemyShoots;
	public event EnemyManagerEventHandler<Transform> ShowMuzzleFlash;
	public event EnemyManagerEventHandler<Transform> ShowFlowerMuzzleFlash;
	public event EnemyManagerEventHandler<GameObject> EnemyHitByBullet;
	public delegate void EnemyManagerEventHandler<T, U>(T arg1, U arg2);
	public event EnemyManagerEventHandler<int, Vector3> EnemyWasKilled;

	/// <summary>
	/// Scratch references shared by all handlers; enemyController is reassigned by almost every
	/// method, so it holds whichever enemy was handled last.
	/// </summary>
	private GameObject enemy;
	private EnemyController enemyController;
	private PlatformManager platformManager;
	private Vector3 tempVector3;
	private GUIController guiController;

	/// <summary>
	/// Every instantiated enemy is turned -90 degrees about Y.
	/// </summary>
	private Quaternion enemyRotation = Quaternion.Euler(new Vector3(0, -90, 0));

	void Start() {
		for (int i = 0; i < maxNumEnemies; i++) {
			CreateEnemy();
		}
	}
	
	/// <summary>
	/// Subscriptions are made only when the game state is GamePlayState; the platform manager is
	/// found by the prefab reference's name, so the scene object must share that name.
	/// </summary>
	void OnLevelWasLoaded() {
		if (Managers.GameStateMgr.State is GamePlayState) {
			GameObject tempGO = GameObject.Find(pPlatformManager.name);
			if (tempGO != null) {
				platformManager = tempGO.GetComponent<PlatformManager>();
				if (platformManager != null) {
					platformManager.RequestEnemy += EnemyRequested;
				} else {
					Debug.LogError("ERROR: (" + gameObject.name + ") failed to find PlatformManager component");
				}
			}
			
			GameObject guiControllerObj = GameObject.Find("pGUIController");
			if (guiControllerObj != null) {
				guiController = guiControllerObj.GetComponent<GUIController>();
				if (guiController != null) {
					guiController.Restart += RestartGame;
				} else {
					Debug.LogError("ERROR: (" + gameObject.name + ") failed to find GUIController component");
				}
			}
		}
	}
	
	/// <summary>
	/// Unsubscribes from both managers and from every pooled enemy, queued or live, so no event
	/// keeps calling into this disabled component.
	/// </summary>
	void OnDisable() {
		if (platformManager != null) {
			platformManager.RequestEnemy -= EnemyRequested;
		}
		
		if (guiController != null) {
			guiController.Restart -= RestartGame;
		}
		
		foreach (GameObject theChar in freeEnemiesQ) {
			if (theChar != null) {
				enemyController = theChar.GetComponent<EnemyController>();
				if (enemyController != null) {
					enemyController.EnemyDied -= EnemyDied;
					enemyController.EnemyShoot -= EnemyShot;
					enemyController.EnemyWasShot -= EnemyWasShot;
					enemyController.EnemyDespawn -= EnemyDespawn;
				}
			}
		}
		
		foreach (KeyValuePair<int, GameObject> aKV in liveEnemyTable) {
			if (aKV.Value != null) {
				enemyController = aKV.Value.GetComponent<EnemyController>();
				if (enemyController != null) {
					enemyController.EnemyDied -= EnemyDied;
					enemyController.EnemyShoot -= EnemyShot;
					enemyController.EnemyWasShot -= EnemyWasShot;
					enemyController.EnemyDespawn -= EnemyDespawn;
				}
			}
		}
	}
	
	/// <summary>
	/// Every instance is queued, but only one with an EnemyController gets an ID and handler
	/// subscriptions.
	/// </summary>
	void CreateEnemy() {
		enemy = (GameObject)Instantiate(pEnemy, offScreenSpawnPos, enemyRotation);
		enemyController = enemy.GetComponent<EnemyController>();
		if (enemyController != null) {
			numEnemiesCreated++;
			enemyController.EnemyIDNum = numEnemiesCreated;
			enemyController.EnemyDied += EnemyDied;
			enemyController.EnemyShoot += EnemyShot;
			enemyController.EnemyWasShot += EnemyWasShot;
			enemyController.EnemyDespawn += EnemyDespawn;
		}

		freeEnemiesQ.Enqueue(enemy);
	}		
			
	/// <summary>
	/// Example with maxNumEnemies 3: after three spawns the queue is empty, so a fourth request
	/// fails the check and logs an error, because maxNumEnemies is not 0.
	/// </summary>
	void SpawnEnemy(Vector3 location) {	
		if (liveEnemyTable.Count <= maxNumEnemies && freeEnemiesQ.Count > 0) {
			enemy = freeEnemiesQ.Dequeue();
			enemy.transform.position = location;

			enemyController = (EnemyController)enemy.GetComponent (typeof(EnemyController));

			if (enemyController != null) {
				enemyController.Spawn();
				
				// Add throws on a repeated key; this holds because an enemy is either queued or
				// live, never both.
				liveEnemyTable.Add(enemyController.EnemyIDNum, enemy);
			} else {
				Debug.LogError("ERROR: (" + gameObject.name + ") failed to find the EnemyController");
		}
	} else if (maxNumEnemies == 0) {
		return;
	} else {
		Debug.LogError("Error: (" + gameObject.name + ") freeEnemiesQ out of available enemies");
		}
	}
	
	void EnemyRequested(Vector3 location) {
		SpawnEnemy(location);
	}
	
	/// <summary>
	/// The kill event is raised before the enemy moves off screen, so listeners receive the
	/// position where it died.
	/// </summary>
	void EnemyDied(GameObject deadEnemy) {
		enemyController = (EnemyController)deadEnemy.GetComponent (typeof(EnemyController));
		
		OnEnemyWasKilled(enemyController.scoreValue, deadEnemy.transform.position);
		
		deadEnemy.transform.position = offScreenSpawnPos;
		
		if (liveEnemyTable.ContainsKey(enemyController.EnemyIDNum)) {
			liveEnemyTable.Remove(enemyController.EnemyIDNum);
		} else {
			Debug.LogError("ERROR: " + gameObject.name + ") EnemyDied and liveEnemyTable doesn't contain enemyIDNum (" + enemyController.EnemyIDNum.ToString() + ")");
		}
		
		if (!freeEnemiesQ.Contains(deadEnemy)) {
			freeEnemiesQ.Enqueue(deadEnemy);
		}
	}
	
	/// <summary>
	/// Works like EnemyDied but without a kill event; the Contains check stops an enemy already in
	/// the queue from being queued twice.
	/// </summary>
	void EnemyDespawn(GameObject sender) {
		sender.transform.position = offScreenSpawnPos;
		
		enemyController = sender.GetComponent<EnemyController>();
		
		if (liveEnemyTable.ContainsKey(enemyController.EnemyIDNum)) {
			liveEnemyTable.Remove(enemyController.EnemyIDNum);
		} else {
			Debug.LogError("ERROR: " + gameObject.name + ") EnemyDespawn and liveEnemyTable doesn't contain enemyIDNum (" + enemyController.EnemyIDNum.ToString() + ")");
		}
		
		if (!freeEnemiesQ.Contains(sender)) {
			freeEnemiesQ.Enqueue(sender);
		}
	}

	/// <summary>
	/// A flower-power tier above 0 selects the flower muzzle flash instead of the normal one.
	/// </summary>
	void EnemyShot(GameObject shootingEnemy) {
		OnEnemyShoots(shootingEnemy);
		if (GameManager.instance.CurrentFlowerPowerTier > 0) {
			OnShowFlowerMuzzleFlash(shootingEnemy.transform);
		} else {
			OnShowMuzzleFlash(shootingEnemy.transform);
		}
	}
	
	void EnemyWasShot(GameObject shotEnemy) {
		OnEnemyHitByBullet(shotEnemy);
	}
	
	/// <summary>
	/// Live enemies are copied to a list first, so the table is not being enumerated if
	/// EnemyDespawn, raised from Despawn, removes entries from it.
	/// </summary>
	void RestartGame() {
		ArrayList tempArray = new ArrayList();
		
		foreach (KeyValuePair<int, GameObject> aKV in liveEnemyTable) {
			tempArray.Add(aKV.Value);
		}
		
		foreach (GameObject theChar in tempArray) {
			EnemyController tempEC = theChar.GetComponent<EnemyController>();
			tempEC.Despawn();
		}
	}
	
	/// <summary>
	/// Each On… method checks for subscribers first, because raising an event with no handlers
	/// would throw.
	/// </summary>
	protected virtual void OnEnemyShoots (GameObject sender) {
		if (EnemyShoots != null) {
			EnemyShoots(sender);
		}
	}
	
	protected virtual void OnShowMuzzleFlash(Transform theTransform) {
		if (ShowMuzzleFlash != null) {
			ShowMuzzleFlash(theTransform);
		}
	}
	protected virtual void OnShowFlowerMuzzleFlash(Transform theTransform) {
		if (ShowFlowerMuzzleFlash != null) {
			ShowFlowerMuzzleFlash(theTransform);
		}
	}
	
	protected virtual void OnEnemyWasKilled (int pointValue, Vector3 location) {
		if (EnemyWasKilled != null) {
			EnemyWasKilled(pointValue, location);
		}
	}
	
	protected virtual void OnEnemyHitByBullet (GameObject sender) {
		if (EnemyHitByBullet != null) {
			EnemyHitByBullet(sender);
		}
	}
}

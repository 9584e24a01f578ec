using UnityEngine;
using System.Collections;                 // so we can access Queue
using System.Collections.Generic;  // so we can use List< >

// this object spawns a bullet pool;
// it listens for player and enemy shots, 
// and spawns bullets out of that pool;
// bullets tell it when they're offScreen, 
// then it pools the bullets again.
public class WeaponManager : MonoBehaviour {
#region Fields
  public GameObject				pPlayerBullet		= null;
	public GameObject				pEnemyBullet		= null;
	
	public GameObject      	pGUIController		= null;
	
	public int						maxNumBullets;
	
	public GameObject				pEnemyManager		= null;
	
	private GameObject 		bulletObj = null; 				// temporary reference to a bullet used in ReuseBullet(); this will get changed a lot
	private GameObject     playerObj 		= null;  	// player ref
  private GameObject     GUIControllerObj 	= null;

	private int numBulletsCreated = 0;					// used to know when to stop populating the bullet pool
	
	// where all off screen bullets live until they are activated by a gun
	private Vector3 offScreenSpawnPos = new Vector3(0, -20, 0);
	
  private Queue freePlayerBulletsQ = new Queue();
  private Queue freeEnemyBulletsQ = new Queue();
	
	private Quaternion playerBulletOrientation = Quaternion.Euler(0,90,0);
	private Quaternion enemyBulletOrientation = Quaternion.Euler(0,-90,0);
	
	
  private Queue bulletQueue;                // this variable is loaded with a pool from either freePlayerBulletsQ or freeEnemyBulletsQ
    
  private Bullet bullet;

	private Vector3 		tempVector3;  // temp storage; saves allocations to heap
	
  private PlayerController playerController 	= null;  // player ref player controller
  
	private EnemyManager	   enemyManager			= null;  // reference to the object that manages enemies

  private EnemyController  enemyController		= null;  // enemyController handling attacks

#endregion

#region Methods
	
  // Initializes all the bullet pools
  void Start ()
  {
    // The player pool size is fixed here; when it runs out, SpawnBullet returns without firing.
    for (int i = 0; i < maxNumBullets; i++)              // spawn the Player Bullets
      CreateBullet(BULLETTYPE.PLAYERBULLET);

    // Only three enemy bullets are pooled, so at most three can be in flight; further enemy shots
    // are dropped.
    for (int i = 0; i < 3; i++)                          // spawn the Enemy Bullets
			CreateBullet(BULLETTYPE.ENEMYBULLET);

    // Get Player GameObject Reference for later
    playerObj = GameObject.FindWithTag("Player");
    if (playerObj == null) {
      Debug.LogError("ERROR: (" + name + ") failed to find Player object");
      return;
    }

    // Get Player component reference
    playerController = (PlayerController)playerObj.GetComponent(typeof(PlayerController));
    if (playerController != null) {
      playerController = playerObj.GetComponent<PlayerController>();
      if (playerController != null)
        playerController.PlayerShoots += PlayerShoots;
    } else
      Debug.LogError("ERROR: (" + name + ") failed to find PlayerController component");
  }
	
  void OnEnable() {
    // find it, get a reference, or return
    GameObject enemyManagerObj = GameObject.Find(pEnemyManager.name);
		if(enemyManagerObj != null) {
			enemyManager = enemyManagerObj.GetComponent<EnemyManager>();
			if(enemyManager != null)
				enemyManager.EnemyShoots += EnemyShoots;
		} else
			Debug.LogError("ERROR: (" + name + ") failed to find EnemyManager - " + pEnemyManager.name);
		
	}
	
	void OnDisable() {
    // stop listening if you leave
    if(enemyManager != null)
			enemyManager.EnemyShoots -= EnemyShoots;

	}
	
	void OnDestroy() {
    // the player subscription is made once, in Start
    if(playerController != null)
      playerController.PlayerShoots -= PlayerShoots;
	}
	
  // instantiates a bullet of passed in type and puts bullet into the corresponding pool Queue
  private void CreateBullet(BULLETTYPE typeOfBullet) {
    if (typeOfBullet == BULLETTYPE.PLAYERBULLET)
			bulletObj = (GameObject) Object.Instantiate(pPlayerBullet, offScreenSpawnPos, Quaternion.identity);
    else
			bulletObj = (GameObject) Object.Instantiate(pEnemyBullet, offScreenSpawnPos, Quaternion.identity);

		// Pooled bullets stay inactive below the play area until SpawnBullet takes them.
		bulletObj.active = false;

    // Get a component reference so we can get the Bullet and assign it's type
		bullet = (Bullet)bulletObj.GetComponent(typeof(Bullet));
    
		if(bullet != null) {
		  numBulletsCreated++;
			// Subscribing here means every pooled bullet returns itself through ReuseBullet when
			// it expires.
			bullet.BulletOffScreen += ReuseBullet; // add the listener ref
			bullet.BulletType = typeOfBullet;
		}
    // The requested type picks the queue, so a prefab lacking a Bullet component is pooled too.
    if (typeOfBullet == BULLETTYPE.PLAYERBULLET)
      freePlayerBulletsQ.Enqueue(bulletObj);
    else
      freeEnemyBulletsQ.Enqueue(bulletObj);

  }

  // pulls a bullet off the pool Queue and turns it on, 
	// moves it to the spawn loc, 
	// and sets speed and max distance
	private void SpawnBullet(BULLETTYPE bulletType, Vector3 location, Quaternion rotation, float speed, float maxDistance) {


    // move out if there's no bullets left
    if (bulletType == BULLETTYPE.PLAYERBULLET) {
      if (freePlayerBulletsQ.Count < 1)
        return;
      bulletQueue = freePlayerBulletsQ;
    } else {
      if (freeEnemyBulletsQ.Count < 1)
        return;
      bulletQueue = freeEnemyBulletsQ;
    }

    bulletObj = (GameObject) bulletQueue.Dequeue();                    // pull a bullet off the head of the queue
		
		// Resetting first keeps the applied rotation absolute, not added to whatever the bullet
		// kept from earlier use.
		bulletObj.transform.rotation = Quaternion.identity; // clear the rotation
		bulletObj.transform.Rotate(rotation.eulerAngles);
		
    bulletObj.transform.position = location;
    // Activates before Spawn so the bullet starts its lifetime as an active object.
    bulletObj.active = true;                 // activate the bulletObj

    // Get a component reference so we can modify the Bullet
    bullet = (Bullet)bulletObj.GetComponentInChildren(typeof(Bullet));  
    if (bullet != null)
      bullet.Spawn(speed, maxDistance);
    else
      Debug.LogError("ERROR: (" + name + ") failed to find the Bullet component");
  }

  // is called when a bullet has left the visible area
  void ReuseBullet(GameObject deadBullet) {
    // Deactivating and moving it off screen puts it back in the same state as a freshly created
    // bullet.
    deadBullet.active = false;
    deadBullet.transform.position = offScreenSpawnPos;
    
		bullet = (Bullet)deadBullet.GetComponent(typeof(Bullet));
    // BulletType picks the queue, so a bullet always goes back to the pool it was created for.
    if (bullet.BulletType == BULLETTYPE.PLAYERBULLET)
      freePlayerBulletsQ.Enqueue(deadBullet);
    else
      freeEnemyBulletsQ.Enqueue(deadBullet);
  }

  #region Player Shoots

  // called by PlayerController
  public void PlayerShoots(Transform barrelEndTransform) {

    // The barrel transform argument is not used; the position comes from the player controller
    // instead.
    tempVector3 = playerController.PlayersBarrelTransform.position;
    // Offsets 1.75 on x so the bullet does not appear inside the player.
    tempVector3.x += 1.75f;                                      // push out of the player

    // Spawn A Player Bullet
    SpawnBullet(BULLETTYPE.PLAYERBULLET, tempVector3, playerBulletOrientation, playerController.bulletSpeed, playerController.bulletMaxDistance);
  }

  #endregion

  #region Enemy Shoots

  // called by EnemyManager
  public void EnemyShoots(GameObject sender) {

    // check if player is still alive
    if (playerController.IsAlive) {
      tempVector3 = sender.transform.position;
      // Example: an enemy at (10, 0, 0) fires from (9, 1.2, 0), in front of it and raised.
      tempVector3.x -= 1;
      tempVector3.y += 1.2f;

      enemyController = sender.GetComponent(typeof(EnemyController)) as EnemyController;
      if (enemyController != null)
        SpawnBullet(BULLETTYPE.ENEMYBULLET, tempVector3, enemyBulletOrientation, enemyController.bulletSpeed, enemyController.maxBulletDistance);
      else
        Debug.LogError("ERROR: (" + name + ") failed to find sender's EnemyController");
    }
  }

  #endregion
#endregion     // end of Methods region
} // end of class

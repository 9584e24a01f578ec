using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy that shoots at most once per spawn, despawns when out of range or off the game state, and
/// reports shot kills to Flurry.
/// </summary>
public class EnemyController : MonoBehaviour
{
	public delegate void EnemyEventHandler<T>(T args);
	public event EnemyEventHandler<GameObject> EnemyDied;			//event that gets fired when enemy is shot by player
	public event EnemyEventHandler<GameObject> EnemyDespawn;		//event that gets fired when enemy is at off screen position
	public event EnemyEventHandler<GameObject> EnemyShoot;			//event that gets fired when enemy gets ready to shoot
	public event EnemyEventHandler<GameObject> EnemyWasShot;		//event that gets fired when enemy gets hit by a bullet
	
	public float minShootTime = 1f;
	public float maxShootTime = 3f;
	public bool canShoot = true;									//Is this enemy able to shoot bullets?
	public float bulletSpeed = 2f;									//speed of the bullet that this enemy shoots
	public float maxBulletDistance = 10;							//distance the bullet allowed to travel before being deactivated
	public float maxShootDistance = 28;								//if the player crosses the enemy by a certain distance, the enemy will shoot
	public int scoreValue = 1;										//score value for shooting this enemy
	public float enemyWakeUpDelay = 0.1f;							//time to wait until waking up the enemy

	private float shootingInterval = 2.0f;							//shooting interval of the enemy
	private bool isAlive;											//determines whether to run the frame loop
	private bool isAbleToMove;										//determines whether the enemy is able to move or not
	
	//Local Variables 
	private PlayerController playerController;						//returns feedback from the player shooting power ups
	private int enemyIDNum;											//Used by the enemy manager keeping track of enemies spawned
	private bool hasShotOnce;										//bool to check if enemy has shot once since being spawned
	private CharacterController controller;							//used later on to optimize the movement in World Space
	private Bullet bullet;											//bullet that hit enemy
	private float timer;											//timer for the enemies shooting
	private Transform myTransform;
	private Transform playerTransform;
	private Animation myAnimation;
	private string standString = "Enemy@standing";
	private string standShootString = "Enemy@standingShoot";
	private string standDeathString = "Enemy@standingDeath";
	private Dictionary<string, string> eventParameters = new Dictionary<string, string>();
	private WaitForSeconds waitForSeconds;
	private Collider myCollider;									//for disabling the collider when the player collides with this enemy
	
	public int EnemyIDNum {
		get {
			return enemyIDNum;
		}
		set {
			enemyIDNum = value;
		}
	}
	
	public bool IsAbleToMove {
		get {
			return isAbleToMove;
		}
		set {
			isAbleToMove = value;
		}
	}
	
	public bool IsAlive {
		get {
			return isAlive;
		}
	}
	
	public void Spawn()
	{
		myCollider.enabled = true;
		isAlive = true;
		IsAbleToMove = true;
		hasShotOnce = false;
		myAnimation.Play(standString, PlayMode.StopAll);
		StartCoroutine(WakeUp());
	}//end of Spawn();
	
	public void Despawn()
	{
		if(myAnimation != null) {
			// Stops all clips and cross-fades to the shoot clip with zero fade, which resets the
			// pose for reuse.
			myAnimation.CrossFade(standShootString, 0.0f, PlayMode.StopAll);
		}
		
		isAlive = false;
		IsAbleToMove = false;
		OnEnemyDespawn();
	}//end of Despawn()
	
	public void Kill()
	{
		StartCoroutine(Destroy());
	}//end of Kill()
	
	public void CollidedWithPlayer()
	{
		myCollider.enabled = false;
	}//end of CollidedWithPlayer()
	
	private void Awake()
	{
		myTransform = gameObject.transform;
		myAnimation = GetComponentInChildren<Animation>();
		// Built once from the value at Awake; later changes to enemyWakeUpDelay do not change the
		// poll period.
		waitForSeconds = new WaitForSeconds(enemyWakeUpDelay);
		myCollider = myTransform.collider;
		
		ConfigureAnimations();
		
		GameObject playerObj = GameObject.FindWithTag("Player");
		if(playerObj) {
			playerTransform = playerObj.GetComponent<Transform>();
		}
		
		// The first shot can come no earlier than shootingInterval after Awake, not after Spawn.
		timer = Time.time + shootingInterval;
	}//end of Awake()
	
	private IEnumerator WakeUp()
	{
		// Polls every enemyWakeUpDelay seconds instead of each frame.
		while(isAlive) {
			//check current game state
			if(Managers.GameStateMgr.State is GamePlayState) {
				FrameWakeUp();
				yield return waitForSeconds;
			} else {
				//not the right game state, so despawn
				Despawn();
				yield break;
			}
		}
	}//end of WakeUp()
	
	
	private void FrameWakeUp()
	{
			//check current game state
			if(GameManager.instance.CurrentGameState == GAMESTATE.GAME) {
				// The shoot and off-screen checks only run once the timer has passed.
				if(Time.time > timer) {
					if(canShoot && GameManager.instance.IsPlayerAlive) {
						// Fires once the enemy is within maxShootDistance ahead of the player;
						// hasShotOnce limits it to one shot per spawn.
						if(myTransform.position.x < (playerTransform.position.x + maxShootDistance) && !hasShotOnce) {
							OnEnemyShoot();
							Managers.SoundMgr.PlaySFX(2);
							hasShotOnce = true;
							shootingInterval = UnityEngine.Random.Range(minShootTime, maxShootTime);
							timer = Time.time + shootingInterval;
						}
					}
					
					// Despawns once it is 4 units behind the player or has fallen below y = -10.
					if(myTransform.position.x < (playerTransform.position.x + -4)) {
						Despawn();
					} else if (myTransform.position.y < -10){
						Despawn();
					}
				}
			} else {
				// While not in GAME the deadline is pushed back by each poll so paused time does
				// not count toward the shot.
				timer += enemyWakeUpDelay;
			}
	}//end of FrameWakeUp()
	
	private IEnumerator Destroy()
	{
		myCollider.enabled = false;
		isAlive = false;
		IsAbleToMove = false;
		myAnimation.CrossFade(standDeathString);
		// Gives the death clip a second to play before EnemyDied is raised.
		yield return new WaitForSeconds(1.0f);
		OnEnemyDied();
	}//end of Destroy()
	
	private void ConfigureAnimations()
	{
		// Shoot and death clips sit on a higher layer so they override standing.
		myAnimation[standString].layer = 1;
		myAnimation[standShootString].layer = 2;
		myAnimation[standDeathString].layer = 2;
		
		myAnimation[standString].wrapMode = WrapMode.ClampForever;
		myAnimation[standDeathString].wrapMode = WrapMode.ClampForever;
		
		myAnimation[standShootString].speed = 0.5f;
		myAnimation[standDeathString].speed = 1.0f;
		
		myAnimation.Play(standString);
	}//end of ConfigureAnimations()
	
	private void OnCollisionEnter(Collision collision)
	{
		// The isAlive check keeps a second bullet from killing the same enemy twice.
		if(collision.gameObject.CompareTag("bullet") && isAlive) {
			bullet = collision.gameObject.GetComponent<Bullet>();	
			// Assumes every object tagged "bullet" has a Bullet component.
			bullet.Destroy();
			OnEnemyWasShot();
			Kill();
			
			//Flurry
			eventParameters.Clear();
			eventParameters.Add("EnemyDeathType", "Shot");
			FlurryAndroid.logEvent("g_Enemies Killed", eventParameters, false);
		}
	}//end of OnCollisionEnter()
	
	protected virtual void OnEnemyDespawn()
	{
		//invoke the event if something is listening to it 
		if(EnemyDespawn != null) {
			EnemyDespawn(gameObject);
		}
	}//end of OnEnemyDespawn()
	
	protected virtual void OnEnemyDied()
	{
		//invoke the event if something is listening to it
		if(EnemyDied != null) {
			EnemyDied(gameObject);
		}
	}//end of OnEnemyDied()
	
	protected virtual void OnEnemyWasShot()
	{
		//invoke the event if something is listening to it
		if(EnemyWasShot != null) {
			EnemyWasShot(gameObject);
		}
	}
	
	protected virtual void OnEnemyShoot()
	{
		// Cross-fades to the shoot clip only when the standing clip is enabled.
		if(myAnimation[standString].enabled) {
			myAnimation.CrossFade(standShootString);
		}
		
		//invoke the event if something is listening to it
		if(EnemyShoot != null) {
			EnemyShoot(gameObject);
		}
	}//end of OnEnemyShoot()
	
}//end of EnemyController Class

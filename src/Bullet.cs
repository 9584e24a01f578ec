using UnityEngine;

public class Bullet : MonoBehaviour {
#region Fields
	/// <summary>
	/// Generic handler so the event can pass the bullet's GameObject to listeners.
	/// </summary>
	public delegate void BulletEventHandler<T> (T args);
	public event BulletEventHandler <GameObject> BulletOffScreen;
	
	/// <summary>
	/// Damage this bullet deals per hit.
	/// </summary>
	public int damage = 1;
	
	private BULLETTYPE bulletType;
	
	// flag
	private float actualBulletSpeed;
  private bool  isAlive;                    // flag so Fixed Update knows if the bullet is alive
  private float lifeTimer;                  // used to determine when to turn bullet off
  private float maxLife;                    // number that determines max (max life = distance / velocity)
	
	// misc
	private float actualMaxDistance;
  private CollisionCorrector  collisionCorrector;
  private Transform  myTransform = null;
  private TrailRenderer myTrailRenderer = null;
  private Vector3 tempVector3 = Vector3.zero;

#endregion


#region Properties
  public BULLETTYPE BulletType
  {
    get { return bulletType; }
    set { bulletType = value; }
  }
#endregion

#region Methods

  // Spawns the bullet
	public void Spawn(float speed, float maxDistance) {
    isAlive = true;                        // Fixed Update will move bullet forward

    // turn the CollisionCorrector back on
    // when bullet is spawned -- turned off when despawned
    collisionCorrector.IsOn = true;

    // calc an overriding maxLife for the bullet so it dissapears at the right 
    // position on the right screen, and maintains constant speed.
    maxLife = maxDistance / speed;
    actualBulletSpeed = speed;

    // reset the lifeTimer back to 0 for a newly spawned bullet because it may be a previously used bullet
    lifeTimer = 0;
  }
	
	// called by FixedUpdate()...
	// we're done with this bullet,
	// so reset it's conditions,
	// and update the list or queue it's in
  public void Destroy() {
    // Turns the bullet off before raising the event, so listeners get an already inactive bullet.
    collisionCorrector.IsOn = false;
    isAlive = false;

    if (myTrailRenderer != null)
      myTrailRenderer.enabled = false;

    // This call is what returns the bullet to its pool; without a listener the bullet is never
    // reused.
    OnBulletOffScreen(); // send a message to the listeners with a reference to self
	}
	
	
	#region update methods

  void Awake ()
  {

    myTransform = transform;
		
    // This component is required: Spawn and Destroy use it without a null check.
    collisionCorrector = myTransform.GetComponent<CollisionCorrector>();
    if (collisionCorrector == null)
      Debug.LogError("ERROR: (" + name + " failed to find the CollisionCorrector Component");
		
    // The trail is optional and starts disabled; FixedUpdate turns it on once lifeTimer exceeds
    // the trail time.
    myTrailRenderer = myTransform.GetComponentInChildren<TrailRenderer>();
    if (myTrailRenderer != null)
      myTrailRenderer.enabled = false;
    else
      Debug.LogWarning("WARNING: (" + name + " failed to find the TrailRenderer Component");
  }

	// called once per physics step...
	// moves bullet forward if it's on,
	// pool it if it's off
  void FixedUpdate() {
    // While paused, alive bullets skip this branch, so they neither move nor age toward despawn.
    if (isAlive == true && GameManager.instance.CurrentGameState != GAMESTATE.PAUSE) {
      lifeTimer += Time.fixedDeltaTime;

      // stop bullets if needed
      if (lifeTimer > maxLife) {
        Destroy();
      } else {
        // start up trailrender ONLY when timer > trail length since Unity's 
        // TrailRenderers are buggy; renders more than you want on spawn;
        // specifically when you change the rotation of the gameObject 
        // containing the TrailRenderer
        if (myTrailRenderer != null && myTrailRenderer.enabled == false && lifeTimer > myTrailRenderer.time)
          myTrailRenderer.enabled = true;

			    // The step is along local z, so the spawn rotation decides the world direction of
			    // travel.
			    tempVector3.z = actualBulletSpeed * Time.fixedDeltaTime;
        myTransform.Translate(tempVector3);
      }
    } else if (GameManager.instance.CurrentGameState == GAMESTATE.PAUSE && isAlive == true) { // game is paused, but this bullet is alive			
      // Pushing maxLife forward by the same step as lifeTimer keeps the remaining life unchanged
      // during a pause; e.g. 0.3 left before the pause is still 0.3 left after it.
      maxLife += Time.fixedDeltaTime;
      lifeTimer += Time.fixedDeltaTime;
    }
  }

	#endregion     // end of Unity update region


	// public event that other objects can listen for 
	protected virtual void OnBulletOffScreen( ) {
		if(BulletOffScreen != null) {
			BulletOffScreen( gameObject );
		}
	}

#endregion     // end of Methods region
} // end of class

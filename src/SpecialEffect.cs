/*
 * A poolable effect object that activates itself on Spawn, runs a Life coroutine for maxLife
 * seconds, may blink its renderer near the end, then deactivates and raises DespawnEffect so a
 * listener can reclaim it. Start deactivates the instance and records the particle emitter's
 * original velocities; Despawn restores them and the parameterless Spawn reuses them. Subclasses
 * override Move to animate each frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpecialEffect : MonoBehaviour
{
	public delegate void SpecialEffectEventHandler<T>(T args);
	public event SpecialEffectEventHandler<GameObject> DespawnEffect;		//Despawn() event for EffectsManager script
	
	/// <summary>
	/// When true, Spawn emits a single burst; otherwise emission runs continuously until Despawn
	/// turns it off.
	/// </summary>
	public bool isOneShot;
	public bool blink;
	/// <summary>
	/// Blinking takes up the last blinkTotalTime seconds of maxLife, split into numBlinks equal
	/// slots, each beginning with blinkOffTime seconds with the renderer hidden.
	/// </summary>
	public float blinkTotalTime;
	public float blinkOffTime;
	public float numBlinks;
	
	/// <summary>
	/// Replaced in Start by the particle emitter's maxEnergy when an emitter is present.
	/// </summary>
	public float maxLife = 2f;
	private bool blinkComplete = true;
	
	private int sfxIDNum;
	
	private float lifeTimeTimer = 0;
	private RotatingMovement rotatingMovement;
	private Renderer myRenderer;
	
	private float timePerBlink;
	private int blinksCount;
	private float blinkTime;
	
	private ParticleEmitter myParticleEmitter;
	Vector3 originalParticleWorldVelocity = Vector3.zero;
	Vector3 originalParticleLocalVelocity = Vector3.zero;
	Vector3 originalParticleRandomVelocity = Vector3.zero;
	
	private int numSubEffects;
	
	public float MaxLife {
		get {
			return maxLife;
		}
		set {
			maxLife = value;
		}
	}
	
	public int SfxIDNum {
		get {
			return sfxIDNum;
		}
		set {
			sfxIDNum = value;
		}
	}
	
	public virtual void Despawn()
	{
		//reset all the values back to original
		if(myParticleEmitter != null) {
			myParticleEmitter.worldVelocity = originalParticleWorldVelocity;
			myParticleEmitter.localVelocity = originalParticleLocalVelocity;
			myParticleEmitter.rndVelocity = originalParticleRandomVelocity;	
			myParticleEmitter.emit = false;
		}
		
		if(rotatingMovement != null) {
			rotatingMovement.Spin = false;
		}
		
		// The event fires while the object is still active, so the listener can reset and queue
		// it; the renderer is then re-enabled so a blink in progress does not leave the next spawn
		// hidden.
		OnDespawnEffect();
		myRenderer.enabled = true;
		// Deactivating the GameObject also stops any coroutine running on it.
		gameObject.SetActiveRecursively(false);
	}

	protected virtual void Awake()
	{
		myRenderer = gameObject.GetComponentInChildren<Renderer>();
		if(myRenderer == null) {
			Debug.LogError("ERROR: " + "(" + gameObject.name + ") couldn't find its Renderer component");
		}
		
		//don't destroy this because it will be pooled and used over and over again
		DontDestroyOnLoad(this);
	}//Awake()

	protected virtual void Start()
	{
		rotatingMovement = gameObject.GetComponent<RotatingMovement>();
		myParticleEmitter = gameObject.GetComponent<ParticleEmitter>();
		if(myParticleEmitter != null) {
			maxLife = myParticleEmitter.maxEnergy;
			
			//store the orignial velocities of this effect
			originalParticleWorldVelocity = myParticleEmitter.worldVelocity;
			originalParticleLocalVelocity = myParticleEmitter.localVelocity;
			originalParticleRandomVelocity = myParticleEmitter.rndVelocity;
		}
		gameObject.SetActiveRecursively(false);
	}//end of Start()
	
	public virtual void Spawn()
	{
		Spawn(originalParticleWorldVelocity, originalParticleLocalVelocity, originalParticleRandomVelocity);
	}//end of Spawn()
	
	public virtual void Spawn(Vector3 worldVelocity, Vector3 localVelocity, Vector3 randomVelocity)
	{
		gameObject.SetActiveRecursively(true);
		if(myParticleEmitter != null) {
			myParticleEmitter.worldVelocity = worldVelocity;
			myParticleEmitter.localVelocity = localVelocity;
			myParticleEmitter.rndVelocity = randomVelocity;			
			if(isOneShot) {
				// The float result is truncated; e.g. minEmission 5 and maxEmission 10 could give
				// 7.8 and emit 7 particles.
				numSubEffects = (int) UnityEngine.Random.Range(myParticleEmitter.minEmission, myParticleEmitter.maxEmission);
				myParticleEmitter.Emit(numSubEffects);
			} else {
				myParticleEmitter.emit = true;
			}
		}
		StartCoroutine(Life());
		
		if(rotatingMovement != null) {
			rotatingMovement.Spin = true;
		}
	}//end of Spawn()
	
	protected virtual IEnumerator Life()
	{
		// With maxLife zero or less, the coroutine ends at once and the effect stays active until
		// Despawn is called elsewhere.
		if(maxLife > 0) {
			blinksCount = 0;
			timePerBlink = blinkTotalTime / numBlinks;
			if(timePerBlink < blinkOffTime) {
				Debug.LogError("ERROR: " + "(" + gameObject.name + ") blinkOffTime is too high for the number of blink in the blinkTotalTime");
			}
			
			while(lifeTimeTimer < maxLife) {
				
				// During gameplay the timer stops while the game is paused, but the loop still
				// yields every frame; in other states time always advances.
				if(Managers.GameStateMgr.State is GamePlayState) {
					if(GameManager.instance.CurrentGameState != GAMESTATE.PAUSE) {
						LifePerFrame();
					}
					yield return null;
				} else {
					LifePerFrame();
					yield return null;
				}
			}
			lifeTimeTimer = 0;
			Despawn();
		}
	}//end of Life()
	
	private void LifePerFrame()
	{
		lifeTimeTimer += Time.deltaTime;
		Move();
		
		//handle blinking
		if(blink) {
			// Example: maxLife 2, blinkTotalTime 1 and numBlinks 4 give timePerBlink 0.25, so the
			// renderer hides after 1.0, 1.25, 1.5 and 1.75 s; with blinkOffTime 0.1 it reappears
			// 0.1 s after each.
			if(lifeTimeTimer > maxLife - blinkTotalTime + (blinksCount * timePerBlink)) {
				myRenderer.enabled = false;
				blinksCount++;
				blinkComplete = false;
				blinkTime = lifeTimeTimer + blinkOffTime;
			} else {
				if(lifeTimeTimer > blinkTime && !blinkComplete) {
					myRenderer.enabled = true;
					blinkComplete = true;
				}
			}
		}
	}//end of LifePerFrame()
	
	protected virtual void Move()
	{
	}//end of Move()
	
	protected virtual void OnDespawnEffect()
	{
		//invoke the event if something is listening to it
		if(DespawnEffect != null) {
			DespawnEffect(gameObject);
		}
	}//end of OnDespawnEffect()
}

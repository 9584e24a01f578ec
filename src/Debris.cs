/*
 * Debris is an obstacle that, when touched, raises PlayerHitDebris with itself. It then plays its
 * hit animation forward for half a second, reverses its speed and rewinds it. Start caches the
 * Animation and its hit state for the coroutine and replaces the empty base Start.
 */
using UnityEngine;

public class Debris : Obstacle {
	public float speedChange = -0.25f;
	public float speedChangeDuration = 2.0f;
	
	protected Animation myAnimation;
	protected string animationName = "pDebris@hit";
	
	private AnimationState hitState;
	
	public delegate void DebrisEventHandler<T>(T args);
	public event DebrisEventHandler<GameObject> PlayerHitDebris;
	
	protected override void Start() {
		myAnimation = animation;
		if (myAnimation == null) {
			Debug.LogError("ERROR: (" + gameObject.name + " failed to find the RigidBody Component");
		}
		
		hitState = myAnimation[animationName];
	}
	
	/// <summary>
	/// This override replaces the base behaviour, so PlayerHitObstacle is never raised for debris.
	/// </summary>
	protected override void OnPlayerHitObstacle() {
		if (PlayerHitDebris != null) {
			PlayerHitDebris(gameObject);
		}
		
		StartCoroutine(PlayAndReset());
	}
	
	System.Collections.IEnumerator PlayAndReset() {
		hitState.speed = 1.0f;
        myAnimation.Play(animationName);
		
		yield return new WaitForSeconds(0.5f);
		
		hitState.speed = -1.0f;
		myAnimation.Rewind(animationName);
	}
}

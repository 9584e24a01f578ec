/*
 * A walkway whose child Animation shakes while a Player-tagged collider is inside and plays the
 * break animation when it leaves. After 0.75 seconds the coroutine sets the break speed to -1 and
 * rewinds it, returning the board to its unbroken pose.
 */
using UnityEngine;

public class FragileWalkway : MonoBehaviour {
	public delegate void PitEventHandler<T>(T args);
	public event PitEventHandler<GameObject> PlayerHitPit;
	
	private Animation boardAnimation;
	private AnimationState breakState;
	
	private string shakeAnimationName = "Board@shake";
	private string breakAnimationName = "Board@break";
	
	void Start() {
		boardAnimation = GetComponentInChildren<Animation>();
		if (boardAnimation == null) {
			Debug.LogError("ERROR: (" + gameObject.name + " failed to find the child's Animation");
		}
		
		breakState = boardAnimation[breakAnimationName];
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			// StopAll ends any earlier break or rewind, so the shake always starts from a clean
			// state.
			boardAnimation.Play(shakeAnimationName, PlayMode.StopAll);
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			// The coroutine plays the same clip again at speed 1, so the break starts forward even
			// if a previous reset left its speed at -1.
			boardAnimation.Play(breakAnimationName, PlayMode.StopAll);
			// An earlier exit's pending reset is dropped so it cannot rewind this break.
			StopAllCoroutines();
			StartCoroutine(PlayAndReset());
		}
	}
	
	System.Collections.IEnumerator PlayAndReset() {
		breakState.speed = 1.0f;
        boardAnimation.Play(breakAnimationName);

		yield return new WaitForSeconds(0.75f);

		breakState.speed = -1.0f;
		boardAnimation.Rewind(breakAnimationName);
	}
}

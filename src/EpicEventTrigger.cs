/*
 * A trigger zone that raises PlayerEnterEpicTrigger when a Player-tagged collider enters, through
 * the base OnTriggerEnter. It raises PlayerExitsEpicTrigger when that collider leaves, passing the
 * zone object each time.
 */
using UnityEngine;

public class EpicEventTrigger : Obstacle {
	public delegate void EpicEventTriggerEventHandler<T>(T args);
	public event EpicEventTriggerEventHandler<GameObject> PlayerEnterEpicTrigger;
	public event EpicEventTriggerEventHandler<GameObject> PlayerExitsEpicTrigger;

	/// <summary>
	/// Replaces the base handler, so only the enter event fires, not PlayerHitObstacle.
	/// </summary>
	protected override void OnPlayerHitObstacle() {
		if (PlayerEnterEpicTrigger != null) {
			PlayerEnterEpicTrigger(gameObject);
		}
	}
	
	protected virtual void OnTriggerExit(Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			OnPlayerExitsEpicTrigger();
		}
	}
	
	protected virtual void OnPlayerExitsEpicTrigger() {
		if (PlayerExitsEpicTrigger != null) {
			PlayerExitsEpicTrigger(gameObject);
		}
	}
}

/*
 * Base class for trigger obstacles: OnTriggerEnter ignores everything not tagged Player and calls
 * the overridable OnPlayerHitObstacle. By default that raises PlayerHitObstacle with this object.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	public delegate void ObstacleEventHandler<T>(T args);
	public event ObstacleEventHandler<GameObject> PlayerHitObstacle;
	
	/// <summary>
	/// Virtual and empty so that subclasses such as Debris can override Start.
	/// </summary>
	protected virtual void Start() {
		return;
	}

	protected virtual void OnTriggerEnter(Collider other) {
		if(other.gameObject.CompareTag("Player")) {
			OnPlayerHitObstacle();
		}
	}
	
	protected virtual void OnPlayerHitObstacle() {
		if (PlayerHitObstacle != null) {
			PlayerHitObstacle(gameObject);
		}
	}
}

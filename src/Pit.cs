/*
 * An obstacle that raises PlayerHitPit with itself instead of PlayerHitObstacle when the player
 * enters it.
 */
using UnityEngine;

public class Pit : Obstacle {
	public delegate void PitEventHandler<T>(T args);
	public event PitEventHandler<GameObject> PlayerHitPit;
	
	protected override void OnPlayerHitObstacle() {
		if (PlayerHitPit != null) {
			PlayerHitPit(gameObject);
		}
	}
}

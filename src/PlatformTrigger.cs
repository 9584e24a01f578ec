/*
 * Turns the player touching this obstacle into a PlayerHitPlatformTrigger event carrying this
 * GameObject; with no subscribers nothing happens.
 */
using UnityEngine;

public class PlatformTrigger : Obstacle
{
	public delegate void PlatformTriggerEventHandler<T>( T args );
	public event PlatformTriggerEventHandler<GameObject> PlayerHitPlatformTrigger;
	
	protected override void OnPlayerHitObstacle( )
	{
		if( PlayerHitPlatformTrigger != null )
			PlayerHitPlatformTrigger( gameObject );
	}
}

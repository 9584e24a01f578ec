/*
 * Raises PlayerHitSpikes with the spikes' GameObject when the player touches them, if anyone
 * subscribed.
 */
using UnityEngine;

public class Spikes : Obstacle
{
	public delegate void SpikesEventHandler<T>( T args );
	public event SpikesEventHandler<GameObject> PlayerHitSpikes;
	
	protected override void OnPlayerHitObstacle( )
	{
		if( PlayerHitSpikes != null )
			PlayerHitSpikes( gameObject );
	}
}

/*
 * Holds a track piece's power-up and enemy spawn points, an inactive position and a
 * transition-piece flag.
 */
using UnityEngine;

public class PlatformSegment : MonoBehaviour 
{
	public PowerUpSpawnGizmo[] powerUpSpawnPoints;
	public EnemySpawnGizmo[] enemySpawnPointList;
	public Vector3 nonActivePosition = Vector3.zero;
	private bool isTransitionPlatform = false;
	public bool IsTransitionPlatform
	{
		set { isTransitionPlatform = value; }
		get { return isTransitionPlatform; }
	}
}

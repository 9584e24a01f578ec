/*
 * Marks an enemy spawn point in the Scene view with a translucent red unit cube.
 */
using UnityEngine;

public class EnemySpawnGizmo : MonoBehaviour {

    private void OnDrawGizmos()
    {
		Gizmos.color = new Color(1f,0.0f,0.0f,0.5f);
		Gizmos.DrawCube(transform.position,new Vector3(1.0f,1.0f,1.0f));
    }
}

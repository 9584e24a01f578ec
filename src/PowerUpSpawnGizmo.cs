/*
 * Marks a power-up spawn point with a translucent green cube, and the method is virtual so
 * subclasses can change the color.
 */
using UnityEngine;

public class PowerUpSpawnGizmo : MonoBehaviour {

    protected virtual void OnDrawGizmos()
    {
		Gizmos.color = new Color(0.0f,1f,0.5f,0.5f);
		Gizmos.DrawCube(transform.position,new Vector3(1.0f,1.0f,1.0f));
    }
}

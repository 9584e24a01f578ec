/*
 * Overrides the power-up gizmo so invincibility spawn points show a translucent yellow cube
 * instead.
 */
using UnityEngine;

public class InvincibilitySpawnGizmo : PowerUpSpawnGizmo {

    protected override void OnDrawGizmos()
    {
		Gizmos.color = new Color(1f,1f,0.0f,0.5f);
		Gizmos.DrawCube(transform.position,new Vector3(1.0f,1.0f,1.0f));
    }
}

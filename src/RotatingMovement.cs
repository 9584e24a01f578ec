/*
 * Turns this object in steps while the Spin property is true. Setting Spin to true starts a
 * coroutine that loops until Spin is set back to false. Each step's angle per axis is axis times
 * velocity times Time.deltaTime.
 */
using UnityEngine;
using System.Collections;

public class RotatingMovement : MonoBehaviour {
	public Vector3 rotationVelocity;
	public Vector3 rotationAxis;
	
	private bool spin;
	private Transform myTransform;
	/// <summary>
	/// One instance is reused by every loop step, so the loop waits 0.025 seconds between
	/// rotations.
	/// </summary>
	private WaitForSeconds waitForSeconds = new WaitForSeconds(0.025f);
	
	public bool Spin {
		get { return spin; }
		set {
			spin = value;
			if (spin) {
				//start the Coroutine for spin RotateObject, ending any loop already running
				StopAllCoroutines();
				StartCoroutine(RotateObject());
			}
		}
	}
	private void Awake() {
		// Cached so each rotation step doesn't look up the transform again.
		myTransform = transform;
	}
	
	IEnumerator RotateObject() {
		//check if our bool is true
		while (spin) {
			//rotate the object
			myTransform.Rotate(rotationAxis.x * rotationVelocity.x * Time.deltaTime, rotationAxis.y * rotationVelocity.y * Time.deltaTime, rotationAxis.z * rotationVelocity.z * Time.deltaTime);
			//wait for a few miliseconds
			yield return waitForSeconds;
		}
	}
}

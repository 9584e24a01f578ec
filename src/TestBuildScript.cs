using UnityEngine;

public class TestBuildScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Logs the owning object's name on start so a build can confirm this script made it into
		// the scene.
		Debug.Log(gameObject.name + " found by TestBuildScript");
	
	}
}

using UnityEngine;

/// <summary>
/// Controls the GUI Progress Bars (now switched to using Sprite animations
/// </summary>
/// 

/// 8/26/2013 -- Rewrote to not use progress bars, rather using an animated sprite
/// attached to the object to know what the current health is.
///
public class HealthHud : MonoBehaviour {
	
	public PlayerController playerController;

	public GameObject[] flowerBars;
	private int flowerPower;
	private int maxFlowerPower;
	

	private Vector3 tempVector3;
	
	// Use this for initialization
	void Start () {
		
		if (playerController != null) {
			playerController.DamagePlayer += PlayerDamaged;
			playerController.PowerUpPlayerFlowerPower += PlayerPoweredUp;
			playerController.SetStartingFlowerPower += SetStartingFlowerPower;
			
			// The maximum is read once, at Start, from the player.
			maxFlowerPower = playerController.maxFlowerPower;
		} else {
			Debug.LogError("ERROR: (" + gameObject.name + ") failed to find Player object");
		}
		
		// Bar index is flowerPower + 1, so bar 1 shows zero power at start and bar 0 stands for
		// -1.
		for (int i = 0; i < flowerBars.Length; i++) {
			if (i == 1) {
				flowerBars[i].active = true;
			} else {
				flowerBars[i].active = false;
			}
		}
	}
	
	public void ChangeFlowerPower(int amount) {
		if (maxFlowerPower < flowerPower + amount) {
			amount = maxFlowerPower - flowerPower;
		} else if (-1 > flowerPower + amount) {
			amount = -1 - flowerPower;
		}
		
		// Power changes are relative, so the starting power is also applied as an amount added to
		// the current value.
		flowerPower += amount;
		
		for (int i = 0; i < flowerBars.Length; i++) {
			flowerBars[i].active = false;
		}
		
		// For example, power 3 shows flowerBars[4]. The array needs maxFlowerPower + 2 entries for
		// every clamped value to have a bar.
		flowerBars[flowerPower+1].active = true;
	}
	
	private void PlayerDamaged(int damage) {
		ChangeFlowerPower (-damage);
	}
	
	private void PlayerPoweredUp(int amount) {
		ChangeFlowerPower (amount);
	}
	
	private void SetStartingFlowerPower(int amount) {
		ChangeFlowerPower (amount);
	}
}

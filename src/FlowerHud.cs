/*
 * Builds a hidden ring of petals around this object at Start, one per unit of the player's maximum
 * flower power. It then shows or hides them as PlayerController events report the starting power,
 * power-ups and damage. Petals are shown from the front of petalArray and hidden from the back, so
 * indices below flowerPower are always the active ones.
 */
using UnityEngine;

public class FlowerHud : MonoBehaviour {
	public GameObject pPetal;
	public PlayerController playerController;
		
	// Private instance data
	private int flowerPower;
	private int maxFlowerPower;
	private float petalOffset = 3.0f;  // The distance that the petals spawn from the flower
	private GameObject[] petalArray;
	private GameObject petalObj;

	private Transform myTransform;
	private Vector3 tempVector3;

	private void Awake() {
		myTransform = transform;
	}

	// Use this for initialization
	void Start () {
		// Link to PlayerController events
		if (playerController != null) {
			playerController.DamagePlayer += PlayerDamaged;
			playerController.PowerUpPlayerFlowerPower += PlayerPoweredUp;
			playerController.SetStartingFlowerPower += SetStartingFlowerPower;
			maxFlowerPower = playerController.maxFlowerPower;
		}
		else{
			Debug.LogError("ERROR: (" + gameObject.name + ") failed to find Player object");
		}
		// If playerController is missing, maxFlowerPower stays 0 and no petals are made.
		petalArray = new GameObject[maxFlowerPower];
		
		for(int i=0; i < maxFlowerPower; i++){
			petalObj = (GameObject)Instantiate(pPetal, Vector3.zero, Quaternion.identity);
			
			// With maxFlowerPower 4 the angles are 90, 180, 270 and 360, so the last petal sits at
			// the top.
			float petalAngle = 360.0f/maxFlowerPower * (i+1);
			petalObj.transform.Rotate(0, 0, -petalAngle);
			petalObj.transform.position = myTransform.position;
			petalObj.transform.parent = myTransform;
			// Sin for x and Cos for y puts angle 0 straight up and moves clockwise: with angle 90
			// the petal lands 3 units to the right.
			float petalPosX = petalOffset * Mathf.Sin(petalAngle * Mathf.Deg2Rad);
			float petalPosY = petalOffset * Mathf.Cos(petalAngle * Mathf.Deg2Rad);

			tempVector3.x = myTransform.position.x + petalPosX;
			tempVector3.y = myTransform.position.y + petalPosY;
			// Puts the petals one unit behind the flower on z.
			tempVector3.z = myTransform.position.z + 1;
			petalObj.transform.position = tempVector3;
			petalObj.active = false;
			
			petalArray[i] = petalObj;
		}
	}
	
	public void IncreaseFlowerPower(int amount){
		// Clamps to the free slots: with power 3 of 5 and amount 4, only indices 3 and 4 are
		// shown.
		if(maxFlowerPower < (flowerPower + amount)){
			amount = maxFlowerPower - flowerPower;
		}
		for(int i = flowerPower; i < (flowerPower + amount); i++){
			petalObj = petalArray[i];
			petalObj.active = true;
		}
		flowerPower += amount;
	}
	
	public void DecreaseFlowerPower(int amount){
		if(0 > (flowerPower - amount)){
			amount = flowerPower;
		}
		
		// Walks down from the top: with power 3 and damage 2, indices 2 and 1 are hidden, leaving
		// 1.
		for(int i = flowerPower; i > (flowerPower - amount); i--){
			petalObj = petalArray[i-1];
			petalObj.active = false;
		}
		flowerPower -= amount;
	}
	
	// Eventhandler for when the player gets damaged
	void PlayerDamaged(int damage){
		DecreaseFlowerPower(damage);
	}

	// Eventhandler for when the player finds a powerup
	void PlayerPoweredUp(int amount){
		IncreaseFlowerPower(amount);
	}

	// Eventhandler for when the game starts
	void SetStartingFlowerPower(int amount){
		IncreaseFlowerPower(amount);
	}
	
}

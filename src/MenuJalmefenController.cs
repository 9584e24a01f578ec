/*
 * Finds the character's Animation among its children, puts the idle clip on layer 1 and the three
 * flower clips on layer 2, then starts idle. It exposes the Animation and the clip names so
 * MenuManager can cross-fade to a flower clip when a flower button is pressed. It also hides the
 * child named Bazooka and looks up the AssaultRifleEnd child, logging a warning if it is missing.
 */
using UnityEngine;

public class MenuJalmefenController : MonoBehaviour {
	
	private Transform myTransform = null;
	private Animation myAnimation = null;
	private Transform playersBarrelTransform = null;
	
	private string idleString = "Jalmefen@idle";
	private string topFlowerString = "Jalmefen@topFlower";
	private string midFlowerString = "Jalmefen@midFlower";
	private string bottomFlowerString = "Jalmefen@bottomFlower";
	
	public Animation MyAnimation {get {return myAnimation;}}
	public string IdleString {get {return idleString;}}
	public string TopFlowerString {get {return topFlowerString;}}
	public string MidFlowerString {get {return midFlowerString;}}
	public string BottomFlowerString {get {return bottomFlowerString;}}
	
	void Awake () {
		
		myTransform = transform;
		myAnimation = myTransform.GetComponentInChildren<Animation>();
		if (MyAnimation == null)
		{
			Debug.LogError("ERROR: (" + gameObject.name + ") couldn't find Animation component");
		}
	
		playersBarrelTransform = gameObject.GetChildTransform("AssaultRifleEnd");
		if (playersBarrelTransform == null) {
			Debug.LogWarning("WARNING: (" + gameObject.name + ") couldn't find assault rifle end object on the player model. This will effect muzzleflahes");
		}
		
		ConfigureAnimations();
		gameObject.SetChildActive("Bazooka", false);
	}
	
	/// <summary>
	/// Clips on the higher layer take priority while they play, so a flower clip cross-faded in by
	/// MenuManager overrides idle. Every clip name must exist on the Animation, and the Animation
	/// must have been found, or these lookups throw.
	/// </summary>
	void ConfigureAnimations(){
		//------ Animations -----------------
		myAnimation[idleString].layer = 1; //This is the main idle animation, so it's the main layer
		myAnimation[topFlowerString].layer = 2;
		myAnimation[midFlowerString].layer = 2;
		myAnimation[bottomFlowerString].layer = 2; //This is the bottom animation, so it's the 2nd layer
		
		myAnimation[topFlowerString].speed = 1;
		myAnimation[midFlowerString].speed = 1;
		myAnimation[bottomFlowerString].speed = 1;
		
		myAnimation.Play(idleString);
		
	}
}

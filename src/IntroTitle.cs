/*
 * Animates one intro title off screen when MenuManager raises onGunFired with isIntro true, or
 * hides it at once when isIntro is false; the title marked isLastTitle then asks MenuManager to
 * load the menu.
 */
using UnityEngine;
using System.Collections;

public class IntroTitle : MonoBehaviour {
	
	public bool isLastTitle = false;
	public float xEndPos;
	public float yEndPos;
	
	private MenuManager menuManager;
	
	
	void Awake () {
		GameObject mgr = GameObject.Find("Managers/mgr_Menu");
		if (mgr != null)
		{
			menuManager = mgr.GetComponent<MenuManager>();
		}
	}

	void OnEnable() {
		MenuManager.onGunFired += MoveOffScreen;
	}

	void OnDisable() {
		MenuManager.onGunFired -= MoveOffScreen;
	}
	
	/// <summary>
	/// The rotate tween's oncomplete calls TitleComplete by name on this object once the one-second
	/// move and rotation end.
	/// </summary>
	void MoveOffScreen (bool isIntro) {
		if (isIntro)
		{
			Hashtable theTweenParams = iTween.Hash(
				"x", xEndPos,
				"y", yEndPos,
				"time", 1,
				"islocal", true);
			iTween.MoveTo(gameObject, theTweenParams);
			
			theTweenParams = iTween.Hash(
				"rotation", new Vector3(0,0,45),
				"time", 1,
				"islocal", true,
				"oncomplete", "TitleComplete");
			iTween.RotateTo(gameObject, theTweenParams);
		}
		else {
			TitleComplete();
		}
		
	}
	
	void TitleComplete () {
		gameObject.active = false;
		if (isLastTitle)
		{
			menuManager.LoadMenu();
		}
	}
}

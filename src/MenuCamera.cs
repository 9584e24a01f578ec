/*
 * Slides the menu camera vertically between two local Y positions when MenuManager raises
 * onTransitionCamera, and raises CameraTransitionComplete when the 1.5-second tween ends.
 * MenuManager listens for that event to clear its transitioning flag and finish the screen change.
 */
using UnityEngine;
using System.Collections;

public class MenuCamera : MonoBehaviour {
	
	public float optionY;
	public float menuY;
	
	public delegate void MenuCameraEventHandler ();
	public static event MenuCameraEventHandler CameraTransitionComplete;
	
	void OnEnable () {
		MenuManager.onTransitionCamera += TransitionCamera;
	}
	
	void OnDisable () {
		MenuManager.onTransitionCamera -= TransitionCamera;
	}
	
	/// <summary>
	/// theDir 1 tweens to menuY and -1 to optionY; any other value starts no tween, so
	/// CameraTransitionComplete is never raised for it.
	/// </summary>
	void TransitionCamera (int theDir) {
		if (theDir == 1) {
			Hashtable theTweenParams = iTween.Hash(
				"y", menuY,
				"time", 1.5f,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutCubic,
				"oncomplete", "MenuTransComplete");
			iTween.MoveTo(gameObject, theTweenParams);
		}
		else if (theDir == -1) {
			Hashtable theTweenParams = iTween.Hash(
				"y", optionY,
				"time", 1.5f,
				"islocal", true,
				"easetype", iTween.EaseType.easeOutCubic,
				"oncomplete", "OptionTransComplete");
			iTween.MoveTo(gameObject, theTweenParams);
		}
		
	}
	
	void MenuTransComplete () {
		OnCameraTransitionComplete();
	}
	
	void OptionTransComplete () {
		OnCameraTransitionComplete();
	}
	
	void OnCameraTransitionComplete () {
		if (CameraTransitionComplete != null) {
			CameraTransitionComplete();
		}
	}
}

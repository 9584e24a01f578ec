/*
 * Writes the current distance score into this object's SpriteText once on Start, formatted as
 * "distance : N"; if ScoreMgr is null the text is left as it is.
 */
using UnityEngine;

public class ResultsDistanceScore : MonoBehaviour {
	
	private SpriteText mySpiteText = null;
	private string formattedText;
	
	void Start () {
		mySpiteText = (SpriteText)GetComponent(typeof(SpriteText));
		if (mySpiteText == null) {
			Debug.LogError("ERROR: (" + gameObject.name + ") failed to find SpriteText component");
		} else {
			if (Managers.ScoreMgr != null) {
				formattedText = string.Format("distance : {0}", Managers.ScoreMgr.CurrentDistanceScore);
				mySpiteText.Text = formattedText;
			}
		}
	}
}

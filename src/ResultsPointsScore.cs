/*
 * Shows the finished run's point score as text such as "score : 1200", read from the score manager
 * once at Start; later changes are not shown.
 */
using UnityEngine;

public class ResultsPointsScore : MonoBehaviour 
{
	private SpriteText mySpiteText;
	
	// Local text var
	private string formattedText;
	
	void Start()
	{
		mySpiteText = (SpriteText)GetComponent(typeof(SpriteText));
		if(mySpiteText == null)
		{
			Debug.LogError("ERROR: (" + this.gameObject.name + ") failed to find SpriteText component");
			return;
		}
		
		// Display the current score - not high score
		if(Managers.ScoreMgr != null)
		{
			formattedText = string.Format("score : {0}", Managers.ScoreMgr.CurrentPointScore);
			mySpiteText.Text = formattedText;
		}
	}
}

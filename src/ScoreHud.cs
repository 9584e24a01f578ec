/*
 * Shows the live score. The game manager's score event sets Score, which raises a dirty flag, and
 * Update rewrites the text only on frames after a change. Start sets 0 so the first frame draws a
 * score.
 */
using UnityEngine;

public class ScoreHud : MonoBehaviour 
{
	private SpriteText mySpiteText;
    private int score;
	
	// local text var
	private string formattedText;
	
	// need a change detection system
	private bool didScoreChange;
	
	
    public int Score
    {
        get { return score; }
        set
        {
            score = value;
			didScoreChange = true;
        }
    }
	
	void Start()
	{
		mySpiteText = (SpriteText)GetComponent(typeof(SpriteText));
		if(mySpiteText == null)
		{
			Debug.LogError("ERROR: (" + this.gameObject.name + ") failed to find SpriteText component");
		}
		
		// Start the score off
		Score = 0;
		
		GameManager.instance.ScoreChanged += ScoreChanged;
	}
	
	void Update()
	{
		if(didScoreChange)
		{
			formattedText = string.Format("{0}", score);
			mySpiteText.Text = formattedText;
			
			didScoreChange = false;
		}
	}
	
	private void ScoreChanged(int newScore, Vector3 location)
	{
		Score = newScore;
	}
}

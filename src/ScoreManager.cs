/*
 * Keeps a run's point, distance, kill and pickup totals and saves them with PlayerPrefs, along
 * with the five best points and distances and the lifetime sums. The object survives scene loads.
 * Each time a gameplay scene loads, it hooks the game manager's score and game-ended events and
 * looks up the distance display and platform manager by name. Score events only update the
 * in-memory score; everything is written when the game-ended event fires. Start loads the saved
 * lists and lifetime totals. Both lists stay sorted ascending, so index 0 is the score to beat and
 * the last index holds the best.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Scratch array shared by the load and save methods of both lists; it is only meaningful right
    /// after the call that fills it.
    /// </summary>
    private int[] scores;
	
	private string gcAchievementID;
	        
    /// <summary>
    /// Length of each high-score list; the local high-score getters read index numHighScores - 1,
    /// so each list must hold that many entries.
    /// </summary>
    private int numHighScores = 5;
    private int currentPointScore;
	private int lifetimePointScore;
	
    private int currentDistanceScore;
    private int lifetimeDistanceScore;
	
	private int enemiesKilled;
	private int lifetimeEnemiesKilled;
	
	private int flowersCollected;
	private int lifetimeFlowersCollected;
	
	private GameObject playerObj;
	private PlatformManager pPlatformManager;
	private GameObject pGameManager;
	
	private ScoreHud scoreHud;
	private DistanceScore distanceScore;
	
	private List<int> scoresList = new List<int>();
	/// <summary>
	/// PlayerPrefs keys; renaming one leaves values saved under the old key unread.
	/// </summary>
	private string currentScoreString = "CurrentPointScore";
	private string highPointScoresString = "HighPointScores";
	private string lifetimePointScoreString = "LifetimePointScore";

	private List<int> distancesList = new List<int>();
	private string currentDistanceScoreString = "CurrentDistanceScore";
	private string highDistanceScoresString = "HighDistanceScores";
	private string lifetimeDistanceScoreString = "LifetimeDistanceScore";

	private string enemiesKilledString = "EnemiesKilled";	
	private string lifetimeEnemiesKilledString = "LifetimeEnemiesKilled";	
	private string flowersCollectedString = "FlowersCollected";	
	private string lifetimeFlowersCollectedString = "LifetimeFlowersCollected";	

	// Properties
    public int CurrentPointScore
    {
        get { return currentPointScore; }
    }
	
    public int CurrentDistanceScore
    {
        get { return currentDistanceScore; }
    }
    
    /// <summary>
    /// Read-only views, so callers cannot break the ascending order the add methods rely on.
    /// </summary>
    public IList<int> ScoresList
    {
        get { return scoresList.AsReadOnly(); }
    }
	
    public IList<int> DistancesList
    {
        get { return distancesList.AsReadOnly(); }
    }

	// Called from GamePlayState when scene changes
	public void PlayStateDeactivate()
	{
		// unregister for game manager events
		GameManager.instance.ScoreChanged -= PointScoreChanged;
		// Removing a handler that was never added has no effect in C#, so this can run even when
		// no game manager was found.
		GameManager.instance.CurrentGameEnded -= CurrentGameEnded;		
	}

	// Called from the results panel's SpriteText class
	public int GetLocalPointsHighScore()
	{
		// It's stored in reverse order, so return the last index
		return scoresList[numHighScores-1];
	}

	// Called from the results panel's SpriteText class
	public int GetLocalDistanceHighScore()
	{
		// It's stored in reverse order, so return the last index
		return distancesList[numHighScores-1];
	}
	
	void Awake()
	{
		// Kept across scene loads, so the results scene reads the same instance that recorded the
		// run.
		DontDestroyOnLoad(this);
	}

	void OnLevelWasLoaded()
	{
		if(Managers.GameStateMgr.State is GamePlayState)
		{
			// In play state, register for game manager events if found
        	pGameManager = GameObject.Find ("pGameManager");
			// Register this to get score changes
			if(pGameManager != null)
			{
				// Subscribes through GameManager.instance, but only when an object named
				// pGameManager exists; OnDisable unsubscribes under the same test.
				GameManager.instance.ScoreChanged += PointScoreChanged;	
				GameManager.instance.CurrentGameEnded += CurrentGameEnded;
			}
			
			// Find the distance score that is in the UI Container, otherwise the first one found will be used
			GameObject obj = GameObject.Find("UIContainer/pDistanceScore");
			// Looked up by its full path under UIContainer, so a distance display elsewhere in the
			// scene is not picked up.
			if(obj != null)
			{
				distanceScore = obj.GetComponent<DistanceScore>();
			}
			else
			{
				Debug.LogError("ERROR: + (" + this.gameObject.name + ") failed to find pDistanceScore object. Has its root been changed?");
			}
			
			// Needed at game end for the flower count; when it is missing, flower totals are not
			// saved.
			GameObject pManager = GameObject.Find("pPlatformManager");
			if(pManager != null)
			{
				pPlatformManager = pManager.GetComponent<PlatformManager>();
			}
		}
	}

	void OnDisable()
	{
		if(pGameManager != null)
		{
			// unregister for game manager events
			GameManager.instance.ScoreChanged -= PointScoreChanged;
			GameManager.instance.CurrentGameEnded -= CurrentGameEnded;
		}
	}

	
	// Use this for initialization
    void Start()
    {
        // Get my player prefs and fill up those lists
		GetHighPointScores();		
		GetHighDistanceScores();
		
		// Lifetime counters are loaded here so game end adds onto the saved totals; per-run kill
		// and flower counts are not loaded but overwritten at game end.
		GetLifetimeEnemiesKilled();
		GetLifetimeFlowersCollected();
    }
    
#region Utility methods
    // Points Scores
    private void SaveHighPointScores()
    {
        scores = scoresList.ToArray ();
        PlayerPrefsX.SetIntArray(highPointScoresString, scores);
    }
	
	private void SaveLifetimePointScore()
	{
		PlayerPrefs.SetInt(lifetimePointScoreString, lifetimePointScore);
	}
	
    private void GetHighPointScores()
    {
        // Asks for numHighScores entries with 0 as the default, then sorts ascending;
        // PlayerPrefs.GetInt below returns 0 when the lifetime key is absent.
        scores = PlayerPrefsX.GetIntArray (highPointScoresString, 0, numHighScores);
        scoresList.Clear ();
        scoresList.InsertRange (0, scores);
        
        // Sort the list so that we know which is the smallest score to test
        scoresList.Sort ();
		
		// Get the lifetime score too
		lifetimePointScore = PlayerPrefs.GetInt(lifetimePointScoreString);
    }

    private void AddCurrentPointScoreToHighScores()
    {
        // Only index 0, the lowest kept score, is compared and replaced, and then sorting restores
        // order. Example: with 300, [0, 100, 250, 400, 900] becomes [300, 100, 250, 400, 900] and
        // then [100, 250, 300, 400, 900]. A score equal to the lowest is not added.
        if (currentPointScore > scoresList[0])
        {
            // We've beat the last score, insert
            scoresList[0] = currentPointScore;
            // sort the list so that the smallest score is moved to the front
            scoresList.Sort ();
        }
    }
	
    private void SaveCurrentPointScore()
    {
        PlayerPrefs.SetInt(currentScoreString, currentPointScore);
    }
    
    private void GetCurrentPointScore()
    {
        if (PlayerPrefs.HasKey(currentScoreString))
        {
            currentPointScore = PlayerPrefs.GetInt(currentScoreString);
        }
    } 
	
    // Distance Scores
    private void SaveHighDistanceScores()
    {
        scores = distancesList.ToArray ();
        PlayerPrefsX.SetIntArray(highDistanceScoresString, scores);
    }
	
	private void SaveLifetimeDistanceScore()
	{
		PlayerPrefs.SetInt(lifetimeDistanceScoreString, lifetimeDistanceScore);
	}
	
    private void GetHighDistanceScores()
    {
        scores = PlayerPrefsX.GetIntArray (highDistanceScoresString, 0, numHighScores);
        distancesList.Clear ();
        distancesList.InsertRange (0, scores);
        
        // Sort the list so that we know which is the smallest score to test
        distancesList.Sort ();
		
		// Get the lifetime distance too
		lifetimeDistanceScore = PlayerPrefs.GetInt(lifetimeDistanceScoreString);
    }

    private void AddCurrentDistanceScoreToHighScores()
    {
        // Same replace-lowest-then-sort step as the point list.
        if (currentDistanceScore > distancesList[0])
        {
            // We've beat the last score, insert
            distancesList[0] = currentDistanceScore;
            // sort the list so that the smallest score is moved to the front
            distancesList.Sort ();
        }
    }
    
    private void SaveCurrentDistanceScore(int distance)
    {
		// Set the intermediary variable first
		currentDistanceScore = distance;
        // The field is set first because the high-score and lifetime steps in CurrentGameEnded
        // read the field, not the argument.
        PlayerPrefs.SetInt(currentDistanceScoreString, currentDistanceScore);
    }
    
    private void GetCurrentDistanceScore()
    {
        if (PlayerPrefs.HasKey(currentDistanceScoreString))
        {
            currentDistanceScore = PlayerPrefs.GetInt(currentDistanceScoreString);
        }
    } 
	
	// Enemies and Flowers
	private void SaveEnemiesKilled(int amount)
	{
		// The field is set here because CurrentGameEnded adds enemiesKilled to the lifetime total
		// right after this call.
		enemiesKilled = amount;
		PlayerPrefs.SetInt(enemiesKilledString, amount);
	}
	
	private void SaveLifeTimeEnemiesKilled()
	{
		PlayerPrefs.SetInt(lifetimeEnemiesKilledString, lifetimeEnemiesKilled);
	}
	
	private void GetEnemiesKilled()
	{
		enemiesKilled = PlayerPrefs.GetInt(enemiesKilledString, 0);
	}
	
	private void GetLifetimeEnemiesKilled()
	{
		lifetimeEnemiesKilled = PlayerPrefs.GetInt(lifetimeEnemiesKilledString, 0);
	}
	
	private void SaveFlowersCollected(int amount)
	{
		flowersCollected = amount;
		PlayerPrefs.SetInt(flowersCollectedString, amount);
	}
		
	private void SaveLifeTimeFlowersCollected()
	{
		PlayerPrefs.SetInt(lifetimeFlowersCollectedString, lifetimeFlowersCollected);
	}
	
	private void GetFlowersCollected()
	{
		flowersCollected = PlayerPrefs.GetInt(flowersCollectedString, 0);
	}
	
	private void GetLifetimeFlowersCollected()
	{
		lifetimeFlowersCollected = PlayerPrefs.GetInt(lifetimeFlowersCollectedString, 0);
	}
	
	private void CheckAchievementsCompletion()
	{
	}
	
	public void ReportAchievementCompletion(string achievementId, float completionPercentage, bool isBool)
	{
	}

	public void ReportAchievementCompletionAndroid(int achievementId, float completionPercentage, bool isBool)
	{		
	}

    #endregion
    
    #region Event Handling Methods
	
	
	private void PointScoreChanged(int newScore, Vector3 location)
	{
		// Only tracks the value; nothing is written until the game ends.
		currentPointScore = newScore;
	}

	
    // Called when player has died and there are no lives left
    private void CurrentGameEnded()
    {
		// Save the current point score
		SaveCurrentPointScore();
		// If the current high score is good enough, set it
		AddCurrentPointScoreToHighScores();
		// For our lifetime point score, add our current score
		lifetimePointScore += currentPointScore;
		
		// Save the high and lifetime points scores
		SaveHighPointScores();
		SaveLifetimePointScore();

		// Do the same thing for the distance score
		SaveCurrentDistanceScore((int)distanceScore.DistanceTraveled);
		// The int cast above truncates the distance, so 123.9 is recorded as 123 before it is
		// compared with the list.
		AddCurrentDistanceScoreToHighScores();
		// Every run's distance is added to the lifetime total, whether or not it made the list.
		lifetimeDistanceScore += currentDistanceScore;
		
		// Save the high and lifetime distance scores
		SaveLifetimeDistanceScore();
		SaveHighDistanceScores();
		
		// enemies and flowers
		SaveEnemiesKilled(GameManager.instance.NumEnemiesKilled);
		// Relies on Start having loaded the saved lifetime count; otherwise one run's kills would
		// replace the saved total.
		lifetimeEnemiesKilled += enemiesKilled;
		SaveLifeTimeEnemiesKilled();

		
		// Without a platform manager neither the run's flower count nor the lifetime total is
		// saved, and flowersCollected keeps its previous value.
		if(pPlatformManager != null)
		{
			SaveFlowersCollected(pPlatformManager.NumFlowersCollected);
		}
		else
		{
			Debug.LogError("ERROR: + (" + this.gameObject.name + ") failed to find pPlatformManager for FlowerCollected");
		}
		
		if(pPlatformManager != null)
		{
			lifetimeFlowersCollected += flowersCollected;
			SaveLifeTimeFlowersCollected();			
		}
		else
		{
			Debug.LogError("ERROR: + (" + this.gameObject.name + ") failed to find pPlatformManager for lifetime FlowerCollected");
		}

		// Check for achievement completion
		CheckAchievementsCompletion();
    }
    
    #endregion
}

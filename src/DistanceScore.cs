/*
 * Shows the player's run distance on this object's SpriteText label in whole metres. Start caches
 * the label and subscribes DistanceChanged to the controller's distance event; each event stores
 * the value and rewrites the label.
 */
using UnityEngine;

public class DistanceScore : MonoBehaviour 
{
	public PlayerController pPlayerController;
	
	private SpriteText mySpiteText;
	private float distanceTraveled = 0f;
	public float DistanceTraveled
	{
		get { return distanceTraveled; }
		set { distanceTraveled = value; }
	}
	private string formattedText;
	
	void Start()
	{
		mySpiteText = (SpriteText)GetComponent( typeof(SpriteText) );
		if( mySpiteText == null )
			Debug.LogError( "ERROR: (" + gameObject.name + ") failed to find SpriteText component" );
		
		if( pPlayerController == null )
			Debug.LogError( "ERROR: (" + gameObject.name + ") failed to find PlayerController" );
		
		DistanceTraveled = 0f;
		pPlayerController.UpdateDistanceTraveled += new PlayerController.PlayerControllerEventHandler<float>( DistanceChanged );
	}
	void OnDestroy()
	{
		// A fresh delegate for the same method still removes the subscription made in Start.
		pPlayerController.UpdateDistanceTraveled -= new PlayerController.PlayerControllerEventHandler<float>( DistanceChanged );
	}
	void DistanceChanged( float newDistance )
	{
		DistanceTraveled = newDistance;
		// Casting truncates toward zero, so 12.9 displays as "12m".
		formattedText = string.Format( "{0}m", (int)newDistance );
		mySpiteText.Text = formattedText;
	}
}

using UnityEngine;

/// <summary>
/// Score text that drifts along its local axes at velocity for its lifetime.
/// </summary>
public class ScoreChangeEffect : SpecialEffect
{
	public Vector3 velocity = new Vector3(0.00f, 2.00f, 0.00f);			//velocity at which to move the effect
	private float characterSize;
	private SpriteText mySpriteText;
	
	protected override void Awake ()
	{
		base.Awake();
		mySpriteText = gameObject.GetComponent<SpriteText>();
		if(mySpriteText == null) {
			Debug.LogError("ERROR: " + "(" + gameObject.name + ") failed to find SpriteText component");
		}
	}//end of Awake()
	
	protected override void Move()
	{
		// Scaled by frame time, so the default moves 2 units per second upward.
		gameObject.transform.Translate(velocity * Time.deltaTime);
	}//end of Move()
	
	public override void Spawn()
	{
		base.Spawn();
		
	}//end of Spawn()
}//end of ScoreChangeEffect class

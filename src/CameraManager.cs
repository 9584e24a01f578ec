/*
 * Keeps the camera trailing the player horizontally while a game is in progress, and on iPad
 * rescales the camera aspect toward the 480 by 320 design ratio. Awake caches the transform and
 * starting position and subscribes to the platform manager's player-killed event. That event
 * clears the follow target, so the camera stops moving.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour 
{
    // variables
    public GameObject pPlatformManager;
    
    // set by RegisterObjectToFollow
    private GameObject objectToFollow;

	// Cached component references
	private Transform myTransform;
	
	// Our original offset from the player (set at start of game)
	private Vector3 originalOffset;
	// our camera to display one screen at a time (not 2)
	private Camera myCamera;
	
	public float origScreenWidth = 480.0f;
	public float origScreenHeight = 320.0f;
	// The x offset from the player
	public float cameraOffSet = 3.0f;
	
	// Local Vector3 to use
	private Vector3 tempVector3 = Vector3.zero;
	
	// Use this for initialization
	void Awake()
	{
		// Cached
		myTransform = transform;
		// Only the y of this starting position is used, as the vertical offset above the followed
		// object.
		originalOffset = myTransform.position;
		myCamera = gameObject.GetComponent<Camera>();
		
        if(myCamera == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") can't find the attached camera");
        }
        
		if(Managers.CurrentPlatform == PLATFORM.IPAD)
		{
			ResizeAspectRatio();
		}
		
		// register for player kill events
		PlatformManager manager = (PlatformManager)GameObject.Find(pPlatformManager.name).GetComponent(typeof(PlatformManager));
		// The scene object is found by the assigned object's name, so the first object with that
		// name is used.
		if(manager != null)
		{
			manager.PlayerKilled += PlayerKilled;
		}
	}
	
	void Update()
	{
		// Only follow if the game is in play and there's an object to follow
        if(GameManager.instance.CurrentGameState == GAMESTATE.GAME)
		    if(objectToFollow != null)
		    {
		        // x leads the target by cameraOffSet, y keeps the starting offset and z is left
		        // alone. Example: a target at (10, 2) with a starting y of 1 and an offset of 3
		        // puts the camera at (13, 3).
		        tempVector3 = myTransform.position;
		        tempVector3.x = objectToFollow.transform.position.x + cameraOffSet;
		        tempVector3.y = objectToFollow.transform.position.y + originalOffset.y;
			
		        myTransform.position = tempVector3;
		    }
	}

	// Sets the object the camera follows
    public void RegisterObjectToFollow(GameObject gObject)
    {
        objectToFollow = gObject;
    }
    
    
#region Screen/Aspect Ratio Methods
    
    private void ResizeAspectRatio()
    {
        // Desired aspect ratio from the original screen size
        float targetaspect = origScreenWidth / origScreenHeight;
        
        // Get Current Aspect ratio
        float screenaspect = (float)Screen.width / (float)Screen.height;
        
        // When the camera's aspect equals the screen's, the result is the target ratio: 1024x768
        // gives 1.333, and multiplying by 1.5 / 1.333 = 1.125 yields 1.5.
        myCamera.aspect *= targetaspect / screenaspect;
    }
#endregion
    
#region Platform Events
	
	private void PlayerKilled()
	{
		// nothing to follow
		objectToFollow = null;
	}
	
#endregion
}

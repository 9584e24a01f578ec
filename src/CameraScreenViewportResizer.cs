/*
 * Fits the camera viewport to the 480 by 320 design ratio once at Start, pillarboxing wider
 * screens and letterboxing taller ones. Kindle Fire and Nook devices are left at full screen.
 */
using UnityEngine;

public class CameraScreenViewportResizer : MonoBehaviour
{
	private Camera myCamera;
	
	public float _origScreenWidth = 480.0f;
	public float _origScreenHeight = 320.0f;
	
	
	// Use this for initialization
	void Start ()
	{	
		myCamera = gameObject.GetComponent<Camera>();
		
		if(camera == null)
		{
			Debug.LogError("ERROR: (" + gameObject.name +") failed to find attached camera");
		}
		
		// the desired aspect ratio from the original screen size
		float targetaspect = _origScreenWidth / _origScreenHeight;
		
		// determine the game window's current aspect ratio
		float windowaspect = (float)Screen.width / (float)Screen.height;
		
		// Create a temporary Rect to use
		Rect tempRect;
		tempRect = new Rect();
		
		float tempWidth = 0.0f;
		float tempHeight = 0.0f;
		
		// Example: 1136x640 has aspect 1.775, above 1.5, so the width is 640 * 1.5 = 960 pixels, a
		// viewport width of about 0.845 centered at x of about 0.077.
		if(windowaspect > targetaspect)
		{
			// Pillarbox time!
			
			// First calc the new total width next
			tempWidth = Screen.height * targetaspect;
			// Full height, the width as a fraction of the screen
			tempRect.height = 1.0f;
			tempRect.width = tempWidth / Screen.width;
			// y = 0, so starting at the bottom
			tempRect.y = 0.0f;
			// x = the left inset
			tempRect.x = (1.0f - tempRect.width) / 2.0f;
		}
		else
		{
			// Letterbox time!
			
			// First calc the new total height next
			tempHeight = Screen.width / targetaspect;
			// Full width, the height as a fraction of the screen
			tempRect.width = 1.0f;
			// Example: 1024x768 has aspect 1.333, so the height is 1024 / 1.5 = 682.7 pixels,
			// about 0.889 of the screen, at y of about 0.056. Equal aspects also land here, with a
			// height of 1 that fills the screen.
			tempRect.height = tempHeight / Screen.height;
			// x = 0, so starting at the left
			tempRect.x = 0.0f;
			// y = the bottom inset
			tempRect.y = (1.0f - tempRect.height) / 2.0f;
		}
		
		// Only have the viewport stay in proportions if we're not on a kindle fire (Android)
		// The case for Android is the Custom Aspect Ratios - which means to use the full screen on some projects
		if(Platforms.platform != Platform.AmazonKindleFire &&
			Platforms.platform != Platform.AmazonKindleFireHD7 &&
			Platforms.platform != Platform.AmazonKindleFireHD89 && 
			Platforms.platform != Platform.NookTablet &&
			Platforms.platform != Platform.NookTabletHD7 && 
			Platforms.platform != Platform.NookTabletHD9)
		{
			// The rect values are fractions of the screen, so the view stays centered at any
			// resolution.
			myCamera.rect = tempRect;
		}
	}
}

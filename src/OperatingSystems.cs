/*
 * Maps the runtime platform to an operating system value and caches the answer in static fields.
 */
using UnityEngine;

// OperatingSystems determines the operating system the game is running on from the runtime platform.
public class OperatingSystems : MonoBehaviour
{
    static OperatingSystem calculatedOS;
    static bool osCalculated = false;
    public const string editorOSOverrideKey = "editorOSOverride";
    
    public static OperatingSystem operatingSystem
    {
	
		get
		{
			if(!osCalculated)
			{
				if(Application.platform==RuntimePlatform.IPhonePlayer)
				{
					calculatedOS = OperatingSystem.iOS;
					osCalculated = true;
				}
				else if(Application.platform==RuntimePlatform.Android)
				{
					calculatedOS = OperatingSystem.Android;
					osCalculated = true;
				}
				else
				{
					// On any platform other than the two handled above, nothing is cached, so each
					// read checks again and returns calculatedOS at its type's default value.
					osCalculated = false;
				}
			} 
			return calculatedOS;
		}
    }    
}

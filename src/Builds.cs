/*
 * Works out the store edition on the first read by searching the loaded scenes for marker objects,
 * then caches it in static fields so later reads skip the search. Markers are checked in the order
 * written below, and the first one found decides the edition. If none is present, the edition is
 * Default.
 */
using UnityEngine;

// Builds stores references to build type objects inside the project
// Since building is a script and we may exchange that out for a different script when actually publishing,
// it is a bigger struct than just the build object existing. For example if we want to use a different script to determine
// our build number instead of checking for objects.
public class Builds : MonoBehaviour
{
    static Build calculatedBuild;
    static bool buildCalculated = false;
    public const string editorBuildOverrideKey = "editorBuildOverride";
    
    public static Build build
    {
	
		get
		{
			// The cache is never reset, so a marker object that appears after the first read has
			// no effect for the rest of the run.
			if(!buildCalculated)
			{
	            GameObject b;
	            b = GameObject.Find("Build_iPhoneLite");
	            if(b != null) {calculatedBuild = Build.iPhoneLite;buildCalculated = true;}
	            if(!buildCalculated)
	            {
	                b = GameObject.Find("Build_GooglePlayLite");
	                if(b != null) {calculatedBuild = Build.GooglePlayLite;buildCalculated = true;}            
	            }
	            if(!buildCalculated)
	            {
	                b = GameObject.Find("Build_AmazonLite");
	                if(b != null) {calculatedBuild = Build.AmazonLite;buildCalculated = true;}           
	            }
	            if(!buildCalculated)
	            {
	                b = GameObject.Find("Build_BarnesNobleLite");
	                if(b != null) {calculatedBuild = Build.BarnesNobleLite;buildCalculated = true;}           
	            }
	            if(!buildCalculated)
	            {
					calculatedBuild = Build.Default; 
		            buildCalculated = true;
				}
			}
			return calculatedBuild;
		}
    }    
}

using UnityEngine;
 
[RequireComponent(typeof(GUIText))]
public class FPSMeter_script : MonoBehaviour
{
	private float updateInterval = 0.5f;
	private float accum   = 0; // FPS accumulated over the interval
	private float frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void  Start()
	{
		if( !GetComponent(typeof(GUIText)) )
		{
            print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate, so accum/frames is the mean over the interval.
		// At timeScale 1 with 0.02 s frames, each frame adds 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			guiText.text = "" + (accum/frames).ToString("f2");
			// The leftover overshoot is dropped, so each interval restarts at a full 0.5 s.
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}

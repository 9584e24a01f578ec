using UnityEngine;
using System.Collections;                 // so we can access ArrayList
using System.Collections.Generic;  // so we can use List< >

/// <summary>
/// Empty component: it has no fields, properties or methods, so attaching it changes nothing.
/// </summary>
public class TouchManager : MonoBehaviour {
	//--------------------------------------Fields--------------
	#region Fields
	#endregion  // end of Fields region
	
	//--------------------------------------Properties--------------
	#region Properties
	#endregion  // end of Properties region
	
	//--------------------------------------Methods------------------
	#region Methods
	#endregion  // end of Methods region
} // end of class

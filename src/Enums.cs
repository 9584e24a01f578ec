using UnityEngine;
using System;

/// <summary>
/// just a place to save a simple build variable that all classes can look at
/// </summary>
public enum Build {
	/// <summary>
	/// Values start at 1, so the enum's default of 0 is not a named build.
	/// </summary>
	Default = 1,
	iPhoneLite,
	GooglePlayLite,
	AmazonLite,
	BarnesNobleLite	
};

// build for a certain device
public enum Platform {
		iPhone = 1,			//iPhone
    WebPlayer = 2,
    iPad = 3,				//iPad
    iPhoneRetina = 4,
    Standalone = 5,		//PC
    Android = 6,		//Android
    AmazonKindleFire = 7,	//Android
    NookTablet = 8,		//Android
    iPhone568h2x = 9,
    iPadRetina = 10,	//iPad
    FlashPlayer = 11,
    NaCl = 12,
    AmazonKindleFireHD7 = 13,	//Android HD
    AmazonKindleFireHD89 = 14,//Android HD
    NookTabletHD7 = 15,//Android HD
    NookTabletHD9 = 16	//Android HD
	}

public enum OperatingSystem {
	iOS						= 1,
	Android					= 2
}

/// <summary>
/// Build Platform info
/// </summary>
public enum PLATFORM : byte {
	UNITYEDITOR	= 0,
	IPHONE_TOUCH,
	IPAD,
	ANDROID,
	AMAZONKINDLEFIRE,
	NOOKTABLET,
	UNIVERSAL	// Incase we don't have time to implement targeted versions for amazon, nook, etc
}

/// <summary>
/// Aspect ratio of the current display.
/// </summary>
public enum AspectRatio {
	/// <summary>
	/// Values are the ratio's digits written together, e.g. 16:9 is 169; 0 stands for any other
	/// shape.
	/// </summary>
	Aspect4by3		= 43,
	Aspect5by4		= 54,
	Aspect16by9		= 169,
	Aspect16by10	= 1610,
	Aspect3by2		= 32,
	/// <summary>
	/// Custom resolutions are encoded the same way: width digits followed by height digits.
	/// </summary>
	AspectCustom1024x600 = 1024600,	// Amazon Kindle Fire Tablet
	AspectCustom800x480  = 800480,
	AspectOthers 	= 0				// Anything else
}

public enum TYPESOFDAMAGE {
  SPIKES,
  HOLE,
  ENEMYBULLET,
  ENEMYHIT,
  MISC
}

public enum POINTSYSTEM {
  GETFLOWER = 50,
  SHOOTENEMY = 100,
  /// <summary>
  /// A negative value, so this entry lowers the score.
  /// </summary>
  HITDEBRIS = -25,
  INVINCIBILITY = 100
}

/// <summary>
/// Bullet checks for PAUSE to freeze bullet lifetimes.
/// </summary>
public enum GAMESTATE : byte {
	LOADING = 0,
	GAME,
	PAUSE,
  EPICEVENT,
  GAMEOVER
}

public enum ENVIRONMENTS : byte {
	INTRO = 0,
	NEIGHBORHOOD,
	CITYROOF,
  TRAINYARD,
  CONSTRUCTIONYARD
};

public enum MESHTYPE : byte {
	NONWARPED,
  WARPED1
}

public enum BULLETTYPE : byte {
  /// <summary>
  /// Explicit values; the weapon manager uses this type to pick which pool a bullet returns to.
  /// </summary>
  PLAYERBULLET = 0,
  ENEMYBULLET  = 1
}

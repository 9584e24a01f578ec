/*
 * Lives on the persistent pManagers object of the Init scene. Awake publishes the managers on its
 * own object through static properties and keeps the object for the whole run; Start opens the
 * main menu.
 */
using UnityEngine;

public class Managers : MonoBehaviour
{
    #region Static Managers

    /// <summary>
    /// These properties are set only in Awake, so any code that reads them before this object wakes
    /// gets null.
    /// </summary>
    public static GameStateManager GameStateMgr { get; private set; }
    public static SoundManager SoundMgr { get; private set; }
    public static ScoreManager ScoreMgr { get; private set; }
    public static StoreManager StoreMgr { get; private set; }
    public static Settings SettingsMgr { get; private set; }
    public static FileSaver FileSaverMgr { get; private set; }

    /// <summary>
    /// The build platform family of the device, from Platforms.platform.
    /// </summary>
    public static PLATFORM CurrentPlatform
    {
        // An unlisted platform falls through to UNITYEDITOR. For example, iPhone568h2x gives
        // IPHONE_TOUCH, and NookTabletHD9 gives NOOKTABLET.
        get
        {
            switch (Platforms.platform)
            {
                case Platform.iPhone:
                case Platform.iPhoneRetina:
                case Platform.iPhone568h2x:
                    return PLATFORM.IPHONE_TOUCH;
                case Platform.iPad:
                case Platform.iPadRetina:
                    return PLATFORM.IPAD;
                case Platform.Android:
                    return PLATFORM.ANDROID;
                case Platform.AmazonKindleFire:
                case Platform.AmazonKindleFireHD7:
                case Platform.AmazonKindleFireHD89:
                    return PLATFORM.AMAZONKINDLEFIRE;
                case Platform.NookTablet:
                case Platform.NookTabletHD7:
                case Platform.NookTabletHD9:
                    return PLATFORM.NOOKTABLET;
                default:
                    return PLATFORM.UNITYEDITOR;
            }
        }
    }

    #endregion

    void Awake()
    {
        // The state manager is a plain object, while the other managers are components on this
        // same object.
        GameStateMgr = new GameStateManager();
        SoundMgr = GetComponent<SoundManager>();
        ScoreMgr = GetComponent<ScoreManager>();
        StoreMgr = GetComponent<StoreManager>();
        SettingsMgr = GetComponent<Settings>();
        FileSaverMgr = GetComponent<FileSaver>();

        // A missing component is only logged: Awake goes on, and that property stays null.
        if (SoundMgr == null || ScoreMgr == null || StoreMgr == null || SettingsMgr == null || FileSaverMgr == null)
        {
            Debug.LogError("ERROR: (" + gameObject.name + ") failed to find a manager component on its object");
        }

        // The object is kept alive across the LoadLevel calls that each state's Activate makes, so
        // the managers outlive every scene change.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Start runs after the Awake calls of the scene, so the managers are already published.
        // The MainMenuState that is created here loads MainMenu and starts music track 0 with a
        // fade-in.
        GameStateMgr.SetState(typeof(MainMenuState));
    }
}

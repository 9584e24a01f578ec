// The first scene: pManagers with the managers kept for the whole run.
using UnityEngine;

/// <summary>
/// Builds the first scene under a single root, pManagers: the audio sources, the settings, the
/// store, score, sound, save and material managers, and the test scripts.
/// </summary>
public static class InitScene
{
    public static void Build(bool lite)
    {
        // A null parent makes pManagers a root object.
        GameObject root = Parts.Child(null, "pManagers");
        Parts.Child(root, "pAudBackground").AddComponent<AudioSource>();
        Parts.Child(root, "pAudSFX").AddComponent<AudioSource>();
        // Lite runs add two empty children under pManagers that carry nothing but their names.
        if (lite)
        {
            Parts.Child(root, "mgr_AndroidGoogleLite");
            Parts.Child(root, "Build_GooglePlayLite");
        }

        root.AddComponent<Managers>();

        Settings settings = root.AddComponent<Settings>();
        settings.iTunesLink = "https://apps.example/store/phone";
        settings.iTunesLinkHD = "https://apps.example/store/tablet";
        settings.iTunesLinkFree = "https://apps.example/store/phone-free";
        settings.Appstore_iPhoneLink = "https://apps.example/store/phone";
        settings.Appstore_iPadLink = "https://apps.example/store/tablet";
        settings.Appstore_iPhoneFreeLink = "https://apps.example/store/phone-free";
        settings.Appstore_AndroidLink = "https://play.example/store/full";
        settings.Appstore_AndroidFreeLink = "https://play.example/store/free";
        settings.Appstore_AmazonKindleFireLink = "https://kindle.example/store/full";
        settings.Appstore_NookTabletLink = "https://nook.example/store/full";
        settings.facebookImageLink = "https://media.example/icon.png";
        settings.reviewLaunchCount = 3;
        settings.reviewHoursBetweenPrompts = 48;
        settings.twitterPostMsg = "A run worth sharing";
        settings.facebookPermissions = new string[] { "publish_stream" };
        settings.emailSubject = "A game to try";
        settings.emailSubjectFWFree = "A free game to try";

        root.AddComponent<StoreManager>().keyAndroidPublic = "PUBLIC_KEY_PLACEHOLDER";
        root.AddComponent<ScoreManager>();

        SoundManager sound = root.AddComponent<SoundManager>();
        // Five music clips and 47 effect clips are made, named music0 to music4 and sfx0 to sfx46,
        // so every index in the two arrays holds a clip.
        sound.pMusic = new AudioClip[5];
        for (int i = 0; i < sound.pMusic.Length; i++)
        {
            sound.pMusic[i] = Parts.Sound("music" + i, 60);
        }
        sound.pSFX = new AudioClip[47];
        for (int i = 0; i < sound.pSFX.Length; i++)
        {
            sound.pSFX[i] = Parts.Sound("sfx" + i, 1);
        }
        sound.volumeMusic = 1;
        sound.volumeSFX = 1;

        Prop_DataSaver saver = root.AddComponent<Prop_DataSaver>();
        // The FileSaver is handed the Prop_DataSaver on the same object.
        root.AddComponent<FileSaver>().saver = saver;

        RenderQueueSorter sorter = root.AddComponent<RenderQueueSorter>();
        // There are two queue groups: Background and Ground at 3000, and Gui at 3100. Gui
        // materials therefore sit later in the render queue and draw over the other two.
        sorter.queueGroups = new RenderQueueSorter.QueueGroup[] { new RenderQueueSorter.QueueGroup(), new RenderQueueSorter.QueueGroup() };
        sorter.queueGroups[0].queue = 3000;
        sorter.queueGroups[0].materials = new Material[] { Parts.Mat("Background"), Parts.Mat("Ground") };
        sorter.queueGroups[1].queue = 3100;
        sorter.queueGroups[1].materials = new Material[] { Parts.Mat("Gui") };

        // Materials by target suffix (this phone picks "@2x~iphone"); one only in its plain name.
        Resources.Register("MenuBackground@2x~iphone", Parts.Mat("MenuBackground@2x~iphone"));
        // MenuBackground is registered under both suffixed names, while Loading exists only under
        // its plain name. The two loaders below ask for these stems.
        Resources.Register("MenuBackground~iphone", Parts.Mat("MenuBackground~iphone"));
        Resources.Register("Loading", Parts.Mat("Loading"));
        root.AddComponent<Prop_MaterialManager>();
        GameObject loader = Parts.Child(root, "pMaterialLoader");
        Parts.Render(loader, null);
        loader.AddComponent<Prop_MaterialLoader>().materialName = "MenuBackground";
        loader = Parts.Child(root, "pLoadingMaterialLoader");
        Parts.Render(loader, null);
        loader.AddComponent<Prop_MaterialLoader>().materialName = "Loading";

        // The two test scripts are added last, once every manager above is in place.
        root.AddComponent<TestBuildScript>();
        root.AddComponent<TestEZGuiScript>();
    }
}

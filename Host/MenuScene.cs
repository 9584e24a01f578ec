// The main menu scene: camera, menu manager with its panels and controls, titles and effects.
using UnityEngine;

/// <summary>
/// Builds the main menu scene in code: the camera, the menu manager with its buttons and character,
/// the panels with their controls, the flying titles and a small effects manager for the
/// character's shot.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        // The camera stands at (0, 10, -10). MenuCamera is given 0 for menuY and -12 for optionY.
        GameObject cam = Parts.Child(null, "Main Camera", new Vector3(0, 10, -10));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        MenuCamera menuCamera = cam.AddComponent<MenuCamera>();
        menuCamera.menuY = 0;
        menuCamera.optionY = -12;
        cam.AddComponent<CameraScreenViewportResizer>();

        GameObject managers = Parts.Child(null, "Managers");
        MenuManager menu = Parts.Add<MenuManager>(managers, "mgr_Menu");

        // The menu's own buttons (input delegates, no methods) and the character beside them.
        GameObject main = Parts.Child(null, "pMenu");
        menu.btnMoreGames = Parts.Button(main, "btnMoreGames", null, null);
        menu.btnStore = Parts.Button(main, "btnStore", null, null);
        menu.btnAbout = Parts.Button(main, "btnAbout", null, null);
        menu.btnStatsBulb = Parts.Button(main, "btnStatsBulb", null, null);
        menu.btnStatsStem = Parts.Button(main, "btnStatsStem", null, null);
        menu.btnOptionsBulb = Parts.Button(main, "btnOptionsBulb", null, null);
        menu.btnOptionsStem = Parts.Button(main, "btnOptionsStem", null, null);
        menu.btnHowToPlayBulb = Parts.Button(main, "btnHowToPlayBulb", null, null);
        menu.btnHowToPlayStem = Parts.Button(main, "btnHowToPlayStem", null, null);
        menu.btnPlay = Parts.Button(main, "btnPlay", null, null);
        menu.btnGCLeaderboards = Parts.Button(main, "btnGCLeaderboards", null, null);
        menu.btnGCAchievements = Parts.Button(main, "btnGCAchievements", null, null);
        // A null parent makes btnBackMenu a root object rather than a child of pMenu, so it does
        // not move with the menu's transform.
        menu.btnBackMenu = Parts.Button(null, "btnBackMenu", null, null);
        // The three bulbs stack at x 6 with 3 units between them: y 4, 1 and -2, relative to
        // pMenu.
        menu.btnStatsBulb.transform.localPosition = new Vector3(6, 4, 0);
        menu.btnOptionsBulb.transform.localPosition = new Vector3(6, 1, 0);
        menu.btnHowToPlayBulb.transform.localPosition = new Vector3(6, -2, 0);

        menu.flowerOpeningSprite = Parts.Sprite(main, "pFlowerOpening", 0.5f, "Opening");
        // The flower-opening sprite's renderer starts disabled, so it is hidden when the scene
        // loads.
        Parts.Render(menu.flowerOpeningSprite.gameObject, null).enabled = false;

        // The character stands at x -4, to the left of the bulbs at x 6.
        GameObject character = Parts.Child(main, "pMenuJalmefen", new Vector3(-4, 0, 0));
        character.AddComponent<MenuJalmefenController>();
        GameObject model = Parts.Child(character, "Jalmefen");
        Parts.Anim(model, 2, "Jalmefen@idle");
        Parts.Anim(model, 1, "Jalmefen@topFlower", "Jalmefen@midFlower", "Jalmefen@bottomFlower");
        GameObject rifle = Parts.Child(model, "AssaultRifle1");
        // The barrel end sits 1.5 along and 1 up from the rifle. Its transform becomes
        // barrelEndTransform.
        GameObject barrel = Parts.Child(rifle, "AssaultRifleEnd", new Vector3(1.5f, 1, 0));
        Parts.Child(model, "Bazooka");
        menu.menuJalmefen = character;
        menu.barrelEndTransform = barrel.transform;
        GameObject smoke = Parts.Child(null, "pSmokeEffect");
        Parts.Render(smoke, null);
        // The smoke and the sample text are turned into prefabs before the menu receives them.
        menu.pSmokeEffect = Parts.Prefab(smoke);
        menu.pSampleSpriteText = Parts.Prefab(Parts.Text(null, "pSampleSpriteText", "").gameObject);

        menu.pStoreBlackBackground = Parts.Child(null, "pStoreBlackBackground");
        // The store's black background starts with its renderer disabled, so it is hidden.
        Parts.Render(menu.pStoreBlackBackground, null).enabled = false;

        // The panels and what each holds.
        UIPanelManager panels = Parts.Panels(null, "menuPanels");
        menu.menuPanels = panels;

        GameObject more = Parts.Panel(panels, "pnl_MoreGames");
        menu.btnVideos = Parts.Button(more, "btnVideos", null, null);
        Parts.Button(more, "btnMoreGame1", menu, "MoreGamesDoodleBomb");
        Parts.Button(more, "btnMoreGame2", menu, "MoreGamesFWPremium");
        Parts.Button(more, "btnMoreGame3", menu, "MoreGamesWings");
        Parts.Button(more, "btnMoreGame4", menu, "MoreGamesAnnoyingOrange");
        Parts.Button(more, "btnMoreGame5", menu, "MoreGamesItsFred");

        // The store panel is built by Parts.Store with the menu manager as its target.
        Parts.Store(panels, "pnl_Store", menu);

        GameObject about = Parts.Panel(panels, "pnl_About");
        UIScrollList list = Parts.Add<UIScrollList>(about, "sListAbout");
        menu.sListAbout = list;
        GameObject artist = AboutPage(list, "itemArtist");
        Parts.Button(artist, "btnArtistFacebook", menu, "AboutJalmefenFacebook");
        Parts.Button(artist, "btnArtistTwitter", menu, "AboutJalmefenTwitter");
        Parts.Button(artist, "btnArtistYouTube", menu, "AboutJalmefenYouTube");
        Parts.Button(artist, "btnArtistWeb", menu, "AboutJalmefenWebSite");
        GameObject studio = AboutPage(list, "itemStudio");
        Parts.Button(studio, "btnStudioFacebook", menu, "AboutThrusterFacebook");
        Parts.Button(studio, "btnStudioTwitter", menu, "AboutThrusterTwitter");
        Parts.Button(studio, "btnStudioYouTube", menu, "AboutThrusterYouTube");
        Parts.Button(studio, "btnStudioWeb", menu, "AboutThrusterWebSite");
        GameObject partner = AboutPage(list, "itemPartner");
        Parts.Button(partner, "btnPartnerWeb", menu, "AboutCollectiveWebSite");
        // Three radio buttons share group 1, one for each About page in list order. Only the first
        // is set true, so the first page's radio starts selected.
        string[] radios = { "rdoArtist", "rdoStudio", "rdoPartner" };
        menu.btn_About_RadioArray = new UIRadioBtn[radios.Length];
        for (int i = 0; i < radios.Length; i++)
        {
            menu.btn_About_RadioArray[i] = Parts.Add<UIRadioBtn>(about, radios[i]);
            menu.btn_About_RadioArray[i].radioGroup = 1;
        }
        menu.btn_About_RadioArray[0].Value = true;

        GameObject stats = Parts.Panel(panels, "pnl_Stats");
        // The stats panel has five score slots and five distance slots, each starting at "0".
        menu.score1 = Parts.Text(stats, "score1", "0");
        menu.score2 = Parts.Text(stats, "score2", "0");
        menu.score3 = Parts.Text(stats, "score3", "0");
        menu.score4 = Parts.Text(stats, "score4", "0");
        menu.score5 = Parts.Text(stats, "score5", "0");
        menu.distance1 = Parts.Text(stats, "distance1", "0");
        menu.distance2 = Parts.Text(stats, "distance2", "0");
        menu.distance3 = Parts.Text(stats, "distance3", "0");
        menu.distance4 = Parts.Text(stats, "distance4", "0");
        menu.distance5 = Parts.Text(stats, "distance5", "0");

        GameObject options = Parts.Panel(panels, "pnl_Options");
        menu.sliderMusicVolume = Parts.Add<UISlider>(options, "sliderMusicVolume");
        menu.sliderSFXVolume = Parts.Add<UISlider>(options, "sliderSFXVolume");
        // At the volumes the Init scene sets.
        menu.sliderMusicVolume.defaultValue = 1;
        menu.sliderSFXVolume.defaultValue = 1;

        Parts.Panel(panels, "pnl_HowToPlay");
        // The loading panel holds one text, TextLoading.
        Parts.Text(Parts.Panel(panels, "pnl_Loading"), "TextLoading", "Loading...");

        // Titles fly off when the intro's gun fires; the last one brings in the menu.
        GameObject titles = Parts.Child(null, "pTitles", new Vector3(0, 10, 0));
        // The first title flies to (-20, 10), the second to (20, 10) and the third to (0, -20).
        // Only the third is marked last.
        IntroTitle title = Parts.Add<IntroTitle>(titles, "pTitle1");
        title.xEndPos = -20;
        title.yEndPos = 10;
        title = Parts.Add<IntroTitle>(titles, "pTitle2");
        title.xEndPos = 20;
        title.yEndPos = 10;
        title = Parts.Add<IntroTitle>(titles, "pTitle3");
        title.xEndPos = 0;
        title.yEndPos = -20;
        title.isLastTitle = true;

        // The effects for the character's shot: a large flower flash and the leaves.
        EffectsManager effects = Parts.Add<EffectsManager>(null, "pEffectsManager");
        // The effects manager's pEnemyManager is an empty prefab with no component on it.
        effects.pEnemyManager = Parts.Prefab(Parts.Child(null, "pEnemyManager"));
        effects.scoreChangePositive = Color.green;
        effects.scoreChangeNegative = Color.red;
        GameObject flash = Parts.Child(null, "pFlowerMeshMuzzleLargeFlash");
        Parts.Render(flash, null);
        flash.AddComponent<SpecialEffect>().maxLife = 0.3f;
        // The library holds two entries: the large flash at index 0 and the leaves at index 1. The
        // flash gets its SpecialEffect life of 0.3 before it becomes a prefab.
        effects.specialEffectsLibrary = new GameObject[] { Parts.Prefab(flash), Parts.Particles("pLeavesPlayer", 1f, 5f, 10f) };
    }

    /// <summary>
    /// Creates a UIListItem under the list's object and adds it to the list. It returns the item's
    /// object so the caller can place buttons on that page.
    /// </summary>
    static GameObject AboutPage(UIScrollList list, string name)
    {
        GameObject item = Parts.Add<UIListItem>(list.gameObject, name).gameObject;
        list.AddItem(item);
        return item;
    }
}

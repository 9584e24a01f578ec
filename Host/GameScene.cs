// The Game scene: the player, the camera, the managers, the HUD, the pause and store controls and
// the cutscenes' paths, built in code with blank placeholder art (the track pieces: Track.cs).
using System.Collections.Generic;
using UnityEngine;

public static class GameScene
{
    public static void Build()
    {
        PlayerController player = Player();
        GameObject enemies = new GameObject("pEnemyManager");
        GameObject platforms = new GameObject("pPlatformManager");
        GameObject gui = new GameObject("pGUIController");

        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(-11f, 2.5f, -15f);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraManager>().pPlatformManager = platforms;
        cam.AddComponent<CameraScreenViewportResizer>();

        player.pPlatformManager = platforms;
        player.pGUIController = gui;
        // Fast, long-range bullets: a shot every shooting delay (2 s) reaches each enemy ahead
        // before it comes within its range to shoot.
        player.bulletSpeed = 60f;
        player.bulletMaxDistance = 80f;

        PlatformManager pm = platforms.AddComponent<PlatformManager>();
        Track.Fill(pm);

        EnemyManager em = enemies.AddComponent<EnemyManager>();
        em.pEnemy = Enemy();
        em.pPlatformManager = platforms;
        // Three pieces' worth: the two on the track and the one just passed (at high speed).
        em.maxNumEnemies = 9;

        GUIController gc = Gui(gui, platforms);

        // The backdrop before the game manager: its Awake sets the sun rays spinning.
        GameObject tierZero = Shown(null, "TierZeroEffectQuad", new Color(0f, 0f, 0f, 0f));
        GameObject sky = Shown(null, "SkyPlane", Color.white);
        GameObject sunRays = Shown(null, "pSunRaysNoTransp", Color.white);
        RotatingMovement rays = sunRays.AddComponent<RotatingMovement>();
        rays.rotationAxis = new Vector3(0f, 0f, 1f);
        rays.rotationVelocity = new Vector3(0f, 0f, 10f);

        GameObject gm = new GameObject("pGameManager");
        GameManager game = gm.AddComponent<GameManager>();
        game.pEnemyManager = enemies;
        game.pPlatformManager = pm;
        game.guiController = gc;
        game.pWeaponManager = Weapons(gui, enemies);
        game.startingEnvironment = ENVIRONMENTS.INTRO;
        game.tierZeroEffectQuad = tierZero;
        game.skyPlane = sky;
        game.pSunRaysNoTransp = sunRays;
        game.skyPlane_Normal_Diffuse = new Color(0.45f, 0.7f, 1f, 1f);
        game.skyPlane_Normal_Emissive = new Color(0.2f, 0.3f, 0.5f, 1f);
        game.skyPlane_NeighborhoodWarped_Diffuse = new Color(0.9f, 0.5f, 0.9f, 1f);
        game.skyPlane_NeighborhoodWarped_Emissive = new Color(0.4f, 0.2f, 0.4f, 1f);
        game.skyPlane_CityRoofWarped_Diffuse = new Color(0.5f, 0.3f, 0.8f, 1f);
        game.skyPlane_CityRoofWarped_Emissive = new Color(0.3f, 0.1f, 0.4f, 1f);
        game.skyPlane_TrainWarped_Diffuse = new Color(0.3f, 0.8f, 0.5f, 1f);
        game.skyPlane_TrainWarped_Emissive = new Color(0.1f, 0.4f, 0.2f, 1f);
        game.skyPlane_ConstructionWarped_Diffuse = new Color(0.9f, 0.6f, 0.2f, 1f);
        game.skyPlane_ConstructionWarped_Emissive = new Color(0.4f, 0.3f, 0.1f, 1f);

        GameObject scripted = new GameObject("pScriptedEventsManager");
        ScriptedEventsManager sem = scripted.AddComponent<ScriptedEventsManager>();
        sem.pGUIController = gui;
        sem.pY1TransitionHook = Hook();
        sem.panelManager = gc.panelManager;
        sem.trainingPanel = gc.panelManager.transform.Find("pnl_HowToPlayInGame").GetComponent<UIPanel>();

        Hud(player);
        Effects(enemies);
        Paths();
    }

    // The player: tag Player, a CharacterController, the model with its clips, the rifle and the
    // bazooka (hidden until the rocket jump).
    static PlayerController Player()
    {
        GameObject go = new GameObject("pPlayer");
        go.tag = "Player";
        CharacterController cc = go.AddComponent<CharacterController>();
        cc.center = new Vector3(0f, 1f, 0f);
        cc.radius = 0.5f;
        cc.height = 2f;
        PlayerController pc = go.AddComponent<PlayerController>();
        GameObject model = Parts.Child(go, "JalmefenModel");
        model.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        Parts.Render(model, null);
        Parts.Anim(model, 0.8f, pc.RunString, pc.JumpString);
        Parts.Anim(model, 1f, pc.RocketJumpString, pc.RoofFallString, pc.RoofFlipString, pc.RoofLandString,
            pc.FlailString, pc.Flail2String, pc.CatapultString, pc.SupermanString);
        GameObject rifle = Parts.Child(go, "AssaultRifle1", new Vector3(0.4f, 1.2f, 0f));
        Parts.Render(rifle, null);
        Parts.Child(rifle, "AssaultRifleEnd", new Vector3(0.6f, 0f, 0f));
        GameObject bazooka = Parts.Child(go, "Bazooka", new Vector3(0.2f, 1.5f, 0f));
        Parts.Render(bazooka, null);
        bazooka.SetActive(false);
        return pc;
    }

    static GameObject Enemy()
    {
        GameObject go = new GameObject("pEnemy");
        Parts.Box(go, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), false);
        go.AddComponent<EnemyController>();
        GameObject model = Parts.Child(go, "EnemyModel");
        Parts.Render(model, null);
        Parts.Anim(model, 1f, "Enemy@standing", "Enemy@standingShoot", "Enemy@standingDeath");
        return Parts.Prefab(go);
    }

    // The weapon manager prefab GameManager makes its copy of, with the two bullet prefabs.
    static GameObject Weapons(GameObject gui, GameObject enemies)
    {
        GameObject go = new GameObject("pWeaponManager");
        WeaponManager wm = go.AddComponent<WeaponManager>();
        wm.pPlayerBullet = Bullet("pPlayerBullet", "bullet");
        wm.pEnemyBullet = Bullet("pEnemyBullet", "enemyBullet");
        wm.pGUIController = gui;
        wm.pEnemyManager = enemies;
        wm.maxNumBullets = 5;
        return Parts.Prefab(go);
    }

    static GameObject Bullet(string name, string tag)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        Parts.Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), false);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Bullet>();
        go.AddComponent<CollisionCorrector>();
        Parts.Render(go, null);
        Parts.Child(go, "Trail").AddComponent<TrailRenderer>().time = 0.1f;
        return Parts.Prefab(go);
    }

    static GameObject Hook()
    {
        GameObject go = new GameObject("pY1TransitionHook");
        Parts.Render(go, null);
        Parts.Render(Parts.Child(go, "Underwear", new Vector3(0f, -2f, 0f)), null);
        return Parts.Prefab(go);
    }

    // A child with a renderer whose shared material starts at the colour given.
    static GameObject Shown(GameObject parent, string name, Color color)
    {
        GameObject go = Parts.Child(parent, name);
        Parts.Render(go, null).sharedMaterial.color = color;
        return go;
    }

    // The GUI controller with its controls, the pause and store panels and the training panel.
    static GUIController Gui(GameObject go, GameObject platforms)
    {
        GUIController gc = go.AddComponent<GUIController>();
        gc.pPlatformManager = platforms;
        gc.pJumpButton = Parts.Button(go, "pJumpButton", gc, "OnJump", POINTER_INFO.INPUT_EVENT.PRESS);
        gc.pJumpButtonGraphic = Shown(go, "pJumpButtonGraphic", Color.white);
        gc.pShootButton = Parts.Button(go, "pShootButton", gc, "OnShoot", POINTER_INFO.INPUT_EVENT.PRESS);
        gc.pShootButtonGraphic = Shown(go, "pShootButtonGraphic", Color.white);
        gc.pPauseButton = Parts.Button(go, "pPauseButton", gc, "OnPause");
        gc.pResumeButton = Parts.Button(go, "pResumeButton", gc, "OnResume");
        gc.pMainMenuButton = Parts.Button(go, "pMainMenuButton", gc, "OnPauseMainMenu");
        gc.pRestartButton = Parts.Button(go, "pRestartButton", gc, "OnRestartGame");
        gc.pRestartButton.gameObject.SetActive(false);
        gc.pIAPPanelButton = Parts.Button(go, "pIAPPanelButton", gc, "OnGameIAPPowerUps");
        gc.pPauseBlackBackground = Shown(go, "pPauseBlackBackground", Color.black);
        gc.pStoreBlackBackground = Shown(go, "pStoreBlackBackground", Color.black);
        gc.invincibilityButtonUnavailable = Shown(go, "pInvincibilityUnavailable", Color.gray);
        gc.invincibilityButtonAvailable = Parts.Button(go, "pInvincibilityButton", gc, "OnInvincibilityUsed").gameObject;
        Parts.Render(gc.invincibilityButtonAvailable, null);
        gc.textNumInvincibility = Parts.Text(go, "pNumInvincibility", "0");
        gc.pDistanceToCityMarker = Shown(go, "pDistanceToCityMarker", Color.white);
        gc.pDistanceToTrainMarker = Shown(go, "pDistanceToTrainMarker", Color.white);
        gc.pDistanceToConstructionMarker = Shown(go, "pDistanceToConstructionMarker", Color.white);
        gc.pDistanceToNeighborhoodMarker = Shown(go, "pDistanceToNeighborhoodMarker", Color.white);
        gc.pLoadingBackground = Parts.Prefab(Shown(null, "pLoadingBackground", Color.black));
        gc.pLoadingBackground1024x600 = Parts.Prefab(Shown(null, "pLoadingBackground1024x600", Color.black));
        gc.TextLoading = Parts.Text(null, "TextLoading", "Loading...");
        Parts.Prefab(gc.TextLoading.gameObject);

        gc.panelManager = Parts.Panels(go, "pPanelManager");
        GameObject store = Parts.Store(gc.panelManager, "pnl_Store_InGame", gc);
        Parts.Button(store, "btnBackToPause", gc, "OnBackToPause");
        GameObject training = Parts.Panel(gc.panelManager, "pnl_HowToPlayInGame");
        Parts.Text(training, "TextHowToPlay", "Jump: left button or Space. Shoot: right button or A.");
        Parts.Button(training, "btnDismissTraining", gc, "OnDismissTraining");
        return gc;
    }

    // UIContainer with the distance, the score, the petals, the health bar; the frame-rate meter.
    static void Hud(PlayerController player)
    {
        GameObject ui = new GameObject("UIContainer");
        SpriteText distance = Parts.Text(ui, "pDistanceScore", "0m");
        distance.gameObject.AddComponent<DistanceScore>().pPlayerController = player;
        Parts.Text(ui, "pScoreHud", "0").gameObject.AddComponent<ScoreHud>();

        FlowerHud flowers = Parts.Add<FlowerHud>(ui, "pFlowerHud");
        flowers.playerController = player;
        flowers.pPetal = Parts.Prefab(Shown(null, "pPetal", Color.magenta));

        HealthHud health = Parts.Add<HealthHud>(ui, "pHealthHud");
        health.playerController = player;
        health.flowerBars = new GameObject[player.maxFlowerPower + 2];
        for (int i = 0; i < health.flowerBars.Length; i++)
        {
            health.flowerBars[i] = Shown(health.gameObject, "FlowerBar" + i, Color.green);
        }

        GameObject fps = Parts.Child(ui, "FPSMeter");
        fps.AddComponent<GUIText>();
        fps.AddComponent<FPSMeter_script>();
    }

    // pEffectsManager with the ten effects its code names.
    static void Effects(GameObject enemies)
    {
        EffectsManager fx = new GameObject("pEffectsManager").AddComponent<EffectsManager>();
        fx.pEnemyManager = enemies;
        fx.scoreChangePositive = Color.green;
        fx.scoreChangeNegative = Color.red;
        List<GameObject> library = new List<GameObject>();
        foreach (string name in new string[] { "pLeavesPlayer", "pLeavesEnemy", "pPetalsPlayer", "pPetalsEnemy" })
        {
            library.Add(Parts.Particles(name, 0.5f, 3f, 6f));
        }
        library.Add(Effect("pRocketStream", 1f));
        library.Add(Effect("pFlowerMeshMuzzleFlash", 0.3f));
        library.Add(Effect("pFlowerMeshMuzzleLargeFlash", 0.3f));
        library.Add(Effect("pMuzzleFlash", 0.15f));
        library.Add(Effect("pInvincibilityEffect", 10f));
        GameObject score = new GameObject("pScoreChangeEffect");
        Parts.Render(score, null);
        score.AddComponent<SpriteText>();
        score.AddComponent<ScoreChangeEffect>().maxLife = 1f;
        library.Add(Parts.Prefab(score));
        fx.specialEffectsLibrary = library.ToArray();
    }

    static GameObject Effect(string name, float life)
    {
        GameObject go = new GameObject(name);
        Parts.Render(go, null);
        go.AddComponent<SpecialEffect>().maxLife = life;
        return Parts.Prefab(go);
    }

    // The cutscenes' paths: offsets from where the player or the camera stands when each starts.
    // The camera keeps its offset from the player, so its paths are the player's. Each path ends
    // on the next zone's ground (Track.cs lays the transition pieces to match).
    static void Paths()
    {
        GameObject root = new GameObject("Paths");
        Path(root, "LittleJumpPath", 0, 0, 1, 1, 2, 0);
        // Each path ends with two flat steps on the landing ground, where the player leaves the
        // trigger. From the street (y 0) up onto the roof (top at y 30).
        Path(root, "RocketPath", 0, 0, 4, 12, 9, 24, 14, 30.5f, 18, 30.05f, 21, 30.05f, 24, 30.05f);
        // From 41 (where the cutscene puts the player) down onto the train yard (y 0).
        Path(root, "RoofFallPath", 0, 0, 3, 2, 8, -5, 14, -20, 19, -38, 22, -40.9f, 24, -40.9f, 26, -40.9f);
        // From the train yard over to the construction yard, both at y 0.
        Path(root, "HookThrowPath", 0, 0, 5, 8, 12, 12, 19, 8, 24, 1, 26, 0.1f, 29, 0.1f, 32, 0.1f);
        // From the catapult's end (0.6 up) over to the neighborhood (y 0).
        Path(root, "CatapultThrowPath", 0, 0, 5, 10, 13, 16, 21, 10, 26, 0.5f, 28, -0.5f, 31, -0.5f, 34, -0.5f);
    }

    // A player path and the camera's, both named from the same stem, from x, y pairs at z 0.
    static void Path(GameObject root, string stem, params float[] xy)
    {
        List<Vector3> nodes = new List<Vector3>();
        for (int i = 0; i < xy.Length; i += 2)
        {
            nodes.Add(new Vector3(xy[i], xy[i + 1], 0f));
        }
        foreach (string who in new string[] { "player", "camera" })
        {
            iTweenPath path = Parts.Add<iTweenPath>(root, who + stem);
            path.pathName = who + stem;
            path.nodes = new List<Vector3>(nodes);
        }
    }
}

// The Game scene's track: the pieces PlatformManager pools and places (160 long, origin at the
// middle, ground top at local y 0) and the pickups it hands out.
using UnityEngine;

public static class Track
{
    // Where the player meets a transition piece's EpicEventTrigger (local x). The trigger runs from
    // here to just short of where the cutscene's path ends (GameScene.Paths), so the player leaves
    // it only as the path ends, on the next zone's ground.
    const float EpicStart = -70f;

    public static void Fill(PlatformManager pm)
    {
        pm.startingDifficulty = 0;
        pm.numPlatformsPerEnvironment = 4;
        pm.normalDiffuseColor = Color.white;
        pm.darkenedDiffuseColor = Color.gray;

        // Four pieces a zone, all at the difficulty the zone first comes at (0 to 3): each visit
        // to a zone draws its four without repeats (a later visit at another difficulty falls back
        // to them). Hazards: debris, a fragile walkway, spikes from the roof on, pits from the
        // train yard on.
        Material n = Blend("N_Blend"), c = Blend("C_Blend"), t = Blend("T_Blend"), y = Blend("Y_Blend");
        pm.platformLibrary = new GameObject[]
        {
            Piece("pN0a", n, "", 2), Piece("pN0b", n, "debris", 2), Piece("pN0c", n, "walkway", 2), Piece("pN0d", n, "debris", 2),
            Piece("pC1a", c, "", 3), Piece("pC1b", c, "debris", 3), Piece("pC1c", c, "walkway", 3), Piece("pC1d", c, "spikes", 3),
            Piece("pT2a", t, "", 3), Piece("pT2b", t, "debris", 3), Piece("pT2c", t, "spikes", 3), Piece("pT2d", t, "pit", 3),
            Piece("pY3a", y, "", 3), Piece("pY3b", y, "walkway", 3), Piece("pY3c", y, "spikes", 3), Piece("pY3d", y, "pit", 3),
        };
        pm.transitionPlatformLibary = new GameObject[] { Intro(n), NeighborhoodToRoof(c), RoofToTrain(t), TrainToYard(y), YardToNeighborhood(n) };
        PowerUpFlowerPower flower = PowerUp<PowerUpFlowerPower>("pFlowerPowerUp", Color.magenta);
        flower.powerUpValue = 1;
        PowerUpInvincibility invincibility = PowerUp<PowerUpInvincibility>("pInvincibilityPowerUp", Color.cyan);
        invincibility.lifeTime = 10f;
        pm.powerUpLibrary = new GameObject[] { flower.gameObject, Points(25), Points(50), Points(100), invincibility.gameObject };
        foreach (GameObject p in pm.powerUpLibrary)
        {
            Parts.Prefab(p);
        }
    }

    static GameObject Points(int value)
    {
        PowerUpPointsBonus points = PowerUp<PowerUpPointsBonus>("pPointsBonus" + value, Color.yellow);
        points.pointBonusValue = value;
        return points.gameObject;
    }

    static Material Blend(string name)
    {
        Material mat = Parts.Mat(name);
        mat.SetFloat("_Blend", 0f);
        return mat;
    }

    // A pickup: a trigger box and a plain coloured renderer.
    static T PowerUp<T>(string name, Color color) where T : PowerUp
    {
        GameObject go = new GameObject(name);
        Parts.Box(go, Vector3.zero, Vector3.one, true);
        Parts.Render(go, null).sharedMaterial.color = color;
        return go.AddComponent<T>();
    }

    // A regular piece: ground, its PlatformTrigger at the start, two warping backdrops, one hazard,
    // enemies spots 40 apart and four pickup spots.
    static GameObject Piece(string name, Material mat, string hazard, int numEnemies)
    {
        GameObject root = Root(name, mat);
        Parts.Box(Parts.Child(root, "pPlatformTrigger", new Vector3(-77f, 3f, 0f)), Vector3.zero, new Vector3(2f, 10f, 10f), true)
            .gameObject.AddComponent<PlatformTrigger>();
        GameObject go;
        switch (hazard)
        {
            case "pit":
                Ground(root, mat, -80f, 18f, 0f);
                Ground(root, mat, 22f, 80f, 0f);
                // The trigger reaches on under the far ground: the player falls on forward.
                go = Parts.Child(root, "Pit", new Vector3(26f, -5f, 0f));
                Parts.Box(go, Vector3.zero, new Vector3(16f, 8f, 10f), true);
                go.AddComponent<Pit>();
                break;
            case "spikes":
                go = Parts.Child(root, "Spikes", new Vector3(20f, 0f, 0f));
                Parts.Box(go, new Vector3(0f, 0.3f, 0f), new Vector3(2f, 0.6f, 4f), true);
                Parts.Render(go, mat);
                go.AddComponent<Spikes>();
                break;
            case "debris":
                go = Parts.Child(root, "pDebris", new Vector3(20f, 0f, 0f));
                Parts.Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 4f), true);
                Parts.Render(go, mat);
                Parts.Anim(go, 0.5f, "pDebris@hit");
                go.AddComponent<Debris>();
                break;
            case "walkway":
                go = Parts.Child(root, "pFragileWalkway", new Vector3(20f, 0f, 0f));
                Parts.Box(go, new Vector3(0f, 0.5f, 0f), new Vector3(10f, 1f, 4f), true);
                go.AddComponent<FragileWalkway>();
                GameObject board = Parts.Child(go, "Board");
                Parts.Render(board, mat);
                Parts.Anim(board, 0.75f, "Board@shake", "Board@break");
                break;
        }
        if (hazard != "pit")
        {
            Ground(root, mat, -80f, 80f, 0f);
        }
        PlatformSegment seg = root.GetComponent<PlatformSegment>();
        seg.enemySpawnPointList = new EnemySpawnGizmo[numEnemies];
        for (int i = 0; i < numEnemies; i++)
        {
            seg.enemySpawnPointList[i] = Parts.Add<EnemySpawnGizmo>(root, "EnemySpawn" + i);
            seg.enemySpawnPointList[i].transform.localPosition = new Vector3(-40f + 40f * i, 0f, 0f);
        }
        seg.powerUpSpawnPoints = new PowerUpSpawnGizmo[4];
        for (int i = 0; i < 4; i++)
        {
            seg.powerUpSpawnPoints[i] = i == 3 ? Parts.Add<InvincibilitySpawnGizmo>(root, "InvincibilitySpawn")
                : Parts.Add<PowerUpSpawnGizmo>(root, "PowerUpSpawn" + i);
            seg.powerUpSpawnPoints[i].transform.localPosition = new Vector3(-60f + 35f * i, 0.5f, 0f);
        }
        return Parts.Prefab(root);
    }

    // A piece's root: PlatformSegment parked off screen and two backdrops that warp (MorphTargets,
    // names ending in "D") and blend (material with _Blend).
    static GameObject Root(string name, Material mat)
    {
        GameObject root = new GameObject(name);
        PlatformSegment seg = root.AddComponent<PlatformSegment>();
        seg.nonActivePosition = new Vector3(0f, -200f, 0f);
        seg.enemySpawnPointList = new EnemySpawnGizmo[0];
        seg.powerUpSpawnPoints = new PowerUpSpawnGizmo[0];
        for (int i = 0; i < 2; i++)
        {
            GameObject back = Parts.Child(root, "Backdrop" + i + "D", new Vector3(-40f + 80f * i, 6f, 12f));
            Parts.Render(back, mat);
            MorphTargets morph = back.AddComponent<MorphTargets>();
            Mesh warped = Parts.Quad(back.name + "Warped");
            Vector3[] v = warped.vertices;
            v[3] = v[3] + new Vector3(0.5f, 0.5f, 0f);
            warped.vertices = v;
            morph.attributeMeshes = new Mesh[] { warped };
            morph.attributeProgress = new float[] { 0f };
        }
        return root;
    }

    // A ground box from x0 to x1 (local) with its top at y.
    static void Ground(GameObject root, Material mat, float x0, float x1, float y)
    {
        GameObject go = Parts.Child(root, "Ground", new Vector3((x0 + x1) / 2f, y - 0.5f, 0f));
        Parts.Box(go, Vector3.zero, new Vector3(x1 - x0, 1f, 10f), false);
        Parts.Render(go, mat);
    }

    // A building from y 0 to its top at y, from x0 to x1.
    static void Building(GameObject root, Material mat, float x0, float x1, float y0, float y1)
    {
        GameObject go = Parts.Child(root, "Building", new Vector3((x0 + x1) / 2f, (y0 + y1) / 2f, 0f));
        Parts.Box(go, Vector3.zero, new Vector3(x1 - x0, y1 - y0, 10f), false);
        Parts.Render(go, mat);
    }

    // A transition piece: its EpicEventTrigger from EpicStart to end (local x), y0 to y1, and two
    // pickup spots on the next zone's ground (at landY).
    static GameObject Transition(string name, Material mat, float end, float y0, float y1, float landY)
    {
        GameObject root = Root(name, mat);
        GameObject trigger = Parts.Child(root, "pEpicEventTrigger", new Vector3((EpicStart + end) / 2f, (y0 + y1) / 2f, 0f));
        Parts.Box(trigger, Vector3.zero, new Vector3(end - EpicStart, y1 - y0, 10f), true);
        trigger.AddComponent<EpicEventTrigger>();
        PlatformSegment seg = root.GetComponent<PlatformSegment>();
        seg.powerUpSpawnPoints = new PowerUpSpawnGizmo[2];
        for (int i = 0; i < 2; i++)
        {
            seg.powerUpSpawnPoints[i] = Parts.Add<PowerUpSpawnGizmo>(root, "PowerUpSpawn" + i);
            seg.powerUpSpawnPoints[i].transform.localPosition = new Vector3(20f + 30f * i, landY + 0.5f, 0f);
        }
        return root;
    }

    // The intro: placed first at x 80, its ground reaches back to the player's start (x -8.75,
    // local -88.75), where the trigger holds the player until the run out of the house.
    static GameObject Intro(Material mat)
    {
        GameObject root = Root("pIN", mat);
        GameObject trigger = Parts.Child(root, "pEpicEventTrigger", new Vector3(-90.25f, 4f, 0f));
        Parts.Box(trigger, Vector3.zero, new Vector3(7.5f, 12f, 10f), true);
        trigger.AddComponent<EpicEventTrigger>();
        Ground(root, mat, -110f, 80f, 0f);
        GameObject go = Parts.Child(Parts.Child(root, "pVan", new Vector3(-84f, 0f, 4f)), "Van2");
        Parts.Render(go, mat);
        Parts.Anim(go, 1.5f, "IntroVan");
        go = Parts.Child(root, "N1TrashcanFront", new Vector3(-83f, 0f, 2f));
        Parts.Render(go, mat);
        Parts.Anim(go, 1f, "TrashcanFront");
        go = Parts.Child(root, "N1TrashcanBack", new Vector3(-82f, 0f, 3f));
        Parts.Render(go, mat);
        Parts.Anim(go, 1f, "TrashcanBack");
        GameObject house = Parts.Child(root, "IntroHouse", new Vector3(-90f, 0f, 5f));
        Parts.Render(house, mat);
        Parts.Render(Parts.Child(house, "Window_Light_On", new Vector3(0f, 4f, -1f)), null).enabled = false;
        go = Parts.Child(Parts.Child(house, "pN1IntroHouseDoor", new Vector3(1f, 0f, -1f)), "N1IntroHouseDoor");
        Parts.Render(go, mat);
        Parts.Anim(go, 1f, "IntroDoorOpen");
        PlatformSegment seg = root.GetComponent<PlatformSegment>();
        seg.powerUpSpawnPoints = new PowerUpSpawnGizmo[] { Parts.Add<PowerUpSpawnGizmo>(root, "PowerUpSpawn0"), Parts.Add<PowerUpSpawnGizmo>(root, "PowerUpSpawn1") };
        seg.powerUpSpawnPoints[0].transform.localPosition = new Vector3(0f, 0.5f, 0f);
        seg.powerUpSpawnPoints[1].transform.localPosition = new Vector3(40f, 0.5f, 0f);
        return Parts.Prefab(root);
    }

    // Street to roof: the rocket path rises 30 over 26 from the little jump's end; the roof
    // (top 30) starts where the path is above it.
    static GameObject NeighborhoodToRoof(Material mat)
    {
        GameObject root = Transition("pNC", mat, EpicStart + 23.5f, -2f, 36f, 30f);
        Ground(root, mat, -80f, EpicStart + 18f, 0f);
        Building(root, mat, EpicStart + 18f, 80f, 0f, 30f);
        return Parts.Prefab(root);
    }

    // Placed at y 30 (a roof piece): the cutscene lifts the player to 41, the fall path drops
    // 40.9 onto the train yard (local -30).
    static GameObject RoofToTrain(Material mat)
    {
        GameObject root = Transition("pCT", mat, EpicStart + 25.4f, -32f, 15f, -30f);
        Building(root, mat, -80f, -60f, -30f, 0f);
        Ground(root, mat, -60f, 80f, -30f);
        return Parts.Prefab(root);
    }

    // The hook swings the player 15 on, then the throw path carries it 32 on, over the fence.
    static GameObject TrainToYard(Material mat)
    {
        GameObject root = Transition("pTY", mat, EpicStart + 43.75f, -2f, 18f, 0f);
        Ground(root, mat, -80f, 80f, 0f);
        return Parts.Prefab(root);
    }

    // The catapult: the board the player runs onto, the wrecking ball that drops on it, then the
    // throw path over to the neighborhood.
    static GameObject YardToNeighborhood(Material mat)
    {
        GameObject root = Transition("pYN", mat, EpicStart + 40.35f, -2f, 20f, 0f);
        Ground(root, mat, -80f, 80f, 0f);
        GameObject catapult = Parts.Child(root, "pY1Transition2", new Vector3(-62f, 0f, 0f));
        Parts.Render(Parts.Child(catapult, "Y1Trans2Board", new Vector3(0f, 0.3f, 0f)), mat);
        Parts.Render(Parts.Child(catapult, "Y1Trans2WreckBall", new Vector3(3f, 12f, 0f)), mat);
        return Parts.Prefab(root);
    }
}

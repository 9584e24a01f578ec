// The results scene: the run's scores, the share, replay, menu and store buttons, the store panel.
using UnityEngine;

public static class ResultsScene
{
    /// <summary>
    /// Builds every object of the Results scene and wires the ResultsManager fields to them, so the
    /// manager needs no lookups by name.
    /// </summary>
    public static void Build()
    {
        // The camera sits at z -10, and the MainCamera tag lets Camera.main find it.
        GameObject cam = Parts.Child(null, "Main Camera", new Vector3(0, 0, -10));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraScreenViewportResizer>();

        // The manager's own object is the parent of the score texts and buttons.
        ResultsManager results = Parts.Add<ResultsManager>(null, "pResultsManager");
        GameObject ui = results.gameObject;
        // The score texts start at zero, and their score components sit on the same objects.
        SpriteText distance = Parts.Text(ui, "pResultsDistanceScore", "distance : 0");
        distance.gameObject.AddComponent<ResultsDistanceScore>();
        results.pResultsDistanceScore = distance.gameObject;
        SpriteText points = Parts.Text(ui, "pResultsPointsScore", "score : 0");
        points.gameObject.AddComponent<ResultsPointsScore>();
        results.pResultsPointsScore = points.gameObject;
        results.textTopYourFriends = Parts.Text(ui, "textTopYourFriends", "");
        results.textFriendDistance = Parts.Text(ui, "textFriendDistance", "");
        results.textPlayersDistance = Parts.Text(ui, "textPlayersDistance", "");

        // Each button calls the named method on results when tapped, the default event of
        // Parts.Button.
        results.btnMenu = Parts.Button(ui, "btnMenu", results, "OnResultsMainMenu");
        results.btnTwitter = Parts.Button(ui, "btnTwitter", results, "OnTwitter");
        results.btnFaceBook = Parts.Button(ui, "btnFaceBook", results, "OnFacebook");
        results.btnEmail = Parts.Button(ui, "btnEmail", results, "OnEmail");
        results.btnPlay = Parts.Button(ui, "btnPlay", results, "OnResultsPlayGame");
        results.btnStore = Parts.Button(ui, "btnStore", results, "OnResultsIAPPowerUps");
        results.btnGCAchievment = Parts.Button(ui, "btnGCAchievment", results, "OnAchievements");
        results.btnGCLeaderboards = Parts.Button(ui, "btnGCLeaderboards", results, "OnLeaderboards");

        // The panel manager is a separate root. Its store panel holds three buttons that call
        // OnIAPInvincibility15, 40 and 100 on results, plus a button back to the results.
        results.panelManager = Parts.Panels(null, "resultsPanels");
        GameObject store = Parts.Store(results.panelManager, "pnl_Store_Results", results);
        Parts.Button(store, "btnBackToResults", results, "OnBackToResults");

        // Both loading backgrounds, the default one and the one for 1024x600, become prefabs that
        // the manager keeps as templates.
        GameObject loading = Parts.Child(null, "pLoadingBackground");
        Parts.Render(loading, null);
        results.pLoadingBackground = Parts.Prefab(loading);
        GameObject loadingWide = Parts.Child(null, "pLoadingBackground1024x600");
        Parts.Render(loadingWide, null);
        results.pLoadingBackground1024x600 = Parts.Prefab(loadingWide);
        results.TextLoading = Parts.Text(null, "TextLoading", "Loading...");
        Parts.Prefab(results.TextLoading.gameObject);

        results.pStoreBlackBackground = Parts.Child(null, "pStoreBlackBackground");
        // The renderer starts disabled, so the black store background is hidden.
        Parts.Render(results.pStoreBlackBackground, null).enabled = false;
    }
}

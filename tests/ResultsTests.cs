// The results of a run, sharing it, and the results buttons.
using UnityEngine;
using Xunit;

public class ResultsTests : MenuPlay
{
    static string TextOf(string name)
    {
        // GameObject.Find returns null for a missing object, so this throws rather than returning
        // empty text.
        return GameObject.Find(name).GetComponent<SpriteText>().Text;
    }

    [Fact]
    public void Results_show_the_runs_distance_and_score_with_the_results_sound()
    {
        ToMenu();
        PlayToResults();
        int metres = Managers.ScoreMgr.CurrentDistanceScore;
        Assert.True(metres > 0);
        Assert.Equal("distance : " + metres, TextOf("pResultsDistanceScore"));
        // The score shown must equal lastHudScore, and the distance must equal the score
        // manager's.
        Assert.Equal("score : " + lastHudScore, TextOf("pResultsPointsScore"));
        string shown = Printed();
        Assert.Contains("Sound: sfx16", shown);
        // No line on the results screen starts with "Ad:".
        Assert.DoesNotContain("Ad:", shown);
    }

    [Fact]
    public void Share_posts_the_score_on_Twitter_Facebook_and_Email()
    {
        ToMenu();
        PlayToResults();
        // Twitter's text uses the first wording, and Facebook and email use the caption.
        string run = Managers.ScoreMgr.CurrentDistanceScore + "m and scored " + Managers.ScoreMgr.CurrentPointScore + " points";
        string caption = "I scored " + Managers.ScoreMgr.CurrentPointScore + " and ran " + Managers.ScoreMgr.CurrentDistanceScore + " meters";
        // The text is not used, so the checks after the Twitter tap see only what Printed returns
        // next.
        Printed();
        Do("tap btnTwitter");
        string shared = Printed();
        Assert.Contains("Twitter: login dialog, signed in", shared);
        Assert.Contains("Twitter: posted \"I ran " + run + " in @srivera #FlowerWarfare for Android. https://play.example/store/full by @RocketForgeGames\"", shared);
        Assert.Contains("Alert: Twitter Post", shared);
        // A second Twitter share of the same run is refused with "Already Posted".
        Do("alert OK", "tap btnTwitter");
        Assert.Contains("Alert: Already Posted", Printed());

        Do("alert OK", "tap btnFaceBook");
        shared = Printed();
        Assert.Contains("Facebook: login dialog, signed in", shared);
        Assert.Contains("Facebook: posted \"Check out this great Android game from Sam Rivera and Rocket Forge Games! " + caption + " in my last game! Can you beat that?\" with link Flower Warfare https://play.example/store/full", shared);
        Assert.Contains("Alert: Facebook Post", shared);

        Do("alert OK", "tap btnEmail");
        shared = Printed();
        Assert.Contains("Email composer: to \"\", subject \"A game to try\", body \"Check out this great Android game", shared);
        Assert.Contains(caption, shared);
        Assert.Contains("You can download the game here: https://play.example/store/full\"", shared);

        // With no connection, both services show an alert and nothing is posted.
        Do("offline", "tap btnTwitter", "tap btnFaceBook");
        shared = Printed();
        Assert.Contains("Alert: No Internet Connection - Twitter requires a connection to the internet", shared);
        Assert.Contains("Alert: No Internet Connection - Facebook requires a connection to the internet", shared);
        Assert.DoesNotContain("posted", shared);
    }

    [Fact]
    public void Results_buttons_replay_once_go_to_the_menu_and_open_the_store()
    {
        ToMenu();
        PlayToResults();
        Do("tap btnStore");
        Assert.True(Shown("pnl_Store_Results"));
        // After 1.1 seconds the store panel hides the results buttons.
        Do("wait 1.1");
        Assert.False(Shown("pResultsManager/btnPlay") || Shown("pResultsManager/btnTwitter") || Shown("pResultsManager/btnMenu"));
        Do("tap btnBackToResults");
        Assert.False(Shown("pnl_Store_Results"));
        Assert.True(Shown("pResultsManager/btnPlay") && Shown("pResultsManager/btnTwitter") && Shown("pResultsManager/btnMenu"));

        Do("tap btnStore", "wait 1.1");
        // The text is not used, so the Escape check sees only what is printed after it.
        Printed();
        Do("key Escape");
        // Escape closes the store and does not ask to quit.
        Assert.DoesNotContain("Quitting?", Printed());
        Assert.False(Shown("pnl_Store_Results"));
        Assert.True(Shown("pResultsManager/btnStore"));

        // Back before the panel's second is up: the buttons stay.
        Do("tap btnStore", "wait 0.5", "tap btnBackToResults", "wait 1");
        Assert.True(Shown("pResultsManager/btnPlay") && Shown("pResultsManager/btnTwitter") && Shown("pResultsManager/btnMenu"));

        // A double tap on replay starts one game.
        GameObject play = GameObject.Find("pResultsManager/btnPlay");
        // Two taps on the same frame must still record r_Play_Game only once.
        EZGUIDevice.Tap(play);
        EZGUIDevice.Tap(play);
        string replay = Printed();
        Assert.Single(replay.Split('\n'), line => line.Contains("r_Play_Game"));
        // The loading text is up before the Game level loads.
        Assert.True(Shown("TextLoading(Clone)"));
        Do("wait 0.1");
        Assert.Equal("Game", EngineHost.LoadedLevelName);

        WaitForResults();
        Do("tap btnMenu", "wait 0.1");
        Assert.Contains("Analytics: event r_Menu", Printed());
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
        // Back in the menu, the state manager holds a MainMenuState.
        Assert.IsType<MainMenuState>(Managers.GameStateMgr.State);
    }
}

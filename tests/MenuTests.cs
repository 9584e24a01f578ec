// The start, the main menu and its panels, the store, quitting, play and the background.
using UnityEngine;
using Xunit;

public class MenuTests : MenuPlay
{
    static float CameraY
    {
        get { return Camera.main.transform.position.y; }
    }

    /// <summary>
    /// Each test below boots through MenuPlay on its own fresh data folder, so saves and the
    /// premium bonus start unset; a second ToMenu in a test restores the statics but keeps that
    /// folder.
    /// </summary>
    [Fact]
    public void Boot_brings_up_the_managers_then_the_menu_intro_which_a_return_skips()
    {
        Start();
        // 1.8 s is just before the intro's gun shot at 2 s, so the managers and music are up but
        // sfx9 must not have printed yet.
        Do("wait 1.8");
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
        Assert.True(Managers.SettingsMgr != null && Managers.SoundMgr != null && Managers.FileSaverMgr != null);
        Assert.True(Managers.StoreMgr.IsBillingSupported);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // A fresh data folder gives five zero scores.
        Assert.Equal(new int[5], Managers.ScoreMgr.ScoresList);
        AudioSource music = GameObject.Find("pManagers/pAudBackground").audio;
        Assert.Equal("music0", music.clip.name);
        Assert.True(music.isPlaying);
        string boot = Printed();
        Assert.Contains("Review prompt (Google Play", boot);
        Assert.DoesNotContain("Sound: sfx9", boot);
        Assert.True(Shown("pTitles/pTitle3"));

        // 0.4 s more reaches 2.2 s, past the shot, which plays sfx9 and starts the analytics
        // session while the back button is still hidden.
        Do("wait 0.4");
        string shot = Printed();
        Assert.Contains("Sound: sfx9", shot);
        Assert.Contains("Analytics: session started", shot);
        Assert.False(Shown("btnBackMenu"));
        // By about 5.2 s the titles (1 s) and the camera move (1.5 s) that follow the shot are
        // over, so the titles are gone, the camera rests at 0 and back shows.
        Do("wait 3");
        Assert.False(Shown("pTitles/pTitle1") || Shown("pTitles/pTitle2") || Shown("pTitles/pTitle3"));
        Assert.Equal(0f, CameraY, 2);
        Assert.True(Shown("btnBackMenu"));

        // Back from a game: the titles go at once, no shot, the camera comes to the menu.
        Do("tap btnPlay", "wait 3", "tap btnDismissTraining", "tap pPauseButton", "tap pMainMenuButton", "alert Main Menu", "wait 0.1");
        // On a return the titles are already hidden; the 2.5 s wait spans the 2 s mark where the
        // shot would come, and the empty check shows it never does.
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
        Assert.False(Shown("pTitles/pTitle3"));
        Do("wait 2.5");
        Assert.DoesNotContain("Sound: sfx9", Printed());
        Assert.True(Shown("btnBackMenu"));
    }

    [Fact]
    public void Menu_buttons_and_flower_bulbs_bring_in_panels_and_back_returns()
    {
        ToMenu();
        foreach (string[] pair in new string[][] { new[] { "btnMoreGames", "pnl_MoreGames" }, new[] { "btnStore", "pnl_Store" }, new[] { "btnAbout", "pnl_About" } })
        {
            // Each top button brings its panel in at once; the bulb tap just after lands while the
            // camera moves, so after 2 s there is no stats panel and the camera sits at -12.
            Do("tap " + pair[0]);
            Assert.True(Shown(pair[1]), pair[1]);
            Do("tap btnStatsBulb", "wait 2");
            Assert.False(Shown("pnl_Stats"), "a press while the camera moves is ignored");
            Assert.Equal(-12f, CameraY, 2);
            // Back returns the camera to 0 within 2 s, so the next pair starts from the menu
            // again.
            Do("tap btnBackMenu", "wait 2");
            Assert.False(Shown(pair[1]));
            Assert.Equal(0f, CameraY, 2);
        }

        Animation pose = GameObject.Find("pMenuJalmefen/Jalmefen").animation;
        PackedSprite bloom = Find<MenuManager>().flowerOpeningSprite;
        // Each entry pairs a bulb with its panel and the clip the menu character must start on the
        // tap.
        string[][] bulbs = { new[] { "btnStatsBulb", "pnl_Stats", "Jalmefen@topFlower" }, new[] { "btnOptionsBulb", "pnl_Options", "Jalmefen@midFlower" }, new[] { "btnHowToPlayBulb", "pnl_HowToPlay", "Jalmefen@bottomFlower" } };
        foreach (string[] bulb in bulbs)
        {
            Printed();
            Do("tap " + bulb[0]);
            Assert.True(pose.IsPlaying(bulb[2]), bulb[2]);
            // At 0.6 s the bloom shows and the shot sounds, but the panel only appears by 1.1 s.
            Do("wait 0.6");
            Assert.Contains("Sound: sfx9", Printed());
            Assert.True(bloom.renderer.enabled);
            Assert.False(Shown(bulb[1]));
            Do("wait 0.5");
            Assert.True(Shown(bulb[1]), bulb[1]);
            // Escape acts as back: the panel and bloom go and the camera returns to 0 before the
            // next bulb.
            Do("wait 2", "key Escape", "wait 2");
            Assert.False(Shown(bulb[1]));
            Assert.False(bloom.renderer.enabled);
            Assert.Equal(0f, CameraY, 2);
        }
    }

    [Fact]
    public void Stats_show_the_saved_best_scores_and_distances_best_first()
    {
        ToMenu();
        // A run that never shoots ends in death, saving a nonzero score and distance in the data
        // folder the reboot below reads.
        PlayToResults();
        int points = Managers.ScoreMgr.CurrentPointScore;
        int metres = Managers.ScoreMgr.CurrentDistanceScore;
        Assert.True(points > 0 && metres > 0);

        ToMenu();
        Do("tap btnStatsBulb", "wait 2");
        MenuManager menu = Find<MenuManager>();
        Assert.Equal(points.ToString(), menu.score1.Text);
        Assert.Equal(metres.ToString(), menu.distance1.Text);
        // Only one run is saved, so rows two to five stay at 0.
        Assert.Equal("0", menu.score2.Text);
        Assert.Equal("0", menu.distance5.Text);
        Assert.Contains("Analytics: event m_Stats", Printed());
    }

    [Fact]
    public void Options_sliders_set_the_volumes_and_the_effects_slider_plays_sound_4()
    {
        ToMenu();
        Do("tap btnOptionsBulb", "wait 2");
        Printed();
        // The music slider sets the manager's value and the background source together and plays
        // no sound; the effects slider plays sfx4 at its new volume of 0.
        Do("slide sliderMusicVolume 0.25");
        Assert.Equal(0.25f, Managers.SoundMgr.volumeMusic);
        Assert.Equal(0.25f, GameObject.Find("pManagers/pAudBackground").audio.volume);
        Assert.DoesNotContain("Sound: sfx4", Printed());
        Do("slide sliderSFXVolume 0");
        Assert.Equal(0f, Managers.SoundMgr.volumeSFX);
        Assert.Equal(0f, GameObject.Find("pManagers/pAudSFX").audio.volume);
        Assert.Contains("Sound: sfx4 (volume 0)", Printed());

        // Once music has faded out, a new volume holds.
        Managers.SoundMgr.FadeMusic(SoundManager.Fade.Out);
        // After the fade-out the slider's 0.75 must still be the source's volume a second later.
        Do("wait 1", "slide sliderMusicVolume 0.75", "wait 1");
        Assert.Equal(0.75f, GameObject.Find("pManagers/pAudBackground").audio.volume);
    }

    [Fact]
    public void About_radio_scrolls_list_and_snap_selects_radio_and_links_open()
    {
        ToMenu();
        Do("tap btnAbout", "wait 2");
        MenuManager menu = Find<MenuManager>();
        UIRadioBtn[] radios = menu.btn_About_RadioArray;
        Assert.True(radios[0].Value);

        // The scroll follows the radio only after a delay: still 0 at 0.5 s, at 1 by 1.1 s.
        Do("tap rdoPartner", "wait 0.5");
        Assert.Equal(0f, menu.sListAbout.ScrollPosition);
        Do("wait 0.6");
        Assert.Equal(1f, menu.sListAbout.ScrollPosition);

        // The reverse way: moving the list itself to 1 selects the second radio and clears the
        // others.
        Do("scroll sListAbout 1");
        Assert.True(radios[1].Value);
        Assert.False(radios[0].Value || radios[2].Value);

        Printed();
        Do("tap btnArtistFacebook", "tap btnStudioTwitter", "tap btnPartnerWeb");
        string links = Printed();
        Assert.Contains("Analytics: event m_About_FW_FB", links);
        Assert.Contains("OpenURL: http://www.facebook.com/sampleartistpage", links);
        Assert.Contains("OpenURL: http://twitter.com/#!/@samplestudio", links);
        Assert.Contains("OpenURL: http://www.partner.example/", links);
        // With both deviceHasApp flags set the same buttons open app links instead of web pages.
        FacebookAndroid.deviceHasApp = true;
        TwitterAndroid.deviceHasApp = true;
        Do("tap btnArtistFacebook", "tap btnStudioTwitter");
        links = Printed();
        Assert.Contains("OpenURL: fb://profile/100000000000001", links);
        Assert.Contains("OpenURL: twitter://user?screen_name=@samplestudio", links);
    }

    [Fact]
    public void More_games_log_their_events_and_open_their_links()
    {
        ToMenu();
        Do("tap btnMoreGames", "wait 2");
        Printed();
        // The first game only logs its event; the fourth both logs and opens a link.
        Do("tap btnMoreGame1");
        string line = Printed();
        Assert.Contains("Analytics: event m_More_Games_Type {Game=Doodle Bomb}", line);
        Assert.DoesNotContain("OpenURL", line);
        Do("tap btnMoreGame2");
        Assert.Contains("OpenURL: http://bit.ly/FWGoogle", Printed());
        Do("tap btnMoreGame4");
        line = Printed();
        Assert.Contains("{Game=Annoying Orange}", line);
        Assert.Contains("OpenURL: http://bit.ly/KCLiteGoogle", line);
        Do("tap btnVideos");
        line = Printed();
        Assert.Contains("Analytics: event m_Videos", line);
        Assert.Contains("OpenURL: http://www.youtube.com/user/sampleartist", line);
    }

    [Fact]
    public void Premium_bonus_adds_15_invincibilities_on_the_first_start_only()
    {
        ToMenu();
        Assert.Contains("Alert: Whoa, Wicked! - As a special thanks", Printed());
        Assert.Equal(15, Invincibilities);
        Do("alert OK");

        // The reboot keeps the data folder, whose saved bonus flag stops a second alert and a
        // second 15.
        ToMenu();
        Assert.DoesNotContain("Whoa, Wicked!", Printed());
        Assert.Equal(15, Invincibilities);
    }

    [Fact]
    public void Buying_invincibility_answers_unpaid_and_the_store_unlocks()
    {
        ToMenu();
        Do("alert OK", "tap btnStore", "wait 2");
        bool overlaid = false;
        Renderer overlay = Find<MenuManager>().pStoreBlackBackground.renderer;
        // Records whether the dark overlay is on as the purchase starts; after the unpaid answer
        // it must be off.
        Managers.StoreMgr.StorePurchaseInitiated += delegate { overlaid = overlay.enabled; };
        Printed();
        Do("tap btnInvincibility15");
        string answer = Printed();
        Assert.Contains("Analytics: event m_Power_Ups_Purchased {Amount=15}", answer);
        Assert.Contains("Store: purchase of fwfw_iap_15_invincibility not paid", answer);
        Assert.Contains("Alert: Purchase Failed", answer);
        Assert.True(overlaid);
        Assert.False(overlay.enabled);
        Do("alert Okay", "tap btnInvincibility40");
        Assert.Contains("Store: purchase of fwfw_iap_40_invincibility not paid", Printed());
        // Failed purchases leave the bonus's 15 as it was.
        Assert.Equal(15, Invincibilities);

        // The pause store in a game.
        Do("alert Okay", "key Escape", "wait 2", "tap btnPlay", "wait 3", "tap btnDismissTraining", "tap pPauseButton", "tap pIAPPanelButton");
        Assert.True(Shown("pnl_Store_InGame"));
        Assert.False(Shown("pResumeButton"));
        Printed();
        Do("tap btnInvincibility100");
        answer = Printed();
        Assert.Contains("Analytics: event g_Pause_Power_Ups_Purchased {Amount=100}", answer);
        Assert.Contains("Store: purchase of fwfw_iap_100_invincibility not paid", answer);
        Assert.Contains("Alert: Purchase Failed", answer);
        Do("alert Okay", "tap btnBackToPause");
        Assert.True(Shown("pResumeButton"));
        Assert.Equal(15, Invincibilities);
    }

    [Fact]
    public void Quit_asks_on_the_menu_in_play_and_on_the_results()
    {
        ToMenu();
        // OK first clears the bonus alert so Escape raises the quit question.
        Do("alert OK", "key Escape");
        Assert.Contains("Alert: Quitting? - Would you like to quit the app? [Yes, Quit] [Cancel]", Printed());
        Do("alert Cancel", "wait 1");
        Assert.False(EngineHost.QuitRequested);

        Do("tap btnPlay", "wait 3", "tap btnDismissTraining", "key Escape");
        Assert.Contains("Alert: Quitting?", Printed());
        Do("alert Cancel", "wait 1");
        Assert.False(EngineHost.QuitRequested);
        Assert.Equal("Game", EngineHost.LoadedLevelName);

        // The player, never shooting, dies and Results loads; Escape asks there too, and this time
        // Yes quits.
        WaitForResults();
        Do("key Escape");
        Assert.Contains("Alert: Quitting?", Printed());
        Do("alert Yes, Quit");
        Assert.True(EngineHost.QuitRequested);
        Assert.Contains("Analytics: session ended", Printed());
    }

    [Fact]
    public void Play_brings_in_loading_moves_the_camera_and_loads_the_game()
    {
        ToMenu();
        Do("tap btnPlay");
        Assert.True(Shown("pnl_Loading"));
        Assert.False(Shown("btnBackMenu"));
        Do("wait 1");
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
        // At 1 s the menu level is still loaded with the camera partway toward -12; by 2 s the
        // game level and its play state are in.
        Assert.InRange(CameraY, -12f, -0.5f);
        Do("wait 1");
        Assert.Contains("Analytics: event m_Play_Game", Printed());
        Assert.Equal("Game", EngineHost.LoadedLevelName);
        Assert.IsType<GamePlayState>(Managers.GameStateMgr.State);
    }

    [Fact]
    public void Background_pauses_play_and_ends_then_restarts_the_analytics_session()
    {
        ToMenu();
        Do("alert OK", "tap btnPlay", "wait 3", "tap btnDismissTraining");
        Printed();
        Do("background");
        string away = Printed();
        Assert.Contains("Analytics: session ended", away);
        Assert.Contains("Analytics: event g_Pause_Game", away);
        Assert.DoesNotContain("Ad:", away);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("pResumeButton"));
        Do("foreground");
        string back = Printed();
        Assert.Contains("Analytics: session started, key YOUR_FLURRY_API_KEY_ANDROID", back);
        Assert.Contains("Review prompt (Google Play", back);
        // Coming back restarts the session but leaves time stopped, so play stays paused behind
        // the resume button.
        Assert.Equal(0f, Time.timeScale);

        // Lite Android also pauses and resumes the ad service.
        ToMenu(true);
        // The lite boot also pauses and resumes the ad service.
        Do("background");
        Assert.Contains("Ad: service paused", Printed());
        Do("foreground");
        back = Printed();
        Assert.Contains("Ad: service resumed", back);
        Assert.Contains("Analytics: session started, key YOUR_FLURRY_API_KEY_ANDROID_FREE", back);
    }
}

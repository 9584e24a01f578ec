// The rules the menu, store, results and parts jobs rest on: bonus, saved values, billing, ads,
// platform messages and keys, build and system detection, viewport and material maths.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs the game through the MenuPlay base and asserts on the text it logs, the counter
/// Invincibilities and the files under dataPath. Printed() is read again and again, and each call
/// appears to return only the output since the last call, so a bare Printed() call throws away what
/// came before.
/// </summary>
public class RulesTests : MenuPlay
{
    /// <summary>
    /// Resolves a file name against the base class's dataPath, so the tests can read, damage or
    /// check the save and prefs files that the game writes there.
    /// </summary>
    string DataFile(string name)
    {
        return Path.Combine(dataPath, name);
    }

    [Fact]
    public void Premium_bonus_never_in_lite_once_in_full_and_again_after_a_damaged_save_file()
    {
        ToMenu(true);
        Assert.DoesNotContain("Whoa, Wicked!", Printed());
        Assert.Equal(0, Invincibilities);
        // The lite build neither awards the bonus nor writes SaveData.xml, so the later full runs
        // start with no save file.
        Assert.False(File.Exists(DataFile("SaveData.xml")));

        ToMenu();
        Assert.Contains("Whoa, Wicked!", Printed());
        Assert.Equal(15, Invincibilities);
        // Plays one round and returns to the menu. The bonus has been recorded by then, so the
        // next menu visit must not award it again and the count stays at 15.
        Do("alert OK", "tap btnPlay", "wait 3", "tap btnDismissTraining", "tap pPauseButton", "tap pMainMenuButton", "alert Main Menu", "wait 3");
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
        Assert.DoesNotContain("Whoa, Wicked!", Printed());
        Assert.Equal(15, Invincibilities);

        // "maybe" is not a boolean, so reading the file fails and logs an error. The flag is then
        // taken as unset, the bonus is awarded a second time (15 + 15 = 30), and the file is
        // written back with True.
        File.WriteAllText(DataFile("SaveData.xml"), "<SaveData>\n\t<hasAwaredPremiumBonus>maybe</hasAwaredPremiumBonus>\n</SaveData>\n");
        ToMenu();
        string again = Printed();
        Assert.Contains("Debug.LogError: ERROR: (pManagers) failed to read", again);
        Assert.Contains("Whoa, Wicked!", again);
        Assert.Equal(30, Invincibilities);
        Assert.Contains("<hasAwaredPremiumBonus>True</hasAwaredPremiumBonus>", File.ReadAllText(DataFile("SaveData.xml")));
    }

    [Fact]
    public void Encrypted_prefs_read_a_tampered_value_or_checksum_as_the_default()
    {
        ToMenu();
        PlayToResults();
        // The 15 comes from the premium bonus that ToMenu awarded, which PlayToResults saved to
        // the prefs file.
        string prefs = File.ReadAllText(DataFile("PlayerPrefs.txt"));
        Assert.Contains("i\tnumInvincibility\t15\n", prefs);
        // Changes the stored value but not its checksum, so the value no longer matches its
        // checksum and is expected to read back as 0, not 99 or 15.
        prefs = prefs.Replace("i\tnumInvincibility\t15\n", "i\tnumInvincibility\t99\n");
        string[] lines = prefs.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            // The training flag's checksum line is overwritten, and the flag is expected to read
            // as its default. Because of this, the how-to-play panel appears again on the next
            // play (asserted below).
            if (lines[i].StartsWith("s\tCHECKSUM_TrainingHasShown\t"))
            {
                lines[i] = "s\tCHECKSUM_TrainingHasShown\t00000000000000000000000000000000";
            }
        }
        File.WriteAllText(DataFile("PlayerPrefs.txt"), string.Join("\n", lines));

        ToMenu();
        Assert.Equal(0, Invincibilities);
        Do("tap btnPlay", "wait 3");
        Assert.True(Shown("pnl_HowToPlayInGame"));
        Assert.Equal("0", GameObject.Find("pNumInvincibility").GetComponent<SpriteText>().Text);
    }

    [Fact]
    public void Billing_unsupported_unpaid_paid_and_offline_in_the_stores()
    {
        ToMenu();
        Do("alert OK", "tap btnStore", "wait 2");
        // Answers the store's billing check with false. The tap that follows then gets the error
        // alert and makes no purchase attempt, which is why no "Store:" line appears.
        BillingAnswers(typeof(IABAndroidManager), "billingSupportedEvent", false);
        Printed();
        Do("tap btnInvincibility15");
        string answer = Printed();
        Assert.Contains("Alert: Error - Billing is not supported for the current user or device [Okay]", answer);
        Assert.DoesNotContain("Store:", answer);

        // Coming back to the foreground starts billing again.
        Do("alert Okay", "background", "foreground", "tap btnInvincibility15");
        Assert.Contains("Store: purchase of fwfw_iap_15_invincibility not paid", Printed());

        // The success event carries the 40-pack, not the 15 that was tapped, so the amount comes
        // from the product in the event: 15 + 40 = 55.
        BillingAnswers(typeof(IABAndroidManager), "purchaseSucceededEvent", "fwfw_iap_40_invincibility", "");
        answer = Printed();
        Assert.Contains("Alert: Purchase Successful", answer);
        Assert.Contains("Analytics: event g_Invincibility_Earned_IAP {Amount=40}", answer);
        Assert.Equal(55, Invincibilities);

        // The results store, offline.
        Do("key Escape", "wait 2");
        PlayToResults();
        Do("tap btnStore", "wait 1.1", "offline");
        Printed();
        Do("tap btnInvincibility100");
        answer = Printed();
        // The analytics event is logged before the connection check, so it appears even though the
        // offline purchase then stops at the alert.
        Assert.Contains("Analytics: event r_Power_Ups_Purchased {Amount=100}", answer);
        Assert.Contains("Alert: No Internet Connection - Market requires a connection to the internet", answer);
        Assert.DoesNotContain("Store:", answer);

        // Kindle buys through Amazon with its own product names.
        Start(false, "Kindle Fire", 1024, 600);
        Do("wait 5", "tap btnStore", "wait 2");
        Printed();
        Do("tap btnInvincibility15");
        Assert.Contains("Amazon store: purchase of FWFW_IAP_15_INV not paid", Printed());
        int before = Invincibilities;
        AmazonReceipt receipt = new AmazonReceipt();
        receipt.sku = "FWFW_IAP_100_INV";
        BillingAnswers(typeof(AmazonIAPManager), "purchaseSuccessfulEvent", receipt);
        // Only the receipt's product counts, here adding 100 to whatever the count was before.
        Assert.Equal(before + 100, Invincibilities);
    }

    [Fact]
    public void Lite_results_alternate_an_ad_with_the_results_sound()
    {
        ToMenu(true);
        PlayToResults();
        string visit = Printed();
        int ad = visit.IndexOf("Ad: a 15 s video played");
        Assert.True(ad >= 0);
        // The results sound must come after the ad, so the search starts at the ad's position in
        // the output.
        Assert.True(visit.IndexOf("Sound: sfx16", ad) > ad);

        Do("tap btnPlay");
        WaitForResults();
        visit = Printed();
        // The second results visit skips the ad but still plays the sound; the third shows an ad
        // again, so the two kinds of visit alternate.
        Assert.DoesNotContain("Ad:", visit);
        Assert.Contains("Sound: sfx16", visit);

        Do("tap btnPlay");
        WaitForResults();
        Assert.Contains("Ad: a 15 s video played", Printed());

        // Started offline, the ad service never starts: no ad, no sound, the sound the next time.
        Start(true);
        // Being offline only during the startup wait keeps the ad service from starting, even
        // though the game is back online before the round ends.
        Do("offline", "wait 5", "online");
        PlayToResults();
        visit = Printed();
        Assert.Contains("VungleAndroid: no AD available", visit);
        // On the visit where no ad is available, the results sound is also skipped; it plays on
        // the visit after.
        Assert.DoesNotContain("Sound: sfx16", visit);
        Do("tap btnPlay");
        WaitForResults();
        Assert.Contains("Sound: sfx16", Printed());
    }

    [Fact]
    public void Kindle_Nook_and_lite_get_their_own_keys_links_and_share_messages()
    {
        Start(false, "Kindle Fire", 1024, 600);
        Do("wait 5", "alert OK", "tap btnMoreGames", "wait 2", "tap btnMoreGame4", "key Escape", "wait 2");
        string kindle = Printed();
        // The analytics key is chosen by device model, so each build reports under its own key.
        Assert.Contains("Analytics: session started, key YOUR_FLURRY_API_KEY_KINDLE_FIRE", kindle);
        Assert.Contains("Review prompt (Amazon Appstore", kindle);
        Assert.Contains("OpenURL: http://amzn.to/AOCarnage", kindle);
        PlayToResults();
        Do("tap btnTwitter", "tap btnEmail");
        kindle = Printed();
        Assert.Contains("points in @srivera #FlowerWarfare for the Amazon Kindle Fire. https://kindle.example/store/full by @RocketForgeGames\"", kindle);
        Assert.Contains("Check out this great Amazon Kindle Fire game", kindle);
        Assert.Contains("download the game here: https://kindle.example/store/full\"", kindle);

        Start(false, "BNTV250", 1024, 600);
        Do("wait 5");
        string nook = Printed();
        Assert.Contains("Analytics: session started, key YOUR_FLURRY_API_KEY_NOOK_TABLET", nook);
        // The Nook build gets no review prompt, unlike the Kindle one.
        Assert.DoesNotContain("Review prompt", nook);
        PlayToResults();
        Do("tap btnTwitter", "alert OK", "tap btnFaceBook");
        nook = Printed();
        // The Nook share message has no store link before the credit, while the Kindle and lite
        // messages do.
        Assert.Contains("points in @srivera #FlowerWarfare for the Nook Tablet. by @RocketForgeGames\"", nook);
        Assert.Contains("Check out this great Nook game", nook);
        Assert.Contains("with link Flower Warfare https://nook.example/store/full", nook);

        // The lite build on a generic Android device uses the free store link in every share
        // channel.
        ToMenu(true);
        Assert.Contains("Analytics: session started, key YOUR_FLURRY_API_KEY_ANDROID_FREE", Printed());
        PlayToResults();
        Do("tap btnTwitter", "alert OK", "tap btnFaceBook", "alert OK", "tap btnEmail");
        string lite = Printed();
        Assert.Contains("#FlowerWarfare for Android. https://play.example/store/free by", lite);
        Assert.Contains("with link Flower Warfare https://play.example/store/free", lite);
        Assert.Contains("Check out this great FREE Android game", lite);
        Assert.Contains("download the game here: https://play.example/store/free\"", lite);
    }

    [Fact]
    public void Operating_system_is_cached_only_for_iOS_and_Android()
    {
        Start();
        Application.platform = RuntimePlatform.OSXPlayer;
        // On a platform that is neither iOS nor Android the property returns the zero value, and
        // nothing is cached, so the next read looks at the platform again.
        Assert.Equal((OperatingSystem)0, OperatingSystems.operatingSystem);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Equal(OperatingSystem.iOS, OperatingSystems.operatingSystem);
        Application.platform = RuntimePlatform.Android;
        // Once iOS has been found, that result is kept even after the platform changes to Android.
        Assert.Equal(OperatingSystem.iOS, OperatingSystems.operatingSystem);
    }

    [Fact]
    public void Viewport_letterboxes_tall_screens_fills_Kindle_and_Nook_and_iPad_camera_takes_3_to_2()
    {
        Start(false, "Android Tablet", 1024, 768);
        Do("wait 0.1");
        Rect rect = Camera.main.rect;
        Assert.Equal(0f, rect.x, 3);
        Assert.Equal(1f, rect.width, 3);
        // A 1024x768 screen is taller than 3:2, so the view is letterboxed. 1024 / 1.5 = 682.67 px
        // of height gives a rect height of 0.889, and the rect is centred with y = (1 - 0.889) / 2
        // = 0.056.
        Assert.Equal(1024f / 1.5f / 768f, rect.height, 3);
        Assert.Equal((1f - rect.height) / 2f, rect.y, 3);

        Start(false, "Android Phone", 480, 320);
        Do("wait 0.1");
        // 480x320 is exactly 3:2, so the camera keeps the full screen.
        Assert.Equal(new Rect(0, 0, 1, 1), Camera.main.rect);

        foreach (string model in new[] { "Kindle Fire", "KFTT", "BNTV250", "BNTV600" })
        {
            Start(false, model, 1024, 600);
            Do("wait 0.1");
            // These Kindle and Nook models keep a full-screen rect even though 1024x600 is not
            // 3:2.
            Assert.Equal(new Rect(0, 0, 1, 1), Camera.main.rect);
        }

        Start(false, "iPad", 1024, 768);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Do("wait 5", "tap btnPlay", "wait 3");
        Assert.Equal("Game", EngineHost.LoadedLevelName);
        // At full screen the letterbox alone would give 4:3; the 3:2 is the camera's own aspect.
        Camera.main.rect = new Rect(0, 0, 1, 1);
        Assert.Equal(1.5f, Camera.main.aspect, 3);
    }

    [Fact]
    public void Material_targets_by_screen_and_fallbacks_by_suffix()
    {
        Start(false, "Android Phone", 480, 320);
        // 480x320 maps to the phone target with scale 1, and the loader then gets the material
        // with the "~iphone" suffix.
        Assert.Equal(Prop_MaterialManager.TARGET.iPhone, Prop_MaterialManager.instance.target);
        Assert.Equal(1f, Prop_MaterialManager.instance.scaleFactor);
        Assert.Equal("MenuBackground~iphone", GameObject.Find("pManagers/pMaterialLoader").renderer.sharedMaterial.name);

        Start(false, "Android Tablet", 1536, 1152);
        Assert.Equal(Prop_MaterialManager.TARGET.iPad, Prop_MaterialManager.instance.target);
        Assert.Equal(1.5f, Prop_MaterialManager.instance.scaleFactor);
        // At 1536x1152 the tablet target has scale 1.5. No MenuBackground material exists for it,
        // so the lookup logs the miss and the renderers keep the materials asserted below.
        Assert.Contains("Debug.Log: No Material for name: MenuBackground", Printed());
        Assert.Equal("pMaterialLoader", GameObject.Find("pManagers/pMaterialLoader").renderer.sharedMaterial.name);
        Assert.Equal("Loading", GameObject.Find("pManagers/pLoadingMaterialLoader").renderer.sharedMaterial.name);

        Start(false, "Android Tablet", 2048, 1536);
        Assert.Equal(Prop_MaterialManager.TARGET.iPadRetina, Prop_MaterialManager.instance.target);

        // A Retina phone falls back to the plain phone suffix; a missing name is looked for again.
        Start();
        Prop_MaterialManager manager = Prop_MaterialManager.instance;
        Assert.Equal(Prop_MaterialManager.TARGET.iPhoneRetina, manager.target);
        Material title = new Material(Shader.Find("Diffuse"));
        title.name = "Title~iphone";
        Resources.Register("Title~iphone", title);
        Assert.Same(title, manager.MaterialForKey("Title"));
        Printed();
        Assert.Null(manager.MaterialForKey("Nothing"));
        Assert.Null(manager.MaterialForKey("Nothing"));
        // Each missing lookup logs again, so two calls give two lines. Splitting on the message
        // yields one more piece than the number of times it occurs, hence the -1.
        Assert.Equal(2, Printed().Split("No Material for name: Nothing").Length - 1);
    }
}

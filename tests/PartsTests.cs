// The parts other scripts or a build use: build and system, cameras, materials, helpers.
using System.IO;
using UnityEngine;
using Xunit;

public class PartsTests : MenuPlay
{
    [Fact]
    public void Build_system_and_lite_flags_come_from_markers_and_platform()
    {
        // The second Start in this test restores the statics, so the lite boot below sets its
        // build and flags from scratch.
        Start();
        Do("wait 0.1");
        Assert.Equal(Build.Default, Builds.build);
        Assert.Equal(OperatingSystem.Android, OperatingSystems.operatingSystem);
        Assert.False(Managers.SettingsMgr.IsLiteBuild || Managers.SettingsMgr.IsGoogleLiteBuild);

        Start(true);
        Do("wait 0.1");
        Assert.Equal(Build.GooglePlayLite, Builds.build);
        Assert.True(Managers.SettingsMgr.IsLiteBuild && Managers.SettingsMgr.IsGoogleLiteBuild);
        Assert.False(Managers.SettingsMgr.IsAmazonLiteBuild || Managers.SettingsMgr.IsNookLiteBuild);
    }

    [Fact]
    public void Menu_and_results_cameras_are_pillarboxed_to_480x320_on_a_wide_phone()
    {
        ToMenu();
        Rect rect = Camera.main.rect;
        // The default 800x480 screen is 1.667 wide per tall against 480x320's 1.5, so the view
        // keeps 1.5 / 1.667 = 0.9 of the width, centred 0.05 from each side, at full height.
        Assert.Equal(0.05f, rect.x, 3);
        Assert.Equal(0.9f, rect.width, 3);
        Assert.Equal(0f, rect.y, 3);
        Assert.Equal(1f, rect.height, 3);
        PlayToResults();
        Assert.Equal(0.9f, Camera.main.rect.width, 3);
    }

    [Fact]
    public void Material_manager_picks_the_target_and_hands_materials_to_its_loaders()
    {
        Start();
        Prop_MaterialManager manager = Prop_MaterialManager.instance;
        Assert.Equal(Prop_MaterialManager.TARGET.iPhoneRetina, manager.target);
        // 800 is the default screen width Start passes; the expected scale is that over 960.
        Assert.Equal(800f / 960f, manager.scaleFactor, 4);
        Assert.Equal("MenuBackground@2x~iphone", GameObject.Find("pManagers/pMaterialLoader").renderer.sharedMaterial.name);
        Assert.Equal("Loading", GameObject.Find("pManagers/pLoadingMaterialLoader").renderer.sharedMaterial.name);

        // Releasing all resources, then the one, still leaves the key yielding the same material.
        manager.ReleaseResources();
        Assert.Equal("MenuBackground@2x~iphone", manager.MaterialForKey("MenuBackground").name);
        manager.ReleaseResource("MenuBackground");
        Assert.Equal("MenuBackground@2x~iphone", manager.MaterialForKey("MenuBackground").name);
    }

    [Fact]
    public void Queues_frame_rate_save_file_child_lookups_and_local_high_scores()
    {
        Start();
        RenderQueueSorter sorter = Find<RenderQueueSorter>();
        Material[] background = sorter.queueGroups[0].materials;
        Material gui = sorter.queueGroups[1].materials[0];
        Do("wait 5");
        // By 5 s the sorter object is gone, having set both background materials to queue 3000 and
        // the GUI material to 3100.
        Assert.Null(Find<RenderQueueSorter>());
        Assert.Equal(3000, background[0].renderQueue);
        Assert.Equal(3000, background[1].renderQueue);
        Assert.Equal(3100, gui.renderQueue);

        // After boot the save file holds only the bonus flag.
        Assert.Equal(new[] { "<SaveData>", "\t<hasAwaredPremiumBonus>True</hasAwaredPremiumBonus>", "</SaveData>" }, File.ReadAllLines(Path.Combine(dataPath, "SaveData.xml")));
        Assert.False(Shown("pMenuJalmefen/Jalmefen/Bazooka"));
        Assert.True(Shown("pMenuJalmefen/Jalmefen/AssaultRifle1"));

        Do("tap btnPlay", "wait 3", "tap btnDismissTraining", "wait 1");
        // The meter reads 30.00 because the device steps 30 frames a second.
        Assert.Equal("30.00", GameObject.Find("UIContainer/FPSMeter").guiText.text);
        WaitForResults();
        // On a fresh folder the one run is also the local best of both kinds.
        Assert.Equal(Managers.ScoreMgr.CurrentPointScore, Managers.ScoreMgr.GetLocalPointsHighScore());
        Assert.Equal(Managers.ScoreMgr.CurrentDistanceScore, Managers.ScoreMgr.GetLocalDistanceHighScore());
    }
}

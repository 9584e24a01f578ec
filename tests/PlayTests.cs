// Play, each case through the host's start and the device's input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : InPlay
{
    [Fact]
    public void Game_start_training_panel_holds_the_intro_then_buttons_pulse()
    {
        Start();
        Do("wait 8", "tap btnPlay", "wait 3");
        Assert.Contains("Panel: pnl_HowToPlayInGame shown", Printed());
        // Find runs only after the tap on btnPlay and the three second wait, so the controller it
        // returns belongs to this run.
        player = Find<PlayerController>();
        Do("wait 10");
        // Asserting with a precision of 2 rounds both values to two decimals; -8.75 is also the
        // offset that the distance text adds to X in the running test.
        Assert.Equal(-8.75f, X, 2);
        // Ten more seconds pass with the panel still up, yet the state stays EPICEVENT and sfx40,
        // the first intro sound, has not played, so the intro waits for the panel.
        Assert.Equal(GAMESTATE.EPICEVENT, State);
        Assert.DoesNotContain("Sound: sfx40", Printed());

        Do("tap btnDismissTraining");
        // Dismissing the panel stores TrainingHasShown as 1, and that stored value is what lets
        // the second Start at the end of this test skip the panel.
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("TrainingHasShown", 0));
        Assert.True(Until(() => State == GAMESTATE.GAME, 15));
        string intro = Printed();
        Assert.Contains("Panel: pnl_HowToPlayInGame hidden", intro);
        // Each search starts where the previous sound was found, so the five sounds must appear in
        // this order; a missing or earlier one makes IndexOf return -1.
        int at = 0;
        foreach (string sound in new string[] { "sfx40", "sfx41", "sfx42", "sfx39", "sfx8" })
        {
            at = intro.IndexOf("Sound: " + sound, at);
            Assert.True(at >= 0, sound + " missing or out of order in the intro");
        }
        Assert.True(GameObject.Find("pIN(Clone)/IntroHouse/Window_Light_On").renderer.enabled);
        Assert.Equal("music1", GameObject.Find("pManagers/pAudBackground").audio.clip.name);
        Do("wait 0.5");
        // A scale above 1.1 on both button graphics half a second into play is how the test
        // detects the pulse.
        Assert.True(GameObject.Find("pGUIController/pJumpButtonGraphic").transform.localScale.x > 1.1f);
        Assert.True(GameObject.Find("pGUIController/pShootButtonGraphic").transform.localScale.x > 1.1f);
        // X has moved on from the -8.75 it held while the panel was up.
        Assert.True(X > -5f);

        // The next start skips the panel and the intro goes on by itself.
        Start();
        Do("wait 8", "tap btnPlay", "wait 3");
        Assert.DoesNotContain("pnl_HowToPlayInGame shown", Printed());
        Assert.True(Until(() => State == GAMESTATE.GAME, 10));
    }

    [Fact]
    public void Track_spawns_ahead_pools_behind_a_transition_every_fifth_piece_with_pickups_and_enemies()
    {
        EnterPlay();
        List<PlatformSegment> order = new List<PlatformSegment>();
        List<PlatformSegment> live = new List<PlatformSegment>();
        Renderer marker = GameObject.Find("pGUIController/pDistanceToCityMarker").renderer;
        float shown = -1f, hidden = -1f;
        // The delegate runs once per driven frame and returns true to stop; the 120 is the limit
        // passed to Drive.
        Assert.True(Drive(delegate
        {
            // Transition pieces wait active, parked off the track.
            PlatformSegment[] now = Active<PlatformSegment>().Where(p => p.transform.position.y > -100f).OrderBy(p => p.transform.position.x).ToArray();
            // Transition pieces are parked below -100 and are filtered out, so no more than two
            // pieces may be on the track at once.
            Assert.True(now.Length <= 2);
            // A piece that was on the track last frame but not now has been pooled: it must be
            // inactive and parked at y -200.
            foreach (PlatformSegment gone in live.Except(now))
            {
                Assert.False(gone.gameObject.active);
                Assert.Equal(-200f, gone.transform.position.y);
            }
            foreach (PlatformSegment piece in now.Except(order))
            {
                // Pieces sit 160 apart from 80, in the order they appear: the first at 80, the
                // second at 240, the eighth at 80 + 160 * 7 = 1200.
                Assert.Equal(80f + 160f * order.Count, piece.transform.position.x);
                Assert.Equal(2, piece.GetComponentsInChildren<PowerUp>().Length);
                // An enemy counts for this piece when it is alive and stands within 0.01 of one of
                // the piece's spawn points.
                int enemies = Active<EnemyController>().Count(e => e.IsAlive && piece.enemySpawnPointList.Any(
                    s => (s.transform.position - e.transform.position).magnitude < 0.01f));
                // The count is capped at 3, so a piece with 5 spawn points holds 3 enemies and one
                // with 2 holds 2.
                Assert.Equal(Mathf.Min(3, piece.enemySpawnPointList.Length), enemies);
                order.Add(piece);
            }
            live = new List<PlatformSegment>(now);
            // shown keeps the first frame the distance marker appears, and hidden the first frame
            // it is gone after that, for the 4 second check below.
            if (marker.enabled && shown < 0f)
            {
                shown = Time.time;
            }
            if (!marker.enabled && shown > 0f && hidden < 0f)
            {
                hidden = Time.time;
            }
            return order.Count == 8;
        }, 120));
        string[] names = order.Select(p => p.name.Substring(0, 3)).ToArray();
        // The first three letters of each name give the expected sequence: the intro piece, three
        // of one kind, a transition fifth, then three of the next kind.
        Assert.Equal(new string[] { "pIN", "pN0", "pN0", "pN0", "pNC", "pC1", "pC1", "pC1" }, names);
        // The three pieces after the intro must have three different full names, not one piece
        // repeated.
        Assert.Equal(3, order.Skip(1).Take(3).Select(p => p.name).Distinct().Count());
        // The seventh piece sits at y 30, the ground height that the zone test expects in
        // CITYROOF.
        Assert.Equal(30f, order[6].transform.position.y);
        // Precision 1 rounds both values to one decimal, so the marker must stay visible for 4
        // seconds, give or take about 0.05.
        Assert.Equal(4f, hidden - shown, 1);
    }

    [Fact]
    public void Zone_changes_block_input_play_the_cutscene_log_the_pass_change_sky_and_music()
    {
        EnterPlay();
        Material sky = GameObject.Find("SkyPlane").renderer.material;
        GameManager gm = GameManager.instance;
        // Each cutscene shows itself: the bazooka for the rocket, the lift to 41 before the roof
        // fall, the hook, the wrecking ball dropping on the catapult.
        var zones = new[]
        {
            new { env = ENVIRONMENTS.CITYROOF, zone = "Neighborhood[1]", sounds = "sfx7", music = "music4", ground = 30f, sky = gm.skyPlane_Normal_Diffuse,
                shown = (System.Func<bool>)(() => GameObject.Find("pPlayer/Bazooka") != null) },
            new { env = ENVIRONMENTS.TRAINYARD, zone = "Rooftops[1]", sounds = "sfx5 sfx5 sfx5", music = "music2", ground = 0f, sky = gm.skyPlane_TrainWarped_Diffuse,
                shown = (System.Func<bool>)(() => Y > 40.5f) },
            new { env = ENVIRONMENTS.CONSTRUCTIONYARD, zone = "Trainyard[1]", sounds = "sfx0 sfx37", music = "music3", ground = 0f, sky = gm.tier4_SkyPlane_Construction_Diffuse,
                shown = (System.Func<bool>)(() => GameObject.Find("pY1TransitionHook(Clone)") != null) },
            new { env = ENVIRONMENTS.NEIGHBORHOOD, zone = "Construction[1]", sounds = "sfx38 sfx5 sfx5 sfx1", music = "music1", ground = 0f, sky = gm.tier4_SkyPlane_Neighborhood_Diffuse,
                shown = (System.Func<bool>)(() => GameObject.Find("pYN(Clone)/pY1Transition2/Y1Trans2WreckBall").transform.position.y < 4f) },
        };
        foreach (var z in zones)
        {
            // Each zone starts by driving play until the next EPICEVENT, with at most 120 as the
            // limit.
            Assert.True(Drive(() => State == GAMESTATE.EPICEVENT, 120), "no way into " + z.env);
            Assert.Equal(z.env, gm.CurrentEnvironment);
            bool seen = false;
            // The condition ends in && false, so it never holds; Until only samples z.shown for
            // 2.1 seconds, and |= keeps seen true once the cutscene has shown itself.
            Until(() => (seen |= z.shown()) && false, 2.1f);
            // Key A pressed during the cutscene must leave no player bullet, which shows that
            // input is blocked.
            Do("key A");
            Assert.Empty(PlayerBullets());
            // The same |= sampling goes on here, so the wait succeeds only if the cutscene was
            // seen at some point and the state is back to GAME.
            Assert.True(Until(() => (seen |= z.shown()) && State == GAMESTATE.GAME, 15), "the cutscene into " + z.env);
            string p = Printed();
            // The completion event names the zone just left, not the one being entered.
            Assert.Contains("g_Zone Completed {Zone=" + z.zone + "}", p);
            int at = 0;
            foreach (string sound in z.sounds.Split(' '))
            {
                // The +1 starts the next search after the last match, so "sfx5 sfx5 sfx5" needs
                // three separate sounds; a missing one gives -1 + 1 = 0 and fails the check.
                at = p.IndexOf("Sound: " + sound, at) + 1;
                Assert.True(at > 0, sound + " missing in the cutscene into " + z.env);
            }
            Do("wait 1");
            Assert.Equal(z.music, GameObject.Find("pManagers/pAudBackground").audio.clip.name);
            Assert.Equal(GAMESTATE.GAME, State);
            // Y must match the zone's ground to one decimal: 30 for CITYROOF, 0 for the others.
            Assert.Equal(z.ground, Y, 1);
            Color c = sky.color;
            // The sky passes when the summed red, green and blue differences stay under 0.15, the
            // same test as Near, with alpha ignored.
            Assert.True(Mathf.Abs(c.r - z.sky.r) + Mathf.Abs(c.g - z.sky.g) + Mathf.Abs(c.b - z.sky.b) < 0.15f, z.env + " sky " + c);
        }
    }

    [Fact]
    public void Running_speeds_up_every_second_piece_shows_whole_metres_camera_follows()
    {
        EnterPlay();
        Transform cam = Camera.main.transform;
        // Speed over 20 units just past each piece's entry, clear of the last piece's debris.
        List<float> speeds = new List<float>();
        foreach (float entry in new float[] { 163f, 323f, 483f })
        {
            // Measuring starts five units past each entry and ends twenty units later, within 5 of
            // the limits used here.
            Assert.True(Drive(() => X > entry + 5f, 30));
            float x0 = X, t0 = Time.time;
            Assert.True(Drive(() => X > entry + 25f, 5));
            // Speed is units per second over that stretch: 20.4 units in 1.7 seconds gives 12.
            speeds.Add((X - x0) / (Time.time - t0));
            // The distance text is the whole part of X + 8.75 with "m" added: X = 188.3 shows
            // "197m".
            Assert.Equal((int)(X + 8.75f) + "m", Text("UIContainer/pDistanceScore"));
            // Precision 0 rounds both to whole numbers, so the camera must stay about three units
            // ahead of X.
            Assert.Equal(X + 3f, cam.position.x, 0);
        }
        // Rounded to whole numbers, the speed goes from 12 to 13 and then holds at 13.
        Assert.Equal(12f, speeds[0], 0);
        Assert.Equal(13f, speeds[1], 0);
        Assert.Equal(13f, speeds[2], 0);
    }

    [Fact]
    public void Jump_short_press_jumps_lower_none_in_epic_event_or_paused()
    {
        Start();
        Do("wait 8", "tap btnPlay", "wait 3");
        player = Find<PlayerController>();
        // Key, press and release all come before the panel is dismissed, and Y stays at 0.1, so
        // jumping is off during the epic event.
        Do("key Space", "press pJumpButton", "wait 0.5", "release pJumpButton");
        Assert.Equal(0.1f, Y, 2);
        Do("tap btnDismissTraining");
        Assert.True(Until(() => State == GAMESTATE.GAME, 15));
        Do("wait 0.5");

        // A one second hold, a tap and the Space key each give one jump, and each jump is measured
        // until landing.
        float held = Peak("press pJumpButton", 1f, "release pJumpButton");
        float tapped = Peak("tap pJumpButton");
        float key = Peak("key Space");
        Assert.True(held > 3.5f, "held jump " + held);
        // A tap must rise above 2 but stay at least one unit under the held jump.
        Assert.True(tapped > 2f && tapped < held - 1f, "short jump " + tapped);
        // The Space key jumps as high as a tap, to one decimal.
        Assert.Equal(tapped, key, 1);

        // Space and a tap on the jump button come while the game is paused, so after resuming
        // nothing should rise.
        Do("tap pPauseButton", "key Space", "tap pJumpButton", "tap pResumeButton");
        // Peak(null) issues no command, only waits up to two seconds for a landing that never
        // comes, and returns the highest Y seen.
        Assert.True(Peak(null) < 0.1f);
    }

    // Runs the command, holds for the seconds, runs the release; then frames until the player is
    // back on the ground. The highest y seen.
    float Peak(string command, float hold = 0f, string release = null)
    {
        // top starts at Y and only grows, because each evaluation of the conditions below folds
        // the current Y into it.
        float top = Y;
        if (command != null)
        {
            Do(command);
        }
        // top is never below zero once Y starts at or above ground, so this condition stays false
        // and the wait only samples Y for the hold; with hold 0 it returns at once.
        Until(() => (top = Mathf.Max(top, Y)) < 0f, hold);
        if (release != null)
        {
            Do(release);
        }
        // Ends once top has gone past 0.1 and Y is back under 0.01, that is, after a rise and a
        // landing, or after two seconds without one.
        Until(() => (top = Mathf.Max(top, Y)) > 0.1f && Y < 0.01f, 2);
        // The short wait after landing lets the next Peak start from the ground.
        Do("wait 0.2");
        return top;
    }

    [Fact]
    public void Shoot_fires_a_pooled_bullet_with_a_flash_at_most_once_in_2_s()
    {
        EnterPlay();
        Do("tap pShootButton");
        Bullet[] shot = PlayerBullets();
        Assert.Single(shot);
        Assert.NotNull(GameObject.Find("pFlowerMeshMuzzleFlash(Clone)"));
        GameObject bullet = shot[0].gameObject;
        // The bullet appears more than one unit ahead of X.
        Assert.True(bullet.transform.position.x > X + 1f);

        // Key A half a second after the tap fires nothing, and there is still one bullet.
        Do("wait 0.5", "key A");
        Assert.Single(PlayerBullets());
        Do("wait 1");
        // At 1.5 seconds the bullet has been pooled: it is inactive and parked at y -20.
        Assert.False(bullet.active);
        Assert.Equal(-20f, bullet.transform.position.y);
        // FindObjectsOfType skips inactive objects, so the pooled bullet is no longer listed.
        Assert.Empty(PlayerBullets());

        // This press comes 2 seconds after the first shot (0.5 + 1 + 0.5), and it fires again.
        Do("wait 0.5", "key A");
        Assert.Single(PlayerBullets());
    }

    static Bullet[] PlayerBullets()
    {
        // Enemy bullets share the Bullet type and are filtered out by BulletType.
        return Object.FindObjectsOfType(typeof(Bullet)).Cast<Bullet>().Where(b => b.BulletType == BULLETTYPE.PLAYERBULLET).ToArray();
    }

    [Fact]
    public void Enemies_shoot_once_in_range_despawn_behind_and_die_to_a_bullet_for_100_and_a_kill_count()
    {
        EnterPlay();
        Forget();
        Assert.True(Drive(() => Seen().Contains("Sound: sfx2"), 60, false));
        EnemyController shooter = EnemyAhead(28f);
        Assert.NotNull(shooter);
        Assert.Single(Active<Bullet>(), b => b.BulletType == BULLETTYPE.ENEMYBULLET);
        // The enemy's muzzle flash must be within two units of the shooter's x.
        Assert.Contains(Active<SpecialEffect>(), f => f.name.Contains("MuzzleFlash") && Mathf.Abs(f.transform.position.x - shooter.transform.position.x) < 2f);

        int score = Score;
        Do("tap pInvincibilityButton", "key A");
        Animation clips = shooter.GetComponentInChildren<Animation>();
        Assert.True(Until(() => clips.IsPlaying("Enemy@standingDeath"), 1));
        Assert.Contains("g_Enemies Killed {EnemyDeathType=Shot}", Seen());
        // A dead enemy is pooled by moving it to (-40, -40, 0); the check waits up to 1.5 seconds
        // for that.
        Assert.True(Until(() => shooter.transform.position == new Vector3(-40f, -40f, 0f), 1.5f));
        Do("wait 0.1");
        // The kill adds 100 times Multiplier, truncated: a multiplier of 1.5 adds 150.
        Assert.Equal(score + (int)(100 * Multiplier), Score);
        Assert.Equal(1, GameManager.instance.NumEnemiesKilled);

        // Invincible, the player runs past the others: each shoots once and is put away behind it.
        HashSet<EnemyController> inRange = new HashSet<EnemyController>();
        int tier = player.FlowerPowerTier, lowest = tier;
        Forget();
        Drive(delegate
        {
            lowest = Mathf.Min(lowest, player.FlowerPowerTier);
            // An enemy counts once it is alive and between four units behind and 28 ahead of X;
            // the set keeps each one once.
            inRange.UnionWith(Active<EnemyController>().Where(e => e.IsAlive && e.transform.position.x < X + 28f && e.transform.position.x > X - 4f));
            return false;
        }, 8, false);
        Assert.NotEmpty(inRange);
        // Each enemy that came in range fired once, so the sfx2 count equals the set's size.
        Assert.Equal(inRange.Count, Count(Seen(), "Sound: sfx2"));
        Assert.Contains(inRange, e => e.transform.position == new Vector3(-40f, -40f, 0f));
        // lowest tracked the tier on every frame, and it never fell, so hits taken while
        // invincible cost nothing.
        Assert.Equal(tier, lowest);

        Forget();
        Assert.True(Drive(() => Seen().Contains("Sound: sfx35"), 120));
        // By the time sfx35 plays, ten enemies have been killed in this run.
        Assert.Equal(10, GameManager.instance.NumEnemiesKilled);
    }

    [Fact]
    public void Pickups_flower_adds_a_petal_points_add_value_invincibility_adds_to_stock_each_times_multiplier()
    {
        EnterPlay();
        PowerUp box = Take(p => p is PowerUpPointsBonus);
        // At the start the points bonus adds exactly its pointBonusValue.
        Assert.Equal(((PowerUpPointsBonus)box).pointBonusValue, gained);

        Take(p => p is PowerUpFlowerPower);
        // The flower pickup adds 50 and raises both the tier and the petals to 2.
        Assert.Equal(50, gained);
        Assert.Equal(2, player.FlowerPowerTier);
        Assert.Equal(2, Petals);

        box = Take(p => p is PowerUpPointsBonus);
        // At tier 2 the same kind of bonus gives 1.5 times its value, truncated: 75 becomes 112.
        Assert.Equal((int)(((PowerUpPointsBonus)box).pointBonusValue * 1.5f), gained);

        // The pickup raises the invincibility stock from 15 to 16 and scores 100 times the
        // multiplier recorded just before it.
        Assert.Equal("15", Text("pGUIController/pNumInvincibility"));
        Take(p => p is PowerUpInvincibility);
        Assert.Equal((int)(100 * multiplier), gained);
        Assert.Equal("16", Text("pGUIController/pNumInvincibility"));
        Renderer button = GameObject.Find("pGUIController/pInvincibilityButton").renderer;
        // The button has to turn off and back on, each within a second, which is the flash on a
        // pickup.
        Assert.True(Until(() => !button.enabled, 1));
        Assert.True(Until(() => button.enabled, 1));
    }

    /// <summary>
    /// gained and multiplier are written only by Take and are read right after it returns.
    /// </summary>
    int gained;
    float multiplier;

    // Plays on until the player takes a pickup of the kind; gained is what the score rose by.
    PowerUp Take(System.Func<PowerUp, bool> kind)
    {
        List<PowerUp> near = new List<PowerUp>();
        PowerUp taken = null;
        int before = Score;
        Assert.True(Drive(delegate
        {
            // A pickup that was listed as active last frame and is inactive now is counted as
            // taken.
            taken = near.FirstOrDefault(p => !p.IsActive);
            if (taken == null)
            {
                // While nothing has been taken, before and multiplier are refreshed on every
                // frame, so they hold the values from the frame just before the pickup.
                before = Score;
                multiplier = Multiplier;
                // Only active pickups of the requested kind within four units of X are watched.
                near = Active<PowerUp>().Where(p => p.IsActive && kind(p) && Mathf.Abs(p.transform.position.x - X) < 4f).ToList();
            }
            return taken != null;
        }, 200), "no pickup taken");
        gained = Score - before;
        return taken;
    }

    [Fact]
    public void Obstacles_debris_slows_and_costs_walkway_breaks_spikes_and_bullets_take_petals_pits_and_a_hit_at_none_kill()
    {
        EnterPlay();
        Debris debris = null;
        Assert.True(Drive(() => (debris = Active<Debris>().FirstOrDefault(d => d.animation.IsPlaying("pDebris@hit"))) != null, 60));
        // The popup shows -25 times Multiplier truncated toward zero: with 1.5 it reads "-37".
        Assert.Equal(((int)(-25 * Multiplier)).ToString(), Text("pScoreChangeEffect(Clone)"));
        float x = X;
        Do("wait 1");
        // With precision 0, the second after the hit covers three quarters of runSpeed.
        Assert.Equal(0.75f * player.runSpeed, X - x, 0);
        // After 2.2 seconds more the slowdown is over, and a full second covers runSpeed.
        Do("wait 1.2");
        x = X;
        Do("wait 1");
        Assert.Equal(player.runSpeed, X - x, 0);

        Animation board = null;
        Assert.True(Drive(() => (board = Active<FragileWalkway>().Select(w => w.GetComponentInChildren<Animation>())
            .FirstOrDefault(a => a.IsPlaying("Board@shake"))) != null, 60));
        // A board that starts shaking must break within two seconds.
        Assert.True(Drive(() => board.IsPlaying("Board@break"), 2));

        int tier = player.FlowerPowerTier;
        // One bullet takes one tier and one petal.
        Assert.True(TakeABullet());
        Assert.Equal(tier - 1, player.FlowerPowerTier);
        Assert.Equal(tier - 1, Petals);
        // Bullets are taken until the tier is 0; the next hit, at no power, should kill.
        while (player.FlowerPowerTier > 0)
        {
            Assert.True(TakeABullet());
        }
        Forget();
        // The condition is always false, so Drive runs the full 30 and returns false, and by then
        // the player is dead.
        Assert.False(Drive(() => false, 30, false));
        Assert.False(player.IsAlive);
        Assert.Contains("g_Game Over", Seen());

        // Another run: spikes take a petal, then a pit kills.
        EnterPlay();
        Assert.True(Drive(() => GameManager.instance.CurrentEnvironment == ENVIRONMENTS.CITYROOF && State == GAMESTATE.GAME, 120));
        tier = player.FlowerPowerTier;
        Assert.True(Drive(() => Active<Spikes>().Any(p => Mathf.Abs(p.transform.position.x - X) < 1.5f), 120, true, false));
        // Reaching spikes must cost a tier within half a second.
        Assert.True(Until(() => player.FlowerPowerTier == tier - 1, 0.5f));
        Assert.True(Drive(() => GameManager.instance.CurrentEnvironment == ENVIRONMENTS.TRAINYARD && State == GAMESTATE.GAME, 120));
        Assert.False(Drive(() => false, 120, true, false));
        Assert.False(player.IsAlive);
        // The player fell below -0.5 next to a pit, whose x less 6 is within four units of X.
        Assert.True(Y < -0.5f && Active<Pit>().Any(p => Mathf.Abs(p.transform.position.x - 6f - X) < 4f));
    }

    [Fact]
    public void Flower_power_tiers_dark_overlay_and_blink_at_0_warp_blend_sky_and_nirvana_above()
    {
        EnterPlay();
        Material overlay = GameObject.Find("TierZeroEffectQuad").renderer.material;
        Renderer button = GameObject.Find("pGUIController/pInvincibilityButton").renderer;
        Assert.Equal(0f, overlay.color.a);
        Assert.True(TakeABullet());
        // One bullet takes the first tier down to 0.
        Assert.Equal(0, player.FlowerPowerTier);
        bool off = false, on = false;
        // off latches when the button first hides and on when it shows again after that; && false
        // keeps the drive going for the full 2.2 seconds.
        Drive(() => (off |= !button.enabled) && (on |= off && button.enabled) && false, 2.2f);
        Assert.True(on, "the invincibility button does not blink");
        Assert.True(overlay.color.a > 0.4f);
        Do("key A");
        // At tier 0 shooting still works, but with pMuzzleFlash instead of the
        // pFlowerMeshMuzzleFlash that the shooting test expects.
        Assert.NotNull(GameObject.Find("pMuzzleFlash(Clone)"));

        GameManager gm = GameManager.instance;
        Material sky = GameObject.Find("SkyPlane").renderer.material;
        Forget();
        Assert.True(Drive(() => player.FlowerPowerTier == 1, 120));
        Do("wait 3.5");
        // At tier 1 the dark overlay fades under 0.1 within 3.5 seconds.
        Assert.True(overlay.color.a < 0.1f);
        Assert.True(Drive(() => player.FlowerPowerTier == 2, 120));
        Do("wait 4");
        // At tier 2 every morph on the track has reached full progress.
        Assert.All(Active<MorphTargets>().Where(m => m.transform.position.y > -100f), m => Assert.Equal(1f, m.attributeProgress[0]));
        // A warped piece is parked unwarped.
        PlatformSegment passed = Active<PlatformSegment>().Where(p => p.transform.position.y > -100f).OrderBy(p => p.transform.position.x).First();
        Assert.True(Drive(() => !passed.gameObject.active, 60));
        // The true argument includes inactive children, which is needed because the pooled piece
        // is inactive.
        Assert.All(passed.GetComponentsInChildren<MorphTargets>(true), m => Assert.Equal(0f, m.attributeProgress[0]));
        Assert.True(Drive(() => player.FlowerPowerTier == 3, 120));
        Do("wait 3");
        Assert.All(Active<PlatformSegment>().Where(p => p.transform.position.y > -100f),
            p => Assert.Equal(1f, p.GetComponentInChildren<Renderer>().sharedMaterial.GetFloat("_Blend")));
        Assert.True(Near(sky.color, gm.CurrentEnvironment == ENVIRONMENTS.CITYROOF ? gm.skyPlane_CityRoofWarped_Diffuse : gm.skyPlane_TrainWarped_Diffuse));
        Assert.True(Drive(() => player.FlowerPowerTier == 4, 120));
        Assert.Contains("g_Nirvana Achieved", Seen());
        Do("wait 3");
        Color[] nirvana = { gm.tier4_SkyPlane_Neighborhood_Diffuse, gm.tier4_SkyPlane_CityRoof_Diffuse, gm.tier4_SkyPlane_Train_Diffuse, gm.tier4_SkyPlane_Construction_Diffuse };
        // The index is the environment's value minus one, so this array must follow ENVIRONMENTS
        // in order, starting at 1.
        Assert.True(Near(sky.color, nirvana[(int)gm.CurrentEnvironment - 1]));
    }

    static bool Near(Color a, Color b)
    {
        // Alpha is ignored; channel differences of 0.05 each sum to 0.15, which is not below the
        // limit and fails.
        return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) < 0.15f;
    }

    [Fact]
    public void Invincibility_uses_one_for_10_s_with_its_effect_then_cools_down_20_s_empty_stock_plays_44()
    {
        // Lite, nothing in stock: a tap plays sound 44.
        EnterPlay(true);
        // The true argument gives an empty stock; the comment above calls it Lite.
        Assert.Equal("0", Text("pGUIController/pNumInvincibility"));
        Forget();
        Do("tap pInvincibilityButton");
        Assert.Contains("Sound: sfx44", Seen());

        EnterPlay();
        Assert.True(Drive(() => EnemyAhead(40f) != null, 60, false));
        Forget();
        Do("tap pInvincibilityButton");
        float used = Time.time;
        Assert.Contains("Sound: sfx46", Seen());
        // One use brings the stock from 15 to 14, and the button is swapped for its unavailable
        // graphic.
        Assert.Equal("14", Text("pGUIController/pNumInvincibility"));
        Assert.NotNull(GameObject.Find("pPlayer/pInvincibilityEffect(Clone)"));
        Renderer available = GameObject.Find("pGUIController/pInvincibilityButton").renderer;
        Renderer unavailable = GameObject.Find("pGUIController/pInvincibilityUnavailable").renderer;
        Assert.False(available.enabled);
        Assert.True(unavailable.enabled);

        // Running into the enemy and its bullet costs no petal.
        int tier = player.FlowerPowerTier;
        float enemyX = EnemyAhead(40f).transform.position.x;
        // tier keeps the lowest tier seen, which never goes below zero, so the drive runs the full
        // 9.5 seconds.
        Drive(() => (tier = Mathf.Min(tier, player.FlowerPowerTier)) < 0, 9.5f, false);
        Assert.True(X > enemyX + 10f);
        Assert.Contains("Sound: sfx2", Seen());
        // Running through the enemy and its bullet left the tier at 1.
        Assert.Equal(1, tier);
        // A second tap during the effect plays sfx45 and uses none of the stock.
        Do("tap pInvincibilityButton");
        Assert.Contains("Sound: sfx45", Seen());
        Assert.Equal("14", Text("pGUIController/pNumInvincibility"));
        // After about 10 seconds the effect is over, so a bullet can hit again.
        Assert.True(TakeABullet());

        Assert.True(Drive(() => available.enabled && !unavailable.enabled, 25));
        // The button comes back 20 seconds after use, rounded to whole seconds.
        Assert.Equal(20f, Time.time - used, 0);
    }

    [Fact]
    public void HUD_shows_score_with_popups_distance_petals_and_health_bar()
    {
        EnterPlay();
        Assert.Equal("0", Text("UIContainer/pScoreHud"));
        // Only one bar exists at a time, and its index is one above the petals: 1 petal shows
        // FlowerBar2.
        Assert.Equal(new int[] { 2 }, Enumerable.Range(0, 6).Where(Bar));
        Assert.Equal(1, Petals);

        Assert.True(Drive(() => Score > 0, 30));
        SpriteText popup = GameObject.Find("pScoreChangeEffect(Clone)").GetComponent<SpriteText>();
        // The score started at 0, so the first gain shows as "+" and the whole score, in green.
        Assert.Equal("+" + Score, popup.Text);
        Assert.Equal(Color.green, popup.color);
        Assert.Equal((int)(X + 8.75f) + "m", Text("UIContainer/pDistanceScore"));

        Assert.True(Drive(() => player.FlowerPowerTier == 2, 60));
        Assert.Equal(2, Petals);
        Assert.Equal(new int[] { 3 }, Enumerable.Range(0, 6).Where(Bar));

        int score = Score;
        Assert.True(Drive(delegate
        {
            popup = Active<ScoreChangeEffect>().Select(e => e.GetComponent<SpriteText>()).FirstOrDefault(t => t.Text.StartsWith("-"));
            // score keeps Score from each frame without a negative popup, so it is the value from
            // just before the loss.
            score = popup == null ? Score : score;
            return popup != null;
        }, 60));
        Assert.Equal(Color.red, popup.color);
        // A popup of "-25" parses to -25, and the score must have dropped by exactly that.
        Assert.Equal(score + int.Parse(popup.Text), Score);

        Assert.True(TakeABullet());
        Assert.Equal(1, Petals);
        Assert.Equal(new int[] { 2 }, Enumerable.Range(0, 6).Where(Bar));

        // The health bar stops at the most power and at one below none.
        HealthHud health = Find<HealthHud>();
        health.ChangeFlowerPower(9);
        Assert.Equal(new int[] { 5 }, Enumerable.Range(0, 6).Where(Bar));
        // ChangeFlowerPower(9) caps at FlowerBar5 and -9 stops at FlowerBar0, one below no petals.
        health.ChangeFlowerPower(-9);
        Assert.Equal(new int[] { 0 }, Enumerable.Range(0, 6).Where(Bar));
    }

    static bool Bar(int i)
    {
        // GameObject.Find returns only active objects, so hidden bars are not counted.
        return GameObject.Find("UIContainer/pHealthHud/FlowerBar" + i) != null;
    }

    [Fact]
    public void Game_over_saves_score_distance_top_five_and_lifetime_totals_then_shows_results()
    {
        int[] kills = new int[2];
        int score = 0, distance = 0, flowers = 0;
        for (int run = 0; run < 2; run++)
        {
            EnterPlay();
            Assert.True(Drive(() => player.FlowerPowerTier == 2, 60));
            Assert.True(TakeABullet());
            Assert.False(Drive(delegate
            {
                // The values are copied only while a GameManager exists, so after death they hold
                // the last ones seen.
                if (GameManager.instance != null)
                {
                    score = Score;
                    distance = (int)(X + 8.75f);
                    kills[run] = GameManager.instance.NumEnemiesKilled;
                    flowers = Find<PlatformManager>().NumFlowersCollected;
                }
                return false;
            }, 60, false));
            Assert.False(player.IsAlive);
            Do("wait 1");
            Assert.Equal("Results", EngineHost.LoadedLevelName);
            Assert.Equal(score, PlayerPrefs.GetInt("CurrentPointScore"));
            // The saved distance may be one more than the whole part that was last recorded.
            Assert.InRange(PlayerPrefs.GetInt("CurrentDistanceScore"), distance, distance + 1);
            Assert.Equal(kills[run], PlayerPrefs.GetInt("EnemiesKilled"));
            Assert.Equal(flowers, PlayerPrefs.GetInt("FlowersCollected"));
        }
        // The table is ascending and padded with 0, and the two top slots both hold score, so both
        // runs must end on the same score.
        Assert.Equal(new int[] { 0, 0, 0, score, score }, PlayerPrefsX.GetIntArray("HighPointScores", 0, 5));
        Assert.Equal(2 * score, PlayerPrefs.GetInt("LifetimePointScore"));
        // Both runs must have the same distance, since the lifetime total is twice the last one.
        Assert.Equal(2 * PlayerPrefs.GetInt("CurrentDistanceScore"), PlayerPrefs.GetInt("LifetimeDistanceScore"));
        Assert.Equal(kills[0] + kills[1], PlayerPrefs.GetInt("LifetimeEnemiesKilled"));
        Assert.Equal(2 * flowers, PlayerPrefs.GetInt("LifetimeFlowersCollected"));
    }

    [Fact]
    public void Pause_freezes_resumes_opens_the_store_asks_before_menu_and_restarts()
    {
        EnterPlay();
        AudioSource music = GameObject.Find("pManagers/pAudBackground").audio;
        Do("wait 1", "tap pPauseButton");
        float x = X;
        Do("wait 2");
        // Paused, X does not move in two seconds, and timeScale is 0.
        Assert.Equal(x, X);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.True(GameObject.Find("pGUIController/pPauseBlackBackground").renderer.enabled);
        // Find skips inactive objects, so a null means the pause button is hidden while the pause
        // menu is up.
        Assert.Null(GameObject.Find("pPauseButton"));
        foreach (string button in new string[] { "pResumeButton", "pMainMenuButton", "pRestartButton", "pIAPPanelButton" })
        {
            Assert.NotNull(GameObject.Find(button));
        }

        Do("tap pIAPPanelButton");
        Assert.Contains("Panel: pnl_Store_InGame shown", Printed());
        // The store panel hides the pause menu until btnBackToPause is tapped.
        Assert.Null(GameObject.Find("pResumeButton"));
        Do("tap btnBackToPause");
        Assert.Contains("Panel: pnl_Store_InGame hidden", Printed());
        Assert.NotNull(GameObject.Find("pResumeButton"));

        Do("tap pResumeButton", "wait 1");
        Assert.True(X > x + 10f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.Null(GameObject.Find("pResumeButton"));

        Do("tap pPauseButton", "tap pMainMenuButton");
        Assert.Contains("Alert: Lose Progess? - Proceeding will lose current progress. [Main Menu] [Cancel]", Printed());
        // Cancelling the alert leaves the Game level loaded.
        Do("alert Cancel", "wait 1");
        Assert.Equal("Game", EngineHost.LoadedLevelName);

        Do("tap pRestartButton", "wait 1");
        Assert.Equal("Game", EngineHost.LoadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        player = Find<PlayerController>();
        // Restart reloads the level, and the new player starts with X below zero.
        Assert.True(X < 0f);
        Assert.True(Until(() => State == GAMESTATE.GAME, 15));

        // Confirming Main Menu loads MainMenu, and timeScale is back to 1.
        Do("wait 1", "tap pPauseButton", "tap pMainMenuButton", "alert Main Menu", "wait 1");
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }
}

// The rules play rests on: score multipliers and truncation, the top-five lists, the track's cadence.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayRulesTests : InPlay
{
    [Fact]
    public void Scores_are_the_base_times_the_tier_multiplier_truncated_toward_zero()
    {
        EnterPlay();
        // Each change as the game manager raises it, with the multiplier then in force; the cause's
        // base is filled in by the cause's own event, raised just after.
        List<KeyValuePair<int, float>> changes = new List<KeyValuePair<int, float>>();
        List<int> bases = new List<int>();
        // Captures each raised amount with the multiplier then in force; the handlers below add
        // bases in the same order, so the two lists pair by index.
        GameManager.instance.IncreaseScore += (amount, at) => changes.Add(new KeyValuePair<int, float>(amount, Multiplier));
        PlatformManager track = Find<PlatformManager>();
        track.PlayerPoweredUpPoints += (value, at) => bases.Add(value);
        track.PlayerPoweredUpFlowerPower += (value, at) => bases.Add(50);
        track.PlayerPoweredUpInvincibility += (time, at) => bases.Add(100);
        track.PlayerHitObstacleDebris += at => bases.Add(-25);
        Find<EnemyManager>().EnemyWasKilled += (value, at) => bases.Add(100);

        // The bullet drops the tier to 0, a multiplier of 0.75, before the drive to the trainyard
        // gathers the rest.
        Assert.True(TakeABullet());
        Assert.Equal(0, player.FlowerPowerTier);
        Assert.True(Drive(() => GameManager.instance.CurrentEnvironment == ENVIRONMENTS.TRAINYARD, 150));

        Assert.Equal(bases.Count, changes.Count);
        for (int i = 0; i < changes.Count; i++)
        {
            // The cast truncates toward zero: 50 flower power at 0.75 gives 37 from 37.5, and
            // debris -25 at 1.5 gives -37 from -37.5, where rounding down would give -38.
            Assert.Equal((int)(bases[i] * changes[i].Value), changes[i].Key);
        }
        int[] amounts = changes.Select(c => c.Key).ToArray();
        Assert.Contains(37, amounts);
        Assert.Contains(75, amounts);
        Assert.Contains(150, amounts);
        Assert.Contains(-37, amounts);
        Assert.Equal(changes.Sum(c => c.Key), Score);
    }

    [Fact]
    public void Top_five_lists_take_a_run_better_than_the_lowest_and_stay_sorted()
    {
        Start();
        PlayerPrefsX.SetIntArray("HighPointScores", new int[] { 30, 5, 100, 10, 60 });
        PlayerPrefsX.SetIntArray("HighDistanceScores", new int[] { 300, 50, 400, 100, 200 });
        // The saved lists start unsorted; a run of 61 to 99 points and 201 to 299 metres beats the
        // lowest entries, 5 and 50, which drop out while the rest come back sorted ascending.
        int score = Die(), distance = PlayerPrefs.GetInt("CurrentDistanceScore");
        Assert.InRange(score, 61, 99);
        Assert.InRange(distance, 201, 299);
        Assert.Equal(new int[] { 10, 30, 60, score, 100 }, PlayerPrefsX.GetIntArray("HighPointScores", 0, 5));
        Assert.Equal(new int[] { 100, 200, distance, 300, 400 }, PlayerPrefsX.GetIntArray("HighDistanceScores", 0, 5));

        // The same run again, equal to the lowest kept: the lists stay as they are.
        int[] points = { score, score + 1, score + 2, score + 3, score + 4 };
        // The same boot and drive give the same run, which now only equals the lowest kept entry,
        // so both lists must stay unchanged.
        int[] distances = { distance, 1000, 2000, 3000, 4000 };
        PlayerPrefsX.SetIntArray("HighPointScores", points);
        PlayerPrefsX.SetIntArray("HighDistanceScores", distances);
        Assert.Equal(score, Die());
        Assert.Equal(distance, PlayerPrefs.GetInt("CurrentDistanceScore"));
        Assert.Equal(points, PlayerPrefsX.GetIntArray("HighPointScores", 0, 5));
        Assert.Equal(distances, PlayerPrefsX.GetIntArray("HighDistanceScores", 0, 5));
    }

    // Starts the game and lets the first enemy's bullet and touch end the run; the saved score.
    int Die()
    {
        EnterPlay();
        // With done never true and no shooting, Drive can only stop early by death or leaving the
        // Game level, so false is required.
        Assert.False(Drive(() => false, 60, false));
        Do("wait 1");
        Assert.Equal("Results", EngineHost.LoadedLevelName);
        return PlayerPrefs.GetInt("CurrentPointScore");
    }

    [Fact]
    public void Transition_piece_every_fifth_piece_difficulty_steps_to_3_then_alternates_and_pieces_are_reused()
    {
        EnterPlay();
        List<int> difficulties = new List<int>();
        Find<PlatformManager>().NewDifficulty += d => difficulties.Add(d);
        // Pieces at y -100 or below are parked off the track; the rest are ordered by x.
        List<PlatformSegment> order = new List<PlatformSegment>(Active<PlatformSegment>().Where(p => p.transform.position.y > -100f).OrderBy(p => p.transform.position.x));
        // Clears output so the warning count below covers only this drive.
        Forget();
        Assert.True(Drive(delegate
        {
            foreach (PlatformSegment piece in Active<PlatformSegment>().Where(p => p.transform.position.y > -100f && p.transform.position.x > order.Last().transform.position.x))
            {
                order.Add(piece);
            }
            return order.Count == 26;
        }, 300));
        string[] names = order.Select(p => p.name.Substring(0, 3)).ToArray();
        Assert.Equal(new string[]
        {
            "pIN", "pN0", "pN0", "pN0", "pNC", "pC1", "pC1", "pC1", "pC1", "pCT", "pT2", "pT2", "pT2", "pT2", "pTY",
            "pY3", "pY3", "pY3", "pY3", "pYN", "pN0", "pN0", "pN0", "pN0", "pNC", "pC1"
        }, names);
        Assert.Equal(new int[] { 1, 2, 3, 2, 3 }, difficulties);
        // The second neighborhood comes at difficulty 2, which has no pieces: the lowest is used.
        Assert.Equal(2, Count(Seen(), "WARNING: no plaform for the current difficulty"));
        // The second neighborhood's four pN0 pieces come from the three objects of the first, and
        // its pNC is the very object used before.
        Assert.Subset(new HashSet<PlatformSegment>(order.Skip(20).Take(4)), new HashSet<PlatformSegment>(order.Skip(1).Take(3)));
        Assert.Same(order[4], order[24]);
    }

    [Fact]
    public void A_zone_longer_than_its_pieces_refills_the_draw_with_the_pieces_not_on_the_track()
    {
        EnterPlay();
        // Twelve pieces a zone from four; this seed draws the piece still on the track at a refill.
        Random.seed = 2;
        Find<PlatformManager>().numPlatformsPerEnvironment = 12;
        List<PlatformSegment> order = new List<PlatformSegment>();
        Assert.True(Drive(delegate
        {
            foreach (PlatformSegment piece in Active<PlatformSegment>().Where(p => p.transform.position.y > -100f && (order.Count == 0 || p.transform.position.x > order.Last().transform.position.x)).OrderBy(p => p.transform.position.x))
            {
                // Pieces lie end to end 160 apart from 80: the fourth at 80 + 160 × 3 = 560.
                Assert.Equal(80f + 160f * order.Count, piece.transform.position.x);
                order.Add(piece);
            }
            return order.Count == 12;
        }, 240));
        Assert.Equal(new string[] { "pIN" }.Concat(Enumerable.Repeat("pN0", 11)), order.Select(p => p.name.Substring(0, 3)));
        // The refills must pass without an engine exception.
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}

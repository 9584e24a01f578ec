using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class T2Explore : InPlay
{
    readonly ITestOutputHelper log;
    public T2Explore(ITestOutputHelper log) { this.log = log; }

    [Fact]
    public void Explore()
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        EnterPlay();
        log.WriteLine(Printed());
        for (int i = 0; i < 400; i++)
        {
            bool r = Drive(() => false, 1f);
            if (EngineHost.LoadedLevelName != "Game") break;
            string s = string.Format("t={0:F1} x={1:F2} y={2:F2} st={3} tier={4} env={5} score={6}", Time.time, X, Y, State, player.FlowerPowerTier, GameManager.instance.CurrentEnvironment, Text("pScoreHud"));
            string pr = Printed();
            log.WriteLine(s + " | " + pr.Replace("\n", " / "));
            if (!player.IsAlive) { log.WriteLine("DEAD"); Do("wait 3"); break; }
        }
        log.WriteLine("real " + sw.ElapsedMilliseconds + " level " + EngineHost.LoadedLevelName);
        log.WriteLine(Printed());
    }
}

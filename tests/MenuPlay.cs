// Helpers for the menu, results and parts tests: reaching the menu and finishing a run as a user does.
using System.Reflection;
using UnityEngine;
using Xunit;

public abstract class MenuPlay : Play
{
    // Boots and waits out the intro: gun at 2 s, titles 1 s, camera 1.5 s.
    protected void ToMenu(bool lite = false)
    {
        Start(lite);
        Do("wait 5");
        Assert.Equal("MainMenu", EngineHost.LoadedLevelName);
    }

    // From the menu: play, dismiss the training panel if shown, never shoot; the player dies and Results loads.
    protected void PlayToResults()
    {
        Do("tap btnPlay", "wait 3");
        if (Shown("btnDismissTraining"))
        {
            Do("tap btnDismissTraining");
        }
        WaitForResults();
    }

    // The HUD's score the last time it was seen in play.
    protected string lastHudScore;

    protected void WaitForResults()
    {
        for (int i = 0; i < 240 && EngineHost.LoadedLevelName != "Results"; i++)
        {
            GameObject hud = GameObject.Find("UIContainer/pScoreHud");
            if (hud != null)
            {
                lastHudScore = hud.GetComponent<SpriteText>().Text;
            }
            Do("wait 0.5");
        }
        Assert.Equal("Results", EngineHost.LoadedLevelName);
        Do("wait 0.1");
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static int Invincibilities
    {
        get { return Managers.StoreMgr.GetNumInvincibility(); }
    }

    // Test-only: the billing service's answer, raised on the stand-in's event field as the service would.
    protected static void BillingAnswers(System.Type manager, string eventName, params object[] args)
    {
        FieldInfo field = manager.GetField(eventName, BindingFlags.Static | BindingFlags.NonPublic);
        System.Delegate handlers = (System.Delegate)field.GetValue(null);
        Assert.NotNull(handlers);
        handlers.DynamicInvoke(args);
    }
}

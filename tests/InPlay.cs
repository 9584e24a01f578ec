// Gets a test into play (boot, Play, the training panel, the intro) and plays on as a user would.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class InPlay : Play
{
    protected PlayerController player;
    string seen = "";

    protected static GAMESTATE State
    {
        get { return GameManager.instance.CurrentGameState; }
    }

    protected float X
    {
        get { return player.transform.position.x; }
    }

    protected float Y
    {
        get { return player.transform.position.y; }
    }

    // Boots, taps Play, dismisses the training panel and waits until the intro lets the player run.
    protected void EnterPlay(bool lite = false)
    {
        Start(lite);
        Do("wait 8", "tap btnPlay", "wait 3");
        if (GameObject.Find("btnDismissTraining") != null)
        {
            Do("tap btnDismissTraining");
        }
        player = Find<PlayerController>();
        Assert.True(Until(() => State == GAMESTATE.GAME, 15), "the intro never ended");
    }

    // The score multiplier: the tier's, from the start.
    protected float Multiplier
    {
        get { return new float[] { 0.75f, 1f, 1.5f, 2f, 2.5f }[player.FlowerPowerTier]; }
    }

    // Steps frames until done holds or the seconds (frames at 30 a second) run out; false then.
    protected static bool Until(Func<bool> done, float seconds)
    {
        for (int i = (int)(seconds * 30); i > 0; i--)
        {
            if (done())
            {
                return true;
            }
            Device.Frames(1);
        }
        return done();
    }

    // Plays on as a careful user: shoots whenever it can, jumps spikes and pits; stops when
    // done holds (true) or the seconds run out or the run ends (false).
    protected bool Drive(Func<bool> done, float seconds, bool shoot = true, bool jump = true)
    {
        for (int i = (int)(seconds * 30); i > 0; i--)
        {
            if (done())
            {
                return true;
            }
            if (EngineHost.LoadedLevelName != "Game" || !player.IsAlive)
            {
                return false;
            }
            if (jump && State == GAMESTATE.GAME && HazardAhead())
            {
                Do("key Space");
            }
            else if (shoot && State == GAMESTATE.GAME && i % 15 == 0)
            {
                Do("key A");
            }
            else
            {
                Device.Frames(1);
            }
        }
        return done();
    }

    // A spike strip or the near edge of a pit 2.5 to 5 ahead (the pit's trigger reaches 8 back
    // to the edge of the gap).
    bool HazardAhead()
    {
        foreach (Obstacle o in UnityEngine.Object.FindObjectsOfType(typeof(Obstacle)))
        {
            float edge = o is Pit ? o.transform.position.x - 8f : o is Spikes ? o.transform.position.x : float.NaN;
            float ahead = edge - X;
            if (ahead > 2.5f && ahead < 5f && Mathf.Abs(o.transform.position.y - Y) < 6f)
            {
                return true;
            }
        }
        return false;
    }

    // What the device printed since the last Forget (Printed() takes lines from it).
    protected string Seen()
    {
        seen += Printed();
        return seen;
    }

    protected void Forget()
    {
        Printed();
        seen = "";
    }

    protected static int Score
    {
        get { return int.Parse(Text("UIContainer/pScoreHud")); }
    }

    // The petals the HUD shows.
    protected static int Petals
    {
        get { return GameObject.Find("UIContainer/pFlowerHud").GetComponentsInChildren<Renderer>().Length; }
    }

    // The live enemy nearest ahead of the player within the distance, or null.
    protected EnemyController EnemyAhead(float distance)
    {
        return Active<EnemyController>().Where(e => e.IsAlive && e.transform.position.x > X && e.transform.position.x < X + distance)
            .OrderBy(e => e.transform.position.x).FirstOrDefault();
    }

    // Drives without shooting until an enemy shoots, then shoots it; true when the player is then
    // hit by its bullet.
    protected bool TakeABullet()
    {
        Forget();
        int tier = player.FlowerPowerTier;
        if (!Drive(() => Seen().Contains("Sound: sfx2"), 60, false) || EnemyAhead(30f) == null)
        {
            return false;
        }
        Do("key A");
        return Until(() => player.FlowerPowerTier < tier, 3);
    }

    protected static T[] Active<T>() where T : Component
    {
        return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
    }

    protected static int Count(string text, string part)
    {
        int n = 0;
        for (int at = text.IndexOf(part); at >= 0; at = text.IndexOf(part, at + part.Length))
        {
            n++;
        }
        return n;
    }

    // The text of the active SpriteText on the object of that name.
    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<SpriteText>().Text;
    }
}

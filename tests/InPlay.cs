// Gets a test into play (boot, Play, the training panel, the intro) and plays on as a user would.
using System;
using UnityEngine;
using Xunit;

public abstract class InPlay : Play
{
    protected PlayerController player;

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
        Do("wait 8", "tap btnPlay", "wait 3", "tap btnDismissTraining");
        player = Find<PlayerController>();
        Assert.True(Until(() => State == GAMESTATE.GAME, 15), "the intro never ended");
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

    // The text of the active SpriteText on the object of that name.
    protected static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<SpriteText>().Text;
    }
}

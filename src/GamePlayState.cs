using UnityEngine;

/// <summary>
/// A run of the game in the Game scene.
/// </summary>
public class GamePlayState : GameState
{
    public override void Activate()
    {
        Application.LoadLevel("Game");
    }

    public override void Deactivate()
    {
        Managers.ScoreMgr.PlayStateDeactivate();
        Managers.SoundMgr.Deactivate();
    }
}

using UnityEngine;

/// <summary>
/// The results of the run that just ended.
/// </summary>
public class GameOverState : GameState
{
    public override void Activate()
    {
        Application.LoadLevel("Results");
    }
}

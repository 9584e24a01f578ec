/// <summary>
/// A state of the whole game (menu, play, results). GameStateManager activates one at a time.
/// </summary>
public class GameState
{
    public virtual void Activate()
    {
    }

    public virtual void Deactivate()
    {
    }
}

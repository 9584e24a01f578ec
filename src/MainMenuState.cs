using UnityEngine;

/// <summary>
/// The main menu. isIntro stays true until the menu is first left, so only the first visit plays
/// the intro.
/// </summary>
public class MainMenuState : GameState
{
    public bool isIntro = true;

    public override void Activate()
    {
        Application.LoadLevel("MainMenu");
        // The intro of the Game scene fades this track out.
        Managers.SoundMgr.PlayMusic(0);
        Managers.SoundMgr.FadeMusic(SoundManager.Fade.In);
    }

    public override void Deactivate()
    {
        isIntro = false;
    }
}

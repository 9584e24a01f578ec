// Replacement for the EZ GUI plug-in: SpriteText (its text, character size and colour; no drawing).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public float characterSize = 1f;
    public Color color = Color.white;

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public void SetCharacterSize(float size)
    {
        characterSize = size;
    }

    public void SetColor(Color c)
    {
        color = c;
    }
}

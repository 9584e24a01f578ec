// Stand-in for the Unity engine: GUIText (a text on screen; draws nothing)
namespace UnityEngine
{
    public sealed class GUIText : Behaviour
    {
        public string text = "";
    }
}

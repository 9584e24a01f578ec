// Stand-in for the Unity engine: Gizmos (editor drawing; does nothing)
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}

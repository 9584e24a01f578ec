// Stand-in for the Unity engine: Camera (viewport and aspect; renders nothing)
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float aspectSet = -1f;

        // The viewport as fractions of the screen.
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // The viewport's width over height unless set.
        public float aspect
        {
            get
            {
                if (aspectSet >= 0f)
                {
                    return aspectSet;
                }
                float h = Screen.height * rect.height;
                return h > 0f ? Screen.width * rect.width / h : 1f;
            }
            set { aspectSet = value; }
        }
    }
}

// Stand-in for the Unity engine: Debug (each log a line on the console)
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write("Debug.Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Debug.LogWarning", message);
        }

        public static void LogError(object message)
        {
            Write("Debug.LogError", message);
        }

        private static void Write(string kind, object message)
        {
            System.Console.Out.WriteLine(kind + ": " + (message == null ? "Null" : message.ToString()));
        }
    }
}

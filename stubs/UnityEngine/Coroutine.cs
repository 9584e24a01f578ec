// Stand-in for the Unity engine: Coroutine, a running iterator owned by a MonoBehaviour
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal double resumeTime = -1;   // waiting for scaled time
        internal Coroutine waitingFor;     // waiting for a nested coroutine
        internal int readyFrame;           // resumes in the first frame after this one

        internal Coroutine()
        {
        }
    }
}

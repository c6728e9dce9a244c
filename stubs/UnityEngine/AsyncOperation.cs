// Stands in for UnityEngine.AsyncOperation: a scene load in progress; coroutines wait until it is done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1f : 0f; }
        }
    }
}

// Stands in for UnityEngine.Animator: a state machine's parameters and the state asked for (nothing animates).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public bool applyRootMotion { get; set; } = true;
        public float speed { get; set; } = 1f;
        public string currentState { get; private set; } = "";

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is float f ? f : 0f;
        }

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        public void Play(string stateName, int layer)
        {
            currentState = stateName;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            currentState = stateName;
        }
    }
}

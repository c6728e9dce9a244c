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

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool b && b;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is float f ? f : 0f;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is int i ? i : 0;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            parameters.Remove(name);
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

// Stand-in for the Unity engine's animation: an Animator with parameters and a current state, and
// state machine behaviours. No controller asset exists, so nothing transitions by itself: the host
// plays the state a controller would enter and calls the state machine behaviours' messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        private Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private int _state;
        private float _normalizedTime;
        public float speed = 1;

        /// <summary>A stable hash of the name (FNV-1a), the same for a state and a parameter name.</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                var hash = (int) 2166136261;
                foreach (var c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            _bools = new Dictionary<int, bool>(_bools) {[id] = true};
        }

        public void ResetTrigger(string name)
        {
            ResetTrigger(StringToHash(name));
        }

        public void ResetTrigger(int id)
        {
            _bools = new Dictionary<int, bool>(_bools) {[id] = false};
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            bool value;
            return _bools.TryGetValue(id, out value) && value;
        }

        /// <summary>
        /// The layer is ignored: one state serves every layer, while Unity keeps a state per layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            _state = StringToHash(stateName);
            _normalizedTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo {shortNameHash = _state, normalizedTime = _normalizedTime};
        }

        internal void Advance(float deltaTime)
        {
            // The time grows by seconds times speed, as if every state were one second long; in
            // Unity, normalizedTime is a fraction of the state's length.
            _normalizedTime += deltaTime * speed;
        }
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> Live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var instance = new T();
            Live.Add(instance);
            // Only OnEnable is sent; Unity also sends Awake here.
            EngineLoop.SendMessageTo(instance, "OnEnable", null);
            return instance;
        }

        internal static void DestroyAll()
        {
            foreach (var so in Live.ToArray())
            {
                EngineLoop.SendMessageTo(so, "OnDisable", null);
                so.Destroyed = true;
            }
            Live.Clear();
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}

// Stand-in for the Unity engine: GameObject, Component, Behaviour and MonoBehaviour, with activation,
// messages, Invoke and coroutines as the engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool KeptOnLoad;
        private bool _active = true;

        /// <summary>
        /// Any string is taken as a tag; Unity rejects a tag not defined in the project, both when
        /// it is set and in CompareTag.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.Attach(this);
            transform = t;
            Components.Add(t);
            EngineLoop.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here; Unity throws MissingReferenceException.
            if (_active == value || Destroyed) return;
            if (value)
            {
                _active = true;
                ActivateTree();
            }
            else
            {
                var wasActive = activeInHierarchy;
                _active = false;
                if (wasActive) DeactivateTree();
            }
        }

        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (var c in Components.ToArray())
            {
                var ps = c as ParticleSystem;
                if (ps != null && ps.playOnAwake && !c.Destroyed) ps.Play();
                var b = c as Behaviour;
                if (b == null || c.Destroyed) continue;
                if (!activeInHierarchy) return;
                b.Activate();
            }
            foreach (var child in transform.Children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.ActivateTree();
        }

        private void DeactivateTree()
        {
            foreach (var c in Components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && b.enabled && b.Awoken) b.SendEngineMessage("OnDisable");
            }
            EngineLoop.StopCoroutines(this);
            foreach (var child in transform.Children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.DeactivateTree();
        }

        internal void DestroyNow()
        {
            if (Destroyed) return;
            foreach (var child in transform.Children.ToArray()) child.gameObject.DestroyNow();
            var wasActive = activeInHierarchy;
            foreach (var c in Components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && wasActive && b.enabled && b.Awoken) b.SendEngineMessage("OnDisable");
            }
            foreach (var c in Components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null && b.Awoken) b.SendEngineMessage("OnDestroy");
                c.Destroyed = true;
            }
            EngineLoop.StopCoroutines(this);
            transform.SetParent(null);
            Destroyed = true;
            EngineLoop.Objects.Remove(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var c = (Component) Activator.CreateInstance(componentType);
            c.Attach(this);
            var t = c as Transform;
            if (t != null)
            {
                // A RectTransform takes the place of the plain Transform, as in the engine.
                t.ReplaceOf(transform);
                Components[Components.IndexOf(transform)] = t;
                transform = t;
                return t;
            }
            Components.Add(c);
            var b = c as Behaviour;
            if (b != null && activeInHierarchy) b.Activate();
            return c;
        }

        public T GetComponent<T>()
        {
            return Components.Where(c => !c.Destroyed).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return Components.Where(c => !c.Destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (var child in transform.Children) child.gameObject.CollectInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            // A message that nobody receives passes silently here; Unity's SendMessage logs an
            // error by default.
            EngineLoop.Dispatch(() =>
            {
                foreach (var c in Components.ToArray())
                {
                    var b = c as MonoBehaviour;
                    if (b != null && !b.Destroyed) b.SendEngineMessage(methodName, value);
                }
            });
        }

        /// <summary>Clones this object and its children (inactive first); components get their fields
        /// copied once every clone exists, so references into the hierarchy point at the clones.</summary>
        internal GameObject CloneInto(Transform parent, Dictionary<Object, Object> map, bool worldPositionStays)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            var clone = CloneTree(map, pairs);
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            clone.transform.SetParent(parent, worldPositionStays);
            return clone;
        }

        private GameObject CloneTree(Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var clone = new GameObject(name) {tag = tag, layer = layer};
            clone._active = _active;
            map[this] = clone;
            clone.Components.Clear();
            foreach (var c in Components.Where(c => !c.Destroyed))
            {
                var cc = (Component) Activator.CreateInstance(c.GetType());
                cc.Attach(clone);
                clone.Components.Add(cc);
                if (c is Transform) clone.transform = (Transform) cc;
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (var child in transform.Children)
                child.gameObject.CloneTree(map, pairs).transform.SetParent(clone.transform, false);
            return clone;
        }
    }

    public class Component : Object
    {
        [EngineState] private GameObject _gameObject;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string value)
        {
            return _gameObject.CompareTag(value);
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            _gameObject.SendMessage(methodName, value);
        }

        internal void DestroyComponent()
        {
            var b = this as Behaviour;
            if (b != null && b.isActiveAndEnabled && b.Awoken) b.SendEngineMessage("OnDisable");
            if (b != null && b.Awoken) b.SendEngineMessage("OnDestroy");
            Destroyed = true;
            _gameObject.Components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        [EngineState] internal bool Awoken;
        [EngineState] internal bool Started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!Awoken || Destroyed || !gameObject.activeInHierarchy) return;
                SendEngineMessage(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled
        {
            get { return !Destroyed && _enabled && Awoken && gameObject.activeInHierarchy; }
        }

        internal void Activate()
        {
            if (!Awoken)
            {
                Awoken = true;
                SendEngineMessage("Awake");
            }
            if (_enabled && !Destroyed && gameObject.activeInHierarchy) SendEngineMessage("OnEnable");
        }

        internal void SendEngineMessage(string methodName, object value = null)
        {
            EngineLoop.SendMessageTo(this, methodName, value);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal MonoBehaviour Owner;
        internal object Waiting;
        internal bool Stopped;
        internal bool Done;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSecondsRealtime(float time)
        {
            Seconds = time;
        }
    }
}

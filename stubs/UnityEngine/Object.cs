// Stand-in for the Unity engine: UnityEngine.Object (destroy, instantiate, equality with null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // This stub uses the short type name, as in "Player (GameObject)"; Unity prints the
            // full name, as in "Player (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || EngineLoop.DeferDestroy(obj)) return;
            var go = obj as GameObject;
            if (go != null)
                go.DestroyNow();
            else if (obj is Component)
                ((Component) obj).DestroyComponent();
            else
                obj.Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component ? ((Component) target).gameObject : null);
            // For an object that is not at the root, this stub marks its root and keeps the whole
            // tree; Unity accepts only root objects and gives a warning for any other.
            if (go != null) go.transform.root.gameObject.KeptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.AllComponents().OfType<T>()
                .Where(c => ((Component) (object) c).gameObject.activeInHierarchy).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var go = original as GameObject ?? ((Component) (object) original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = go.CloneInto(parent, map, worldPositionStays);
            clone.name = go.name + "(Clone)";
            clone.ActivateTree();
            return (T) map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent)
            where T : Object
        {
            var go = original as GameObject ?? ((Component) (object) original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = go.CloneInto(parent, map, false);
            clone.name = go.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.ActivateTree();
            return (T) map[original];
        }

        /// <summary>Copies the fields of a component into its clone, pointing references into the cloned
        /// hierarchy at the clones. Engine types copy all their state; game scripts their serialized fields.</summary>
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Object) && type != null; type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                 BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(EngineStateAttribute))) continue;
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            var o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array) array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList) Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            var dict = value as IDictionary;
            if (dict != null && value.GetType().IsGenericType)
            {
                var copy = (IDictionary) Activator.CreateInstance(value.GetType());
                // Unity does not serialize dictionaries, so its clones would not receive this
                // content; here the clone gets a copy of it.
                foreach (DictionaryEntry e in dict) copy[e.Key] = Remap(e.Value, map);
                return copy;
            }
            // Other class instances are passed by reference, so the clone shares them with the
            // original; Unity gives a clone its own copy of each serializable class instance.
            return value;
        }
    }

    /// <summary>Marks engine bookkeeping that a clone does not copy.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal class EngineStateAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

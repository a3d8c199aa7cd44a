// Stand-in for the Unity engine's player loop. Host side: a host (the example or a test) calls
// EngineLoop.Frame/Run to play frames and EngineLoop.Reset between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class EngineLoop // host side
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly Dictionary<string, MethodInfo> MessageCache = new Dictionary<string, MethodInfo>();
        private static int _frame;
        private static int _dispatchDepth;
        private static readonly List<Object> PendingDestroys = new List<Object>();

        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        /// <summary>Plays one frame: pending Starts, FixedUpdate once per Time.fixedDeltaTime of scaled time,
        /// Update, due Invokes and coroutine steps, the animators, then LateUpdate.</summary>
        public static void Frame(float deltaTime)
        {
            Dispatch(() => FrameBody(deltaTime));
        }

        /// <summary>Runs a frame or a message the host sends. As in the engine, an object that game code
        /// destroys meanwhile stays usable until the frame or message is over, then is destroyed.</summary>
        internal static void Dispatch(Action action)
        {
            _dispatchDepth++;
            try
            {
                action();
            }
            finally
            {
                if (--_dispatchDepth == 0)
                    while (PendingDestroys.Count > 0)
                    {
                        var pending = PendingDestroys[0];
                        PendingDestroys.RemoveAt(0);
                        Object.Destroy(pending);
                    }
            }
        }

        internal static bool DeferDestroy(Object obj)
        {
            if (_dispatchDepth == 0) return false;
            if (!PendingDestroys.Contains(obj)) PendingDestroys.Add(obj);
            return true;
        }

        private static void FrameBody(float deltaTime)
        {
            _frame++;
            Time.Advance(deltaTime);
            RunPendingStarts();
            Time.FixedSteps(() => Broadcast("FixedUpdate"));
            Broadcast("Update");
            RunInvokes();
            StepCoroutines();
            foreach (var animator in AllComponents().OfType<Animator>().ToArray())
                if (animator.isActiveAndEnabled) animator.Advance(Time.deltaTime);
            Broadcast("LateUpdate");
            Input.EndFrame();
        }

        /// <summary>Plays frames of deltaTime until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1 / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>Destroys every live object and clears time, input, screen, scene, prefs and records.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.ToArray()) go.DestroyNow();
            Objects.Clear();
            PendingDestroys.Clear();
            _dispatchDepth = 0;
            ScriptableObject.DestroyAll();
            Coroutines.Clear();
            Invokes.Clear();
            _frame = 0;
            Time.ResetForHost();
            Input.ResetForHost();
            Screen.ResetForHost();
            Physics2D.ResetForHost();
            SceneManagement.SceneManager.ResetForHost();
            PlayerPrefs.ResetForHost();
            Analytics.Analytics.ResetForHost();
            Application.ResetForHost();
            AudioListener.volume = 1;
            Random.InitState(0);
            Social.ResetForHost();
            GooglePlayGames.PlayGamesPlatform.ResetForHost();
            VoxelBusters.NativePlugins.NPBinding.ResetForHost();
            AppAdvisory.SharingSystem.VSSHARE.ResetForHost();
            IronSource.ResetForHost();
            Tenjin.ResetForHost();
        }

        internal static IEnumerable<Component> AllComponents()
        {
            return Objects.ToArray().SelectMany(o => o.Components.ToArray()).Where(c => !c.Destroyed);
        }

        private static void RunPendingStarts()
        {
            while (true)
            {
                var pending = AllComponents().OfType<MonoBehaviour>().Where(b => !b.Started && b.isActiveAndEnabled)
                    .ToArray();
                if (pending.Length == 0) return;
                foreach (var b in pending)
                {
                    if (b.Started || !b.isActiveAndEnabled) continue;
                    b.Started = true;
                    SendMessageTo(b, "Start", null);
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var b in AllComponents().OfType<MonoBehaviour>().ToArray())
                if (b.Started && b.isActiveAndEnabled) SendMessageTo(b, message, null);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            var key = type.FullName + "::" + name;
            MethodInfo found;
            if (MessageCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                     BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
            MessageCache[key] = found;
            return found;
        }

        /// <summary>Calls the named method on the behaviour's runtime type (the nearest declaration up
        /// the hierarchy, private ones too); a returned IEnumerator runs as a coroutine.</summary>
        internal static void SendMessageTo(Object target, string name, object value)
        {
            var method = FindMessage(target.GetType(), name);
            if (method == null) return;
            var args = method.GetParameters().Length == 0 ? null : new[] {value};
            object result;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            var routine = result as IEnumerator;
            // Any message that returns an IEnumerator becomes a coroutine here, Update included;
            // Unity accepts a coroutine for Start and for collision or trigger messages, but not
            // for Update, FixedUpdate or LateUpdate.
            if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour) target, routine);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            Invokes.Add(new InvokeEntry {Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat});
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invokes.RemoveAll(i => i.Owner == owner && i.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (var entry in Invokes.Where(i => i.Due <= Time.time).OrderBy(i => i.Due).ToArray())
            {
                if (!Invokes.Contains(entry)) continue;
                if (entry.Owner.Destroyed)
                {
                    Invokes.Remove(entry);
                    continue;
                }
                if (entry.Repeat > 0) entry.Due += entry.Repeat;
                else Invokes.Remove(entry);
                var method = FindMessage(entry.Owner.GetType(), entry.Method);
                if (method == null) Debug.LogError("Trying to Invoke method: " + entry.Method + " couldn't be called.");
                else SendMessageTo(entry.Owner, entry.Method, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name +
                               "' is inactive!");
                return null;
            }
            var co = new Coroutine {Owner = owner};
            co.Stack.Push(routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Object owner)
        {
            foreach (var co in Coroutines.Where(c => c.Owner == owner || c.Owner.gameObject == owner)) co.Stopped = true;
        }

        private class Wait
        {
            public int Frame;
            public float Until = float.MinValue;
            public bool Realtime;
        }

        private static void Step(Coroutine co)
        {
            while (!co.Stopped)
            {
                if (co.Stack.Count == 0)
                {
                    co.Done = true;
                    return;
                }
                var top = co.Stack.Peek();
                if (!top.MoveNext())
                {
                    co.Stack.Pop();
                    continue;
                }
                var yielded = top.Current;
                var nested = yielded as IEnumerator;
                if (nested != null)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                // Any other yielded value, WaitForEndOfFrame and WaitForFixedUpdate included,
                // resumes after Update of the next frame; Unity resumes those at the end of the
                // frame and after the next fixed step.
                var wait = new Wait {Frame = _frame};
                var seconds = yielded as WaitForSeconds;
                var realtime = yielded as WaitForSecondsRealtime;
                if (seconds != null) wait.Until = Time.time + seconds.Seconds;
                if (realtime != null)
                {
                    wait.Until = Time.unscaledTime + realtime.Seconds;
                    wait.Realtime = true;
                }
                co.Waiting = yielded is Coroutine ? yielded : wait;
                return;
            }
        }

        private static bool IsReady(Coroutine co)
        {
            var inner = co.Waiting as Coroutine;
            if (inner != null) return inner.Done || inner.Stopped;
            var wait = (Wait) co.Waiting;
            if (wait.Frame >= _frame) return false;
            return (wait.Realtime ? Time.unscaledTime : Time.time) >= wait.Until;
        }

        private static void StepCoroutines()
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (co.Stopped || co.Done || co.Owner.Destroyed || !co.Owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(co);
                    continue;
                }
                if (IsReady(co)) Step(co);
            }
        }
    }
}

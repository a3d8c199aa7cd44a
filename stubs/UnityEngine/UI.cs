// Stand-in for the Unity engine's UI, scenes, analytics and other small namespaces. UI elements hold
// their values, and a toggle tells its listeners when its value changes; nothing is drawn. Analytics
// events are kept for the host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        /// <summary>The button's own graphic.</summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Toggle : Behaviour
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool _isOn;

        /// <summary>Setting a new value tells the onValueChanged listeners.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>The listeners a scene wires to the toggle (the host adds them), called in order.</summary>
        public class ToggleEvent
        {
            private readonly List<System.Action<bool>> _listeners = new List<System.Action<bool>>();

            public void AddListener(System.Action<bool> call)
            {
                _listeners.Add(call);
            }

            internal void Invoke(bool value)
            {
                foreach (var call in _listeners.ToArray()) call(value);
            }
        }
    }

    public class CanvasScaler : Behaviour
    {
        private Vector2 _referenceResolution = new Vector2(800, 600);

        /// <summary>Setting it scales the canvas so the reference height fills the screen's height.</summary>
        public Vector2 referenceResolution
        {
            get { return _referenceResolution; }
            set
            {
                _referenceResolution = value;
                GetComponent<Canvas>().scaleFactor = Screen.height / value.y;
            }
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public static class RectTransformUtility
    {
        /// <summary>Whether a screen point lies in the rect of an element of a screen-space overlay canvas,
        /// whose world units are screen pixels.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            var xs = corners.Select(c => c.x).ToArray();
            var ys = corners.Select(c => c.y).ToArray();
            return screenPoint.x >= xs.Min() && screenPoint.x <= xs.Max() && screenPoint.y >= ys.Min() &&
                   screenPoint.y <= ys.Max();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string _active = "";

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and makes the named scene active;
        /// the host builds what the scene holds.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var go in EngineLoop.Objects.ToArray())
                if (go.transform.parent == null && !go.KeptOnLoad) go.DestroyNow();
            _active = sceneName;
            Time.LevelLoaded();
        }

        public static Scene GetActiveScene()
        {
            return new Scene {name = _active};
        }

        /// <summary>Host side: names the scene the host is building, without a load.</summary>
        public static void SetActiveSceneName(string sceneName) // host side
        {
            _active = sceneName;
        }

        internal static void ResetForHost()
        {
            _active = "";
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> Events =
            new List<KeyValuePair<string, IDictionary<string, object>>>(); // host side

        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, new Dictionary<string, object>());
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
        }

        internal static void ResetForHost()
        {
            Events.Clear();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>InputHandler imports this namespace; the game calls nothing in it.</summary>
    public class EventSystem : Behaviour
    {
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

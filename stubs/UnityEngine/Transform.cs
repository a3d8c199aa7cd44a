// Stand-in for the Unity engine: Transform and RectTransform (position, rotation and scale in a hierarchy).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent and child hierarchy with local position, rotation and scale, and derives
    /// world values by walking up the parents. RectTransform adds a size and a pivot that place a
    /// UI rect around the position.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [EngineState] private Transform _parent;
        [EngineState] internal readonly List<Transform> Children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal void ReplaceOf(Transform old)
        {
            _localPosition = old._localPosition;
            _localRotation = old._localRotation;
            _localScale = old._localScale;
            if (old._parent != null) old._parent.Children[old._parent.Children.IndexOf(old)] = this;
            _parent = old._parent;
            Children.AddRange(old.Children);
            foreach (var c in Children) c._parent = this;
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return Children.ToArray().GetEnumerator();
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// With worldPositionStays, Unity also keeps the world scale by adjusting localScale. This
        /// stub restores only position and rotation, so lossyScale follows the new parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            if (_parent != null) _parent.Children.Remove(this);
            _parent = p;
            if (p != null) p.Children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public void SetPositionAndRotation(Vector3 p, Quaternion r)
        {
            position = p;
            rotation = r;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir);
        }
    }

    /// <summary>A UI element's transform: its rect from sizeDelta and pivot around its position.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Here this is simply the local x and y, with z kept. Unity measures it from the anchors,
        /// which this stub does not model.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }
}

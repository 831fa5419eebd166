// Stand-in for Unity's Transform and RectTransform. Not the real engine: positions add up along the
// parents (rotation and scale do not turn or stretch children), which is all the 2D scripts need.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Reparenting keeps the world position and starts or stops the components whose active state
    /// in the hierarchy flips.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched, by exact name; unlike Unity, a path with slashes is
        /// not followed.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.name == n);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        /// <summary>
        /// Gives the local rotation, where Unity gives the world rotation.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform p = parentTransform; p != null; p = p.parentTransform) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
                return s;
            }
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            List<Component> before = Engine.LiveBelow(gameObject);
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
            if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivate(before);
            else if (!wasActive && gameObject.activeInHierarchy) Engine.Activate(gameObject);
        }

        public void Rotate(Vector3 euler) => localRotation = Quaternion.Euler(localRotation.eulerAngles + euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        internal void CopyFrom(Transform t)
        {
            parentTransform = t.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(t)] = this;
            children.AddRange(t.children);
            localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
        }
    }

    public class RectTransform : Transform { }

    public static class RectTransformUtility
    {
        /// <summary>Screen points are world points here, so the local point is the offset from the rect.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            // Always true here; Unity returns false when the ray misses the rect's plane.
            return true;
        }
    }
}

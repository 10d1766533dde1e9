// Stand-in for Unity's Transform and RectTransform: a tree of parents and children with local
// position, rotation and scale (rotations are kept; right and up follow the z angle).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            // The world position adds the local offset scaled by the parents' scales but never
            // turned by their rotations, unlike Unity, which rotates it by them too.
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(localPosition, parentTransform.lossyScale);
            set => localPosition = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale);
        }

        internal Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(localScale, parentTransform.lossyScale);

        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Local and world angles are one value here, unlike Unity, where localEulerAngles is
        /// measured relative to the parent.
        /// </summary>
        public Vector3 localEulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>The x and y axes turned by the z angle (the game is flat).</summary>
        public Vector3 right
        {
            get { double a = eulerAngles.z * System.Math.PI / 180; return new Vector3((float)System.Math.Cos(a), (float)System.Math.Sin(a), 0); }
            set => eulerAngles = new Vector3(eulerAngles.x, eulerAngles.y, (float)(System.Math.Atan2(value.y, value.x) * 180 / System.Math.PI));
        }

        public Vector3 up
        {
            get { Vector3 r = right; return new Vector3(-r.y, r.x, 0); }
            set => right = new Vector3(value.y, -value.x, 0);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only the position is kept here, unlike Unity, which also keeps the world rotation
            // and scale when worldPositionStays is true.
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        internal void TakeOver(Transform old)
        {
            localPosition = old.localPosition;
            rotation = old.rotation;
            localScale = old.localScale;
            parentTransform = old.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(old)] = this;
            foreach (Transform child in old.children) { child.parentTransform = this; children.Add(child); }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// anchoredPosition is plain localPosition here, unlike Unity, where it is measured from
        /// the anchors.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space (no rotation).</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position, s = lossyScale;
            fourCornersArray[0] = p + new Vector3(r.x * s.x, r.y * s.y, 0);
            fourCornersArray[1] = p + new Vector3(r.x * s.x, (r.y + r.height) * s.y, 0);
            fourCornersArray[2] = p + new Vector3((r.x + r.width) * s.x, (r.y + r.height) * s.y, 0);
            fourCornersArray[3] = p + new Vector3((r.x + r.width) * s.x, r.y * s.y, 0);
        }
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }
}

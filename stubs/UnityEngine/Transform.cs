// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform, positions kept without rotation maths.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public Transform root => mParent == null ? this : mParent.root;
        public int childCount => mChildren.Count;
        public Transform GetChild(int index) => mChildren[index];
        public IEnumerator GetEnumerator() => new List<Transform>(mChildren).GetEnumerator();

        public Vector3 position
        {
            // Parent position plus local offset, ignoring the parent's rotation and scale, unlike
            // Unity, which applies both.
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }
        /// <summary>
        /// Parent and local angles are summed axis by axis, unlike Unity, which composes the two
        /// rotations.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Read back in the range 0 to 360, as Unity does.
                Vector3 e = mParent == null ? localEulerAngles : mParent.eulerAngles + localEulerAngles;
                return new Vector3(((e.x % 360) + 360) % 360, ((e.y % 360) + 360) % 360, ((e.z % 360) + 360) % 360);
            }
            set { localEulerAngles = mParent == null ? value : value - mParent.eulerAngles; }
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position, angles = eulerAngles;
            GameObject go = gameObject;
            bool inWorld = root.gameObject.mInWorld;
            if (mParent != null) mParent.mChildren.Remove(this);
            else World.Roots.Remove(go);
            bool wasActive = go.activeInHierarchy;
            mParent = newParent;
            if (newParent != null)
            {
                newParent.mChildren.Add(this);
                go.mInWorld = newParent.gameObject.mInWorld;
            }
            else if (go.mInWorld = inWorld) World.Roots.Add(go);
            if (worldPositionStays) { position = pos; eulerAngles = angles; }
            if (wasActive != go.activeInHierarchy) World.ActivationChanged(go, !wasActive);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.mChildren.Find(c => c.name == part && !c.mDestroyed);
                if (t == null) return null;
            }
            return t;
        }
        public int GetSiblingIndex() => mParent == null ? World.Roots.IndexOf(gameObject) : mParent.mChildren.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (mParent == null) return;
            mParent.mChildren.Remove(this);
            mParent.mChildren.Insert(Mathf.Clamp(index, 0, mParent.mChildren.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
        /// <summary>
        /// Adds axis times angle to the Euler angles, unlike Unity, which rotates about the given
        /// axis.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => localEulerAngles += axis * angle;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}

// Stand-in for the Unity engine: Transform and RectTransform (hierarchy; world position = parent position + local position, no scale math).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => parentRaw; set => SetParent(value); }

        public Vector3 position
        {
            // World position adds only the parent's position here, while Unity also applies the
            // parent's rotation and scale to localPosition.
            get => parentRaw is null ? localPosition : parentRaw.position + localPosition;
            set => localPosition = parentRaw is null ? value : value - parentRaw.position;
        }

        public Quaternion rotation
        {
            get => parentRaw is null ? localRotation : parentRaw.rotation * localRotation;
            set => localRotation = parentRaw is null ? value : Quaternion.Inverse(parentRaw.rotation) * value;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentRaw)) return;
            var pos = position;
            var rot = rotation;
            Attach(parent);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Player.Refresh(go);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        internal void Attach(Transform parent)
        {
            parentRaw?.children.RemoveAll(t => ReferenceEquals(t, this));
            parentRaw = parent;
            parent?.children.Add(this);
        }

        internal virtual void CopyLocal(Transform from)
        {
            localPosition = from.localPosition;
            localRotation = from.localRotation;
            localScale = from.localScale;
        }

        // Takes the place of old in the hierarchy (AddComponent<RectTransform>).
        internal void Replace(Transform old)
        {
            CopyLocal(old);
            parentRaw = old.parentRaw;
            if (!(parentRaw is null)) parentRaw.children[parentRaw.children.FindIndex(t => ReferenceEquals(t, old))] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parentRaw = this;
            old.children.Clear();
            old.parentRaw = null;
            old.destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        /// <summary>
        /// Here anchoredPosition and sizeDelta are stored values that are not tied to
        /// localPosition, unlike Unity, so setting one does not move the other.
        /// </summary>
        public Vector2 sizeDelta { get; set; }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform r) { anchoredPosition = r.anchoredPosition; sizeDelta = r.sizeDelta; }
        }
    }
}

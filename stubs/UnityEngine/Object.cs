// Stand-in for the Unity engine: UnityEngine.Object, the base of scene objects and assets (name, Instantiate, Destroy, destroyed objects equal null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        // Destroyed at the end of the frame (the current one, or the next one when called between frames), or t seconds later.
        public static void Destroy(Object obj, float t = 0f) => Player.ScheduleDestroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => Player.FindComponent<T>(includeInactive);

        public static T Instantiate<T>(T original) where T : Object => Clone(original, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, true, position, rotation);

        // Copies the GameObject with its children and components: serialized fields are copied (engine components: all their state),
        // references to the original's own objects point at the copy's. The clone joins the scene (Awake/OnEnable if active).
        static T Clone<T>(T original, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Non-scene objects are copied member by member, so their lists, arrays and nested
                // instances stay shared with the original, while Unity gives the copy its own
                // copies of the serialized data.
                var copy = (Object)((Object)original).MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var components = new List<Component>();
            var root = CloneTree(source, map, components);
            root.name = source.name + "(Clone)";
            foreach (var c in components) CopyFields(c, (Component)map[c], map);
            root.transform.position = place ? position : source.transform.position;
            root.transform.rotation = place ? rotation : source.transform.rotation;
            Player.Refresh(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> components)
        {
            var go = new GameObject(src.name);
            go.self = src.self;
            if (src.transform is RectTransform) go.AddRaw(typeof(RectTransform));
            go.transform.CopyLocal(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                map[c] = go.AddRaw(c.GetType());
                components.Add(c);
            }
            foreach (var child in src.transform.children) CloneTree(child.gameObject, map, components).transform.Attach(go.transform);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialization.Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                if (t.Assembly == typeof(Object).Assembly)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) copy.Add(CopyValue(x, map));
                return copy;
            }
            // Listeners added with AddListener are kept on the copy here, while a Unity clone gets
            // only the persistent listeners that were set up in the editor.
            if (v is Events.UnityEvent ev) return ev.Copy();
            // Instances of plain serializable classes are shared with the original here, whereas
            // Unity copies them by value into the clone.
            return v;
        }
    }
}

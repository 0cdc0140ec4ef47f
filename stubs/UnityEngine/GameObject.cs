// Stand-in for the Unity engine: GameObject (activation, components, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;      // activeSelf
        internal bool prefab;           // root of a prefab: no scene, no lifecycle (Player.Prefab)
        internal readonly long serial;  // creation order

        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            serial = Player.Register(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parentRaw is null || transform.parentRaw.go.activeInHierarchy);

        // Live in the scene: not destroyed and not part of a prefab.
        internal bool InScene
        {
            get
            {
                var t = transform;
                while (!(t.parentRaw is null)) t = t.parentRaw;
                return !destroyed && !t.go.prefab;
            }
        }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Player.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // On a live active object Awake and OnEnable run at once; otherwise when it is first activated (or when the scene build ends).
        public Component AddComponent(Type componentType)
        {
            var c = AddRaw(componentType);
            Player.Wake(c);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (transform is RectTransform existing) return existing;
                var rt = new RectTransform { go = this };
                rt.Replace(transform);
                components[0] = rt;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T found) return found;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // Active objects of the scene only, as in Unity.
        public static GameObject Find(string name)
        {
            foreach (var go in Player.SceneObjects()) if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        // Calls the method (public or not) on every MonoBehaviour of this object that has it; inactive objects get no messages.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var c in components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed) received |= Player.Message(b, methodName, value);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
    }
}

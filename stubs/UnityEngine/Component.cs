// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (Invoke, StartCoroutine); the lifecycle calls come from Player.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        internal override string GetName() => go.name;
        internal override void SetName(string value) => go.name = value;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        // Setting it calls OnEnable/OnDisable while the object is live and active.
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Player.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledField && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal Dictionary<string, Action> calls;  // bound lifecycle/Invoke methods by name

        // Calls the method (any visibility, no parameters) after time seconds of game time; fires even while inactive or disabled.
        public void Invoke(string methodName, float time) => Player.Invoke(this, methodName, time);

        // Runs to the first yield now, then resumes each frame (null, WaitForSeconds, AsyncOperation); stops when the object is deactivated or destroyed.
        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    }
}

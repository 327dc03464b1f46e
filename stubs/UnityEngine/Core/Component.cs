// Stands in for UnityEngine.Component and Behaviour: the part of an object, its enabled switch.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool on = true, awoken, live; // live: OnEnable sent, OnDisable not yet

        public bool enabled { get { return on; } }
        public bool isActiveAndEnabled { get { return on && !destroyed && go.activeInHierarchy; } }
    }
}

// Stands in for UnityEngine.Component and Behaviour: the part of an object; nothing switches a behaviour off, so each is enabled.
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
        internal bool awoken, live; // live: OnEnable sent, OnDisable not yet

        public bool enabled { get { return true; } }
        public bool isActiveAndEnabled { get { return !destroyed && go.activeInHierarchy; } }
    }
}

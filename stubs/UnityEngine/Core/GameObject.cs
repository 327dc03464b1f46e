// Stands in for UnityEngine.GameObject: name, tag, active state, components, Find and SendMessage.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Components live in comps with the transform always first; activeInHierarchy follows the
    /// object's own flag and its parents, and SetActive hands real changes on to Engine.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, asset, dontDestroy, dying;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { Engine.GoLive(this); }
        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            asset = true;
            // Unity gives a plain GameObject a Transform; this stub gives every one a
            // RectTransform.
            AddRaw(typeof(RectTransform));
        }

        public Transform transform { get { return (Transform)comps[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }
        public bool activeInHierarchy
        {
            get { return !asset && !dying && !destroyed && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (self == value || destroyed) return;
            bool before = activeInHierarchy;
            self = value;
            if (activeInHierarchy != before) Engine.Activate(this, !before);
        }

        internal Component AddRaw(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            comps.Add(c);
            return c;
        }

        public Component AddComponent(Type t)
        {
            Component c = AddRaw(t);
            Engine.Normalize(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in comps) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        // the active ones
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.comps) if (c is T t) list.Add(t);
            foreach (Transform ch in go.transform.children) Collect(ch.gameObject, list);
        }
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public void SendMessage(string methodName, object value)
        {
            bool any = false;
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour && Engine.Method(c.GetType(), methodName) != null)
                {
                    any = true;
                    Engine.Send(c, methodName, value);
                }
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Unity treats a name containing slashes as a path through the hierarchy; this stub only
        /// compares whole names.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.All())
                if (go.activeInHierarchy && go.name == name)
                    return go;
            return null;
        }
    }
}

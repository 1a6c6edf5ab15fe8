// Stand-in for UnityEngine.Object (Unity engine, absent here): fake-null after destroy, Destroy at the end of the
// frame, DestroyImmediate, DontDestroyOnLoad (no scenes are loaded here, so nothing to keep), FindObjectOfType(s) of
// active objects, and Instantiate (deep copy of the hierarchy, serialized fields copied, references into the copy
// pointed at the copies; see Cloner.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name;

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.m_Name : m_Name; }
            set { Component c = this as Component; if (c != null) c.gameObject.m_Name = value; else m_Name = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return this == (other as Object) && (other == null || other is Object); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj)
        {
            if (obj != null && !Scene.pendingDestroy.Contains(obj)) Scene.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            // Passing a Transform destroys its whole GameObject here, whereas Unity refuses to
            // destroy a Transform and logs an error.
            if (go != null) Scene.DestroyGameObject(go);
            else if (c is Transform) Scene.DestroyGameObject(c.gameObject);
            else if (c != null) Scene.DestroyComponent(c, true);
            else obj.m_Destroyed = true;
        }

        /// <summary>
        /// Empty here, while Unity moves the root object into a separate scene that survives scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Only components are collected, so asking for GameObject yields an empty array here,
        /// unlike Unity, which returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Scene.objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    T t = c as T;
                    if (t != null && !c.m_Destroyed) found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component c = original as Component;
            if (go != null) return (T)(Object)Cloner.Clone(go, null);
            if (c != null)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                Cloner.Clone(c.gameObject, map);
                return (T)map[c];
            }
            T copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}

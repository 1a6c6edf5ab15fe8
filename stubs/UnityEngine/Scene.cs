// Part of the stand-in for the Unity engine (absent here): the engine's scene state (live objects, behaviours,
// coroutines, pending destroys) and the lifecycle messages, found by name (private too) and sent by reflection:
// Awake and OnEnable when a component becomes active, Start before its first Update, Update, OnDisable, OnDestroy,
// OnApplicationPause (on request). Reset is not a message here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        internal static void Clear()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_Active) Refresh(child.m_GameObject);
            }
        }

        internal static void RefreshComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c.m_Destroyed || go.m_Destroyed || go.isAsset) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.m_Awoken && go.activeInHierarchy)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b == null) return;
            bool run = !c.m_Destroyed && !go.m_Destroyed && go.activeInHierarchy && b.enabled;
            if (run && !b.m_Running)
            {
                b.m_Running = true;
                if (mb != null) Send(mb, "OnEnable");
            }
            else if (!run && b.m_Running)
            {
                b.m_Running = false;
                if (mb != null)
                {
                    Send(mb, "OnDisable");
                    if (!go.activeInHierarchy) mb.StopAllCoroutines();
                }
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            Kill(go);
        }

        private static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Transform)) DestroyComponent(c, false);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Kill(child.m_GameObject);
            go.transform.m_Destroyed = true;
            go.m_Destroyed = true;
            objects.Remove(go);
        }

        internal static void DestroyComponent(Component c, bool remove)
        {
            if (c.m_Destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Running)
            {
                b.m_Running = false;
                if (mb != null) Send(mb, "OnDisable");
            }
            if (mb != null)
            {
                mb.StopAllCoroutines();
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
            if (remove) c.m_GameObject.components.Remove(c);
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), message, args.Length);
            if (method == null) return;
            PlayerLoop.RunOnLoop(() =>
            {
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    PlayerLoop.Report(e.InnerException);
                }
            });
        }

        private static MethodInfo Find(Type type, string message, int arity)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, message);
            MethodInfo method;
            if (messages.TryGetValue(key, out method)) return method;
            for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == arity)
                    {
                        method = m;
                        break;
                    }
                }
            }
            messages[key] = method;
            return method;
        }
    }
}

// Part of the stand-in for UnityEngine.Object.Instantiate (Unity engine, absent here): deep copy of a GameObject's
// hierarchy and components. Serialized fields (public or [SerializeField], of Unity-object, primitive, string,
// enum, struct, array, list and [Serializable] class types) are copied; references into the copied hierarchy point at
// the copies, others are kept; other fields keep what the constructor made. The copy then wakes like a new object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            if (map == null) map = new Dictionary<Object, Object>();
            List<GameObject> created = new List<GameObject>();
            GameObject root = CloneTree(original, map, created);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            }
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;
            foreach (GameObject go in created)
            {
                go.isAsset = false;
                Scene.objects.Add(go);
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Scene.behaviours.Add(mb);
                }
            }
            Scene.Refresh(root);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject go = new GameObject(source.name, true);
            go.tag = source.tag;
            go.m_Active = source.m_Active;
            created.Add(go);
            map[source] = go;
            if (source.transform is RectTransform) go.AddComponentRaw(typeof(RectTransform));
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.m_Destroyed) map[c] = go.AddComponentRaw(c.GetType());
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject copy = CloneTree(child.gameObject, map, created);
                copy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(copy.transform);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f)) f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsLiteral
                   && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType);
        }

        private static bool IsSerializable(Type type)
        {
            // Every value type passes, so any struct field is copied whole, unserialized fields
            // included. Unity copies only [Serializable] structs and its own value types, and only
            // their serialized fields.
            if (type == typeof(string) || type.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            // A jagged array or a list of lists passes this check and is copied. Unity does not
            // serialize nested arrays or lists.
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                   && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly
                   && (type.Namespace == null || !type.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (o != null)
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            if (value is string || value.GetType().IsValueType) return value;
            Array array = value as Array;
            if (array != null)
            {
                Type element = type.GetElementType();
                Array result = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), element, map, depth), i);
                return result;
            }
            IList list = value as IList;
            if (list != null)
            {
                Type element = type.GetGenericArguments()[0];
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in list) result.Add(CopyValue(item, element, map, depth));
                return result;
            }
            // Serializable-class objects nested more than eight deep become null in the copy.
            // Unity's serializer stops at ten levels.
            if (depth > 7) return null;
            // The copy keeps the object's own class even when the field is declared as its base
            // class. Unity's serializer would create the field's declared type instead.
            Type actual = value.GetType();
            object instance = actual.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(actual, true)
                : RuntimeHelpers.GetUninitializedObject(actual);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}

// Part of the stand-in for UnityEngine.Resources (Unity engine, absent here): reads a prefab file
// (src/Resources/**.json, format in DESIGN.md "Prefab files"):
//   { "name", "tag", "active", "position": {x,y[,z]}, "components": [full type names],
//     "fields": { "<component type's short name>": { "<field or settable property>": value } }, "children": [...] }
// Values: numbers, strings, booleans, enum names, {..} objects for structs and [Serializable] classes (members by
// name), "@path" another prefab resource, "#Name" an object of this prefab by name (or its component of the field's
// type), arrays/lists of these. Every serialized field of a GameObject or component type left unset (not set to
// null) gets a blank child named after the field carrying a component of that type; unset art fields get a blank placeholder; unset
// arrays and lists are empty. A prefab is an asset: outside the scene, no messages until instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Prefab
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Read(string file)
        {
            List<KeyValuePair<JObject, GameObject>> nodes = new List<KeyValuePair<JObject, GameObject>>();
            // Fields the file sets to null stay empty: no placeholder is made for them.
            HashSet<Tuple<object, string>> leftEmpty = new HashSet<Tuple<object, string>>();
            GameObject root = Build(JObject.Parse(File.ReadAllText(file)), null, nodes, leftEmpty);
            foreach (KeyValuePair<JObject, GameObject> node in nodes)
            {
                JObject fields = node.Key["fields"] as JObject;
                if (fields == null) continue;
                foreach (JProperty component in fields.Properties())
                {
                    object target = FindComponent(node.Value, component.Name);
                    if (target == null) throw new InvalidDataException(file + ": no component " + component.Name + " on " + node.Value.name);
                    SetMembers(target, (JObject)component.Value, nodes, leftEmpty, file);
                }
            }
            foreach (KeyValuePair<JObject, GameObject> node in nodes)
            {
                foreach (Component c in node.Value.components.ToArray()) FillUnset(c, 0, leftEmpty);
            }
            return root;
        }

        private static GameObject Build(JObject json, Transform parent, List<KeyValuePair<JObject, GameObject>> nodes,
            HashSet<Tuple<object, string>> leftEmpty)
        {
            GameObject go = new GameObject((string)json["name"] ?? "GameObject", true);
            nodes.Add(new KeyValuePair<JObject, GameObject>(json, go));
            if (json["tag"] != null) go.tag = (string)json["tag"];
            if (json["active"] != null) go.m_Active = (bool)json["active"];
            if (parent != null) go.transform.SetParent(parent, false);
            JArray components = json["components"] as JArray;
            if (components != null)
            {
                foreach (JToken name in components) go.AddComponent(FindType((string)name));
            }
            if (json["position"] != null) go.transform.localPosition = (Vector3)Convert(json["position"], typeof(Vector3), nodes, leftEmpty, "");
            JArray children = json["children"] as JArray;
            if (children != null)
            {
                foreach (JToken child in children) Build((JObject)child, go.transform, nodes, leftEmpty);
            }
            return go;
        }

        private static Type FindType(string name)
        {
            Type type;
            if (types.TryGetValue(name, out type)) return type;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name);
                if (type != null) break;
            }
            if (type == null) throw new InvalidDataException("Prefab component type not found: " + name);
            types[name] = type;
            return type;
        }

        private static Component FindComponent(GameObject go, string typeName)
        {
            foreach (Component c in go.components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == typeName) return c;
                }
            }
            return null;
        }

        private static void SetMembers(object target, JObject values, List<KeyValuePair<JObject, GameObject>> nodes,
            HashSet<Tuple<object, string>> leftEmpty, string file)
        {
            foreach (JProperty value in values.Properties())
            {
                FieldInfo field = null;
                PropertyInfo property = null;
                // Any field named in the file is set, serialized or not, and so is any writable
                // property, whose setter then runs; Unity's deserializer fills only public or
                // [SerializeField] fields and never calls property setters.
                for (Type t = target.GetType(); t != null && field == null && property == null; t = t.BaseType)
                {
                    field = t.GetField(value.Name, Members | BindingFlags.DeclaredOnly);
                    property = field == null ? t.GetProperty(value.Name, Members | BindingFlags.DeclaredOnly) : null;
                }
                if (field != null && value.Value.Type == JTokenType.Null) leftEmpty.Add(Tuple.Create(target, field.Name));
                if (field != null) field.SetValue(target, Convert(value.Value, field.FieldType, nodes, leftEmpty, file));
                else if (property != null && property.CanWrite) property.SetValue(target, Convert(value.Value, property.PropertyType, nodes, leftEmpty, file));
                else throw new InvalidDataException(file + ": no member " + value.Name + " on " + target.GetType().Name);
            }
        }

        private static object Convert(JToken token, Type type, List<KeyValuePair<JObject, GameObject>> nodes,
            HashSet<Tuple<object, string>> leftEmpty, string file)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            string text = token.Type == JTokenType.String ? (string)token : null;
            if (text != null && typeof(Object).IsAssignableFrom(type) && (text.StartsWith("@") || text.StartsWith("#")))
            {
                GameObject go = text.StartsWith("@") ? (GameObject)Resources.Load(text.Substring(1), typeof(GameObject)) : FindNode(nodes, text.Substring(1));
                if (go == null) throw new InvalidDataException(file + ": no object " + text);
                if (type.IsInstanceOfType(go)) return go;
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return Resources.Load(text.Substring(1), type);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JArray items = (JArray)token;
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = Convert(items[i], element, nodes, leftEmpty, file);
                    if (type.IsArray) list[i] = item;
                    else list.Add(item);
                }
                return list;
            }
            if (type.IsEnum && text != null) return Enum.Parse(type, text);
            JObject members = token as JObject;
            if (members != null)
            {
                object instance = Activator.CreateInstance(type, true);
                SetMembers(instance, members, nodes, leftEmpty, file);
                return instance;
            }
            return token.ToObject(type);
        }

        private static GameObject FindNode(List<KeyValuePair<JObject, GameObject>> nodes, string name)
        {
            foreach (KeyValuePair<JObject, GameObject> node in nodes)
            {
                if (node.Value.name == name) return node.Value;
            }
            return null;
        }

        private static void FillUnset(Component component, int depth, HashSet<Tuple<object, string>> leftEmpty)
        {
            for (Type t = component.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f) || f.GetValue(component) != null || leftEmpty.Contains(Tuple.Create((object)component, f.Name))) continue;
                    // Unset fields of string type or of a plain [Serializable] class type are
                    // skipped below and stay null, whereas Unity's serializer gives such fields an
                    // empty string or a new instance.
                    Type type = f.FieldType;
                    if (type.IsArray) f.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(component, Activator.CreateInstance(type));
                    else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) continue;
                    else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                    {
                        GameObject child = new GameObject(f.Name, true);
                        child.transform.SetParent(component.transform, false);
                        if (type == typeof(GameObject))
                        {
                            f.SetValue(component, child);
                            continue;
                        }
                        Component placeholder = child.AddComponent(type);
                        f.SetValue(component, placeholder);
                        // Nesting of placeholders stops here. A component's unset reference gets a
                        // placeholder child at depth 0, that child's components are filled at
                        // depth 1, and the next child's components at depth 2. The components on
                        // children made at depth 2 are not filled, so their unset references stay
                        // null, as Unity leaves them.
                        if (depth < 2)
                        {
                            foreach (Component c in child.components.ToArray()) FillUnset(c, depth + 1, leftEmpty);
                        }
                    }
                    else
                    {
                        Object art = (Object)Activator.CreateInstance(type, true);
                        art.name = f.Name;
                        f.SetValue(component, art);
                    }
                }
            }
        }
    }
}

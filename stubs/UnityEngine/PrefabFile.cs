// Stand-in for the game engine's stored prefabs: a ".prefab" file (JSON) names a prefab's components and their stored fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A prefab file is a JSON object: "components" maps each component class of the prefab's one object to its stored
    /// fields; "children" lists child objects, each as {"name": ..., "components": ..., "children": ...}. A field's value
    /// is a number, bool or string (an enum by name or number); for a field of a component type, the class name of a
    /// component on the same object, the Resources path of a prefab, or an object: a child named after the field, built
    /// as a child entry is; an array for an array or list; an object for a serializable class. Fields left out
    /// are filled as the stand-in's blanks are.
    /// </summary>
    internal static class PrefabFile
    {
        internal static GameObject Read(string name, string json)
        {
            GameObject go = Build(name, (Dictionary<string, object>)Utils.MiniJSON.Json.Deserialize(json), null);
            Blanks.Fill(go, new HashSet<Type>());
            return go;
        }

        private static GameObject Build(string name, Dictionary<string, object> data, GameObject parent)
        {
            GameObject go = new GameObject(name, true);
            if (parent != null)
            {
                go.transform.AttachTo(parent.transform);
            }
            object value;
            Dictionary<string, object> components = data.TryGetValue("components", out value) ? (Dictionary<string, object>)value
                : new Dictionary<string, object>();
            foreach (string type in components.Keys)
            {
                Type t = Resources.ComponentNamed(type);
                if (t == null)
                {
                    throw new ArgumentException("No component class " + type + " in prefab " + name);
                }
                Lifecycle.Attach(go, t);
            }
            foreach (KeyValuePair<string, object> component in components)
            {
                Set(Named(go, component.Key), (Dictionary<string, object>)component.Value, go);
            }
            if (data.TryGetValue("children", out value))
            {
                foreach (Dictionary<string, object> child in (List<object>)value)
                {
                    Blanks.Fill(Build((string)child["name"], child, go), new HashSet<Type>());
                }
            }
            return go;
        }

        private static void Set(object target, Dictionary<string, object> fields, GameObject owner)
        {
            foreach (KeyValuePair<string, object> field in fields)
            {
                FieldInfo f = Serialization.Fields(target.GetType()).Find(x => x.Name == field.Key);
                if (f == null)
                {
                    throw new ArgumentException("No stored field " + field.Key + " in " + target.GetType().Name);
                }
                Dictionary<string, object> part = field.Value as Dictionary<string, object>;
                f.SetValue(target, part != null && typeof(Component).IsAssignableFrom(f.FieldType)
                    ? Part(f.Name, part, owner, f.FieldType) : Convert(field.Value, f.FieldType, owner));
            }
        }

        /// <summary>The object's component of that class name.</summary>
        private static Component Named(GameObject go, string type)
        {
            return go._components.Find(c => c.GetType().Name == type);
        }

        /// <summary>A part that a field names: a child named after the field, built as a child entry is.</summary>
        private static Component Part(string name, Dictionary<string, object> data, GameObject owner, Type type)
        {
            GameObject child = Build(name, data, owner);
            Blanks.Fill(child, new HashSet<Type>());
            return child.GetComponent(type);
        }

        private static object Convert(object value, Type type, GameObject owner)
        {
            if (value == null)
            {
                return null;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                string name = (string)value;
                return name.Contains("/") ? Resources.Load(name, type) : Named(owner, name);
            }
            if (type.IsEnum)
            {
                return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, System.Convert.ToInt32(value));
            }
            if (type.IsArray || Serialization.IsList(type))
            {
                List<object> items = (List<object>)value;
                Type element = Serialization.ElementType(type);
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = Convert(items[i], element, owner);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            if (value is Dictionary<string, object> fields)
            {
                object made = Serialization.New(type);
                Set(made, fields, owner);
                return made;
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

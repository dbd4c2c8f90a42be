// Stand-in for the game engine's serialization: Instantiate's deep clone, and the blank placeholders for scene and prefab data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Which fields the engine would store: public or [SerializeField], not [NonSerialized], of a storable type.</summary>
    internal static class Serialization
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

        internal static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && t.Namespace == "UnityEngine";
        }

        /// <summary>
        /// The stored fields of a type below the engine's object classes. An engine component stores its settings and
        /// asset references (values, strings, objects and arrays of them); its working collections start afresh in a copy.
        /// </summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (_fields.TryGetValue(type, out list))
            {
                return list;
            }
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(Transform) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (IsEngineType(t) ? !f.IsLiteral && (f.FieldType.IsValueType || f.FieldType == typeof(string)
                        || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Object[]).IsAssignableFrom(f.FieldType)) : IsSerialized(f))
                    {
                        list.Add(f);
                    }
                }
            }
            _fields[type] = list;
            return list;
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsStorable(f.FieldType, true);
        }

        private static bool IsStorable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                return allowCollection && (!t.IsArray || t.GetArrayRank() == 1) && IsStorable(ElementType(t), false);
            }
            return IsEngineType(t) && t.IsValueType || IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !t.IsPrimitive && !t.IsEnum
                && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static bool NamesPrefab(string fieldName)
        {
            return fieldName.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0
                || fieldName.IndexOf("template", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }

    /// <summary>Instantiate: copies a whole hierarchy; references into the original hierarchy point to the copies.</summary>
    internal static class Cloner
    {
        /// <summary>The copy's root takes the position and rotation given, else the original's, before it is awakened.</summary>
        internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject root = original as GameObject ?? (original as Component)?._gameObject;
            if (root == null)
            {
                return original.CloneAsset();
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(root, map);
            copy.name = root.name + "(Clone)";
            copy.transform.position = position ?? root.transform.position;
            copy.transform.rotation = rotation ?? root.transform.rotation;
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    foreach (FieldInfo f in Serialization.Fields(pair.Key.GetType()))
                    {
                        f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map, 0));
                    }
                }
            }
            if (copy.activeInHierarchy)
            {
                Lifecycle.Activate(copy);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst._activeSelf = src._activeSelf;
            dst._bare = src._bare;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src._components)
            {
                if (!(c is Transform))
                {
                    Component d = Lifecycle.Create(dst, c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)d)._enabled = b._enabled;
                    }
                    map[c] = d;
                }
            }
            foreach (Transform child in src.transform._children)
            {
                CopyTree(child.gameObject, map).transform.AttachTo(dst.transform);
            }
            return dst;
        }

        /// <summary>A stored value copied as the engine stores it: arrays, lists and serializable classes by value.</summary>
        private static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    dst.SetValue(Copy(src.GetValue(i), map, depth), i);
                }
                return dst;
            }
            if (Serialization.IsList(t))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(Copy(item, map, depth));
                }
                return list;
            }
            if (!t.IsValueType && Serialization.IsSerializableClass(t) && depth < 7)
            {
                object copy = Serialization.New(t);
                foreach (FieldInfo f in Serialization.Fields(t))
                {
                    f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            return value;
        }
    }

    /// <summary>
    /// Blank placeholders for scene and prefab data that is not written: each null stored field of a GameObject or
    /// component type gets a blank child object named after the field (a blank prefab outside the scene when the field's
    /// name says prefab or template), filled the same way, each component type once along a path; art gets a blank asset
    /// (engine components too: an Animation gets a blank clip), strings are empty, arrays and lists empty, serializable
    /// classes new. A blank prefab whose content is unknown (a field that names it only as an object or a transform, a
    /// Resources path that names no component) is bare: its copies make the components the game asks them for.
    /// </summary>
    internal static class Blanks
    {
        internal static GameObject Prefab(string name, Type component)
        {
            GameObject go = new GameObject(name, true);
            if (component != null)
            {
                Lifecycle.Attach(go, component);
            }
            Fill(go, new HashSet<Type>());
            return go;
        }

        /// <summary>OnDemand on the first bare copy in the subtree, depth first; null when there is none.</summary>
        internal static Component OnDemandIn(GameObject root, Type type, bool includeInactive)
        {
            if (root._isPrefab || !includeInactive && !root.activeInHierarchy)
            {
                return null;
            }
            if (root._bare)
            {
                return OnDemand(root, type);
            }
            foreach (Transform child in root.transform._children)
            {
                Component c = OnDemandIn(child.gameObject, type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// The content of a bare blank's copy, made when the game asks it for a component: a blank one of that type, or of
        /// the concrete subtype that a script above it stores (a dialog's view: the dialog's field names the view's class).
        /// </summary>
        internal static Component OnDemand(GameObject go, Type type)
        {
            Type asked = type;
            for (Transform t = go.transform.parent; t != null && type == asked; t = t.parent)
            {
                foreach (Component owner in t.gameObject._components)
                {
                    FieldInfo stored = Serialization.Fields(owner.GetType())
                        .Find(f => asked.IsAssignableFrom(f.FieldType) && f.FieldType != asked && !f.FieldType.IsAbstract);
                    if (stored != null)
                    {
                        type = stored.FieldType;
                        break;
                    }
                }
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }
            Component c = Lifecycle.Attach(go, type);
            Fill(go, new HashSet<Type>());
            Lifecycle.Activate(go);
            return c;
        }

        internal static void Fill(GameObject go, HashSet<Type> path)
        {
            foreach (Component c in go._components)
            {
                if (!(c is Transform))
                {
                    path.Add(c.GetType());
                }
            }
            foreach (Component c in go._components.ToArray())
            {
                if (Serialization.IsEngineType(c.GetType()))
                {
                    FillArt(c, go.name);
                }
                else
                {
                    FillFields(c, go, path);
                }
            }
        }

        /// <summary>An engine component's missing art (an animation's clip, a renderer's material...) is a blank asset.</summary>
        private static void FillArt(Component c, string name)
        {
            foreach (FieldInfo f in Serialization.Fields(c.GetType()))
            {
                if (f.GetValue(c) == null && typeof(Object).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(c, Assets.Blank(f.FieldType, name));
                }
            }
        }

        private static void FillFields(object target, GameObject owner, HashSet<Type> path)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                if (f.GetValue(target) == null)
                {
                    object blank = Blank(f, owner, path);
                    if (blank != null)
                    {
                        f.SetValue(target, blank);
                    }
                }
            }
        }

        private static object Blank(FieldInfo f, GameObject owner, HashSet<Type> path)
        {
            Type t = f.FieldType;
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (Serialization.IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            bool prefabField = Serialization.NamesPrefab(f.Name);
            if (t == typeof(GameObject) || t == typeof(Object) && prefabField
                || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !path.Contains(t))
            {
                GameObject blank = new GameObject(f.Name, owner._isPrefab || prefabField);
                // A prefab named only as an object or a transform has unknown content.
                blank._bare = prefabField && (t == typeof(GameObject) || t == typeof(Object) || t == typeof(Transform));
                if (!prefabField)
                {
                    blank.transform.AttachTo(owner.transform);
                }
                if (!typeof(Component).IsAssignableFrom(t))
                {
                    return blank;
                }
                Component c = t == typeof(Transform) ? blank.transform : Lifecycle.Attach(blank, t);
                Fill(blank, new HashSet<Type>(path));
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return Assets.Blank(t, f.Name);
            }
            if (Serialization.IsSerializableClass(t) && !path.Contains(t))
            {
                object value = Serialization.New(t);
                HashSet<Type> inner = new HashSet<Type>(path) { t };
                FillFields(value, owner, inner);
                return value;
            }
            return null;
        }
    }
}

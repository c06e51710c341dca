// Stand-in for what Unity deserializes from scenes and prefabs (Unity engine, not rebuilt): scenes
// and art are not shipped, so serialized fields of engine types get blank placeholder objects, and
// Instantiate clones a hierarchy with its components and serialized field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static bool IsEngineType(Type t) { return t.Assembly == engine; }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeFieldAttribute>() != null)
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        /// <summary>A child object named <paramref name="name"/>, made blank because the scene is not shipped.</summary>
        internal static Transform Child(Transform parent, string name)
        {
            var go = new GameObject(name, parent.gameObject.isAsset) { isPlaceholder = true };
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        /// <summary>Gives each serialized engine-type field of <paramref name="c"/> that is empty a blank object.</summary>
        internal static void Fill(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                object current = f.GetValue(c);
                if (current is Object o && o != null) continue;
                if (ft.IsArray && current == null && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (typeof(Object).IsAssignableFrom(ft) && IsEngineType(ft) && !ft.IsAbstract)
                    f.SetValue(c, Blank(ft, f.Name, c.transform));
            }
        }

        internal static object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject)) return Child(parent, name).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Transform t = Child(parent, name);
                return typeof(Transform).IsAssignableFrom(type) ? t : t.gameObject.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Any object that is neither a GameObject nor a Component comes back as a fresh
                // blank instance of its type with only the name set; Unity's Instantiate copies
                // its serialized data too.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            // Fields are copied only after the whole tree is built, so references to any object
            // inside the source hierarchy can be redirected to its copy through the map;
            // references outside the hierarchy are kept as they are.
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            var before = Engine.SnapshotActive(clone);
            if (parent != null) clone.transform.SetParent(parent, worldStays && position == null);
            if (position != null) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
            foreach (MonoBehaviour mb in before) Engine.Attach(mb);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { isPlaceholder = src.isPlaceholder };
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            src.transform.CopyEngineState(go.transform, null);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            Func<object, object> remap = v => Remap(v, map);
            src.CopyEngineState(dst, remap);
            if (src is Behaviour b) ((Behaviour)dst).SetEnabledRaw(b.enabled);
            foreach (FieldInfo f in Placeholders.SerializedFields(src.GetType()))
                f.SetValue(dst, remap(f.GetValue(src)));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(Remap(item, map));
                return list;
            }
            return v;
        }
    }
}

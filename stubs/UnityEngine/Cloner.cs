// Stand-in for the Unity engine: Instantiate. Copies a GameObject with its children and components;
// serialized fields (public or [SerializeField]) are copied, and references inside the copy are
// pointed at the copy, as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static bool cloning;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateInstance(so.GetType());
                // Every field of a ScriptableObject is copied here, private and unserialized ones
                // included, whereas Unity's Instantiate copies only its serialized fields.
                CopyFields(so, copy, new Dictionary<Object, Object>(), true);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasCloning = cloning, wasAsset = EngineHost.creatingAsset;
            cloning = true;
            EngineHost.creatingAsset = false;
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, c.GetType().Namespace?.StartsWith("UnityEngine") == true);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldSpace);
                if (placement != null)
                {
                    root.transform.position = placement.Item1;
                    root.transform.rotation = placement.Item2;
                }
            }
            finally
            {
                cloning = wasCloning;
                EngineHost.creatingAsset = wasAsset;
            }
            foreach (Transform t in root.transform.Subtree().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList()) EngineHost.Activate(b);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            Transform st = src.transform;
            var go = st is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.activeSelfFlag = src.activeSelfFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[st] = go.transform;
            Transform dt = go.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            if (st is RectTransform sr)
            {
                var dr = (RectTransform)dt;
                dr.sizeDelta = sr.sizeDelta; dr.anchorMin = sr.anchorMin; dr.anchorMax = sr.anchorMax;
                dr.pivot = sr.pivot; dr.offsetMin = sr.offsetMin; dr.offsetMax = sr.offsetMax;
            }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = dt;
                dt.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Type[] stopTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, bool allFields)
        {
            for (Type t = src.GetType(); t != null && !stopTypes.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(EngineHost.AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (!allFields && !IsSerialized(f)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    if (TryCopy(v, f.FieldType, map, 0, out object copy)) f.SetValue(dst, copy);
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static bool TryCopy(object v, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = v;
            // A null value is copied as null. Unity's serializer instead gives a null field of a
            // [Serializable] class type a new default instance in the copy.
            if (v == null) return true;
            if (v is Object o) { copy = map.TryGetValue(o, out Object m) ? m : o; return true; }
            Type vt = v.GetType();
            if (vt.IsValueType || v is string) return true;
            if (depth > 6) return false;
            if (v is Array arr)
            {
                Array a = Array.CreateInstance(vt.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (TryCopy(arr.GetValue(i), vt.GetElementType(), map, depth + 1, out object e)) a.SetValue(e, i);
                copy = a;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v)
                    list.Add(TryCopy(item, vt.GetGenericArguments()[0], map, depth + 1, out object e) ? e : null);
                copy = list;
                return true;
            }
            if (vt.IsSerializable && vt.GetConstructor(Type.EmptyTypes) != null && !(v is IEnumerable))
            {
                object n = Activator.CreateInstance(vt);
                CopyFields(v, n, map, false);
                copy = n;
                return true;
            }
            return false;
        }
    }
}

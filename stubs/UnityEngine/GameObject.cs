// Stands in for UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable), tags, Find, cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        readonly Transform m_transform;
        bool m_activeSelf = true;
        bool m_destroying;
        internal bool m_dontDestroyOnLoad;
        /// <summary>
        /// Any string is accepted here; Unity throws for a tag not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here; Unity allows only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            PlayerLoop.s_objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && !m_destroying && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // A destroyed object is ignored here, while Unity throws MissingReferenceException.
            if (m_activeSelf == value || m_destroyed) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            HierarchyChanged(was);
        }

        internal void HierarchyChanged(bool wasActive)
        {
            bool now = activeInHierarchy;
            if (now == wasActive) return;
            foreach (Component c in m_components.ToArray())
            {
                if (activeInHierarchy != now) return;
                if (c is MonoBehaviour mb && !mb.m_destroyed) { if (now) mb.Activate(); else mb.Deactivate(); }
            }
            foreach (Transform child in m_transform.m_children.ToArray())
                if (child.gameObject.m_activeSelf) child.gameObject.HierarchyChanged(wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// No RequireComponent or DisallowMultipleComponent checks are made here, though Unity
        /// applies both when adding.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return null;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour mb)
            {
                PlayerLoop.s_behaviours.Add(mb);
                if (activeInHierarchy) mb.Activate();
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_components) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_components) if (c is T t) list.Add(t);
            foreach (Transform child in m_transform.m_children) child.gameObject.Collect(list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in PlayerLoop.s_objects)
            {
                if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
                Transform t = go.m_transform;
                int i = path.Length - 2;
                for (; i >= 0 && t.m_parent != null && t.m_parent.name == path[i]; i--) t = t.m_parent;
                if (i < 0 && (!rooted || t.m_parent == null)) return go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.s_objects) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        internal void DestroyTree()
        {
            if (m_destroying || m_destroyed) return;
            m_destroying = true;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour mb) mb.Shutdown();
            foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyTree();
            if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
            m_transform.m_parent = null;
            foreach (Component c in m_components) { c.m_destroyed = true; if (c is MonoBehaviour mb) PlayerLoop.s_behaviours.Remove(mb); }
            PlayerLoop.s_objects.Remove(this);
            m_destroyed = true;
        }

        internal static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = original.CopyTree(map);
            root.name = original.name + "(Clone)";
            foreach (object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            if (position.HasValue) root.m_transform.position = position.Value;
            if (rotation.HasValue) root.m_transform.rotation = rotation.Value;
            if (root.activeInHierarchy) root.HierarchyChanged(false);
            return root;
        }

        GameObject CopyTree(Dictionary<object, object> map)
        {
            var go = new GameObject(name) { tag = tag, layer = layer, m_activeSelf = m_activeSelf };
            map[this] = go;
            map[m_transform] = go.m_transform;
            m_transform.CopyLocalTo(go.m_transform);
            foreach (Component c in m_components)
            {
                if (c is Transform) continue;
                Component copy = c.CloneForInstantiate(go);
                go.m_components.Add(copy);
                if (copy is MonoBehaviour mb) PlayerLoop.s_behaviours.Add(mb);
                map[c] = copy;
            }
            foreach (Transform child in m_transform.m_children)
            {
                GameObject cc = child.gameObject.CopyTree(map);
                cc.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        static void Remap(Component c, Dictionary<object, object> map)
        {
            Type type = c.GetType();
            if (!s_fields.TryGetValue(type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.FieldType.IsValueType && !f.IsInitOnly) fields.Add(f);
                s_fields[type] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(c);
                if (v == null) continue;
                if (map.TryGetValue(v, out object r)) f.SetValue(c, r);
                else if (v is Array a)
                {
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object o && map.TryGetValue(o, out object ro)) copy.SetValue(ro, i);
                    f.SetValue(c, copy);
                }
                else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType(), list);
                    for (int i = 0; i < copy.Count; i++)
                        if (copy[i] is Object o && map.TryGetValue(o, out object ro)) copy[i] = ro;
                    f.SetValue(c, copy);
                }
            }
        }
    }
}

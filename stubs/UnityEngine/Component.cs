// Stands in for UnityEngine.Component and UnityEngine.Behaviour.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;
        internal override string GetName() => m_gameObject != null ? m_gameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.name = value; else base.SetName(value); }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

        internal virtual void DestroyComponent()
        {
            m_gameObject?.m_components.Remove(this);
            m_destroyed = true;
        }

        internal virtual Component CloneForInstantiate(GameObject owner)
        {
            var copy = (Component)CloneObject();
            copy.m_gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; EnabledChanged(); }
        }
        /// <summary>
        /// Internal here; Unity's Behaviour.isActiveAndEnabled is public.
        /// </summary>
        internal bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
        internal virtual void EnabledChanged() { }
    }
}

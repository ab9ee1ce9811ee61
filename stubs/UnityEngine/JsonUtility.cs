// Stands in for UnityEngine.JsonUtility with Unity's field rules, on Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
        };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try { return JsonConvert.DeserializeObject(json, type, s_settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        // Public fields and [SerializeField] ones of serializable types, base class first; no properties, statics or [NonSerialized].
        class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var levels = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType) levels.Insert(0, t);
                var members = new List<MemberInfo>();
                foreach (Type t in levels)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                            members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                var f = (FieldInfo)member;
                if (f.FieldType != f.DeclaringType) p.ValueProvider = new NoNulls(f);
                return p;
            }

            static bool Serializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
                if (IsList(t)) return Element(t.GetGenericArguments()[0]);
                if (t.IsValueType && t.Namespace == "UnityEngine") return true;
                // Fields of UnityEngine.Object types are left out here, while Unity writes them as
                // instance ids.
                return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
            }
            static bool Element(Type t) => !t.IsArray && !IsList(t) && Serializable(t);
            internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Unity writes a null string as "", a null list or array as empty, and a null nested object with its defaults.
        class NoNulls : IValueProvider
        {
            readonly FieldInfo m_field;
            public NoNulls(FieldInfo field) { m_field = field; }
            public void SetValue(object target, object value) => m_field.SetValue(target, value);
            public object GetValue(object target)
            {
                object v = m_field.GetValue(target);
                if (v != null) return v;
                Type t = m_field.FieldType;
                if (t == typeof(string)) return "";
                if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
                if (UnityFieldsResolver.IsList(t)) return (IList)Activator.CreateInstance(t);
                try { return t.IsValueType ? null : Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { return null; }
            }
        }
    }
}

// Stand-in for the Unity engine: JsonUtility and the serializer's field rules (public, not [NonSerialized], no properties), on Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        // Fields holding engine objects (GameObject, components, Sprite...) or types Unity can't serialize (DateTime, Dictionary) are left out.
        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }

        class FieldResolver : DefaultContractResolver
        {
            public FieldResolver() { IgnoreSerializableAttribute = true; IgnoreSerializableInterface = true; }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                Serialization.Fields(objectType).Where(f => Serialization.IsData(f.FieldType)).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                var t = ((FieldInfo)member).FieldType;
                if (t == typeof(string) || t.IsArray || t.IsGenericType) p.ValueProvider = new EmptyForNull(p.ValueProvider, t);
                return p;
            }
        }

        // Unity writes a null string as "" and a null list as [].
        class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public EmptyForNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public void SetValue(object target, object value) => inner.SetValue(target, value);
            public object GetValue(object target) => inner.GetValue(target)
                ?? (type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
        }
    }

    internal static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false);

        // Serialized fields of a type, base classes first, leaving out the engine's own Object classes (their state is not script data).
        internal static List<FieldInfo> Fields(Type type)
        {
            if (cache.TryGetValue(type, out var found)) return found;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                if (!(typeof(Object).IsAssignableFrom(t) && t.Assembly == engine)) chain.Insert(0, t);
            return cache[type] = chain
                .SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                .Where(IsSerialized).ToList();
        }

        // A type JsonUtility writes: primitives, strings, enums, the engine's structs, [Serializable] script classes, and lists/arrays of those.
        internal static bool IsData(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (!element && t.IsArray) return t.GetArrayRank() == 1 && IsData(t.GetElementType(), true);
            if (!element && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsData(t.GetGenericArguments()[0], true);
            if (t.Assembly == engine) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsAbstract && t.Assembly != typeof(object).Assembly;
        }
    }
}

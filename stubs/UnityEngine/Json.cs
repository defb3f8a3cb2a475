// Stand-in for Unity's JsonUtility: Unity's serialized-field rules over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            var stream = new MemoryStream();
            var options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var writer = new Utf8JsonWriter(stream, options))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default;
            object obj = New(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                Fill(objectToOverwrite, doc.RootElement);
            }
        }

        // public and not [NonSerialized], or [SerializeField]; base classes first; UnityEngine's own bases left out
        static List<FieldInfo> Fields(Type type)
        {
            var result = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly)
                    break;
                var own = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Supported(f.FieldType, false))
                        own.Add(f);
                }
                result.InsertRange(0, own);
            }
            return result;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1)
                return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return t.GetGenericArguments()[0];
            return null;
        }

        static bool Supported(Type t, bool isElement)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                return true;
            Type element = ElementType(t);
            if (element != null)
                return !isElement && Supported(element, true);
            // Fields whose type derives from Object are left out here, while Unity's JsonUtility
            // writes such a reference as an instance ID.
            return !t.IsArray && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static void WriteObject(Utf8JsonWriter writer, object obj)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.GetValue(obj), f.FieldType);
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, object value, Type t)
        {
            Type element = ElementType(t);
            if (t == typeof(string))
                writer.WriteStringValue((string)value ?? "");
            else if (t == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (t == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (t == typeof(double))
                writer.WriteNumberValue((double)value);
            else if (t.IsPrimitive || t.IsEnum)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IList)value)
                        WriteValue(writer, item, element);
                }
                writer.WriteEndArray();
            }
            else
                WriteObject(writer, value ?? New(t));
        }

        static void Fill(object obj, JsonElement json)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (json.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj)));
            }
        }

        static object Read(JsonElement v, Type t, object current)
        {
            Type element = ElementType(t);
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : "";
            if (t == typeof(bool))
                return v.GetBoolean();
            if (t == typeof(float) || t == typeof(double))
                return Convert.ChangeType(v.GetDouble(), t);
            if (t.IsPrimitive || t.IsEnum)
            {
                long n = v.TryGetInt64(out long l) ? l : (long)v.GetDouble();
                return t.IsEnum ? Enum.ToObject(t, n) : Convert.ChangeType(n, t);
            }
            if (element != null)
            {
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in v.EnumerateArray())
                        items.Add(Read(item, element, null));
                }
                IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    if (t.IsArray)
                        list[i] = items[i];
                    else
                        list.Add(items[i]);
                }
                return list;
            }
            object obj = current ?? New(t);
            if (v.ValueKind == JsonValueKind.Object)
                Fill(obj, v);
            return obj;
        }
    }
}

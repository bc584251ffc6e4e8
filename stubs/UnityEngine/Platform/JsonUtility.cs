// Stand-in for Unity's UnityEngine.JsonUtility: reads and writes the public and [SerializeField]
// fields of an object (primitives, enums, strings, arrays, lists, nested [Serializable] types)
// with System.Text.Json, as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return string.Empty;
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                WriteObject(writer, obj);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            // Unity refuses MonoBehaviour and ScriptableObject types here with an
            // ArgumentException and points to FromJsonOverwrite, while this stub builds any type
            // with Activator.CreateInstance, including one whose parameterless constructor is
            // private.
            object obj = Activator.CreateInstance(type, true);
            using (JsonDocument doc = JsonDocument.Parse(json))
                return ReadObject(doc.RootElement, obj);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrWhiteSpace(json) || objectToOverwrite == null)
                return;
            using (JsonDocument doc = JsonDocument.Parse(json))
                ReadObject(doc.RootElement, objectToOverwrite);
        }

        // The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].
        static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                List<FieldInfo> own = new List<FieldInfo>();
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    if (IsSupported(f.FieldType))
                        own.Add(f);
                }
                list.InsertRange(0, own);
            }
            return list;
        }

        static bool IsSupported(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return true;
            Type item = ItemType(type);
            if (item != null)
                return ItemType(item) == null && IsSupported(item);
            // Fields of UnityEngine.Object types are left out of the JSON entirely here, whereas
            // Unity writes such a reference as an object holding its instance ID.
            if (type.IsAbstract || type.IsInterface || typeof(Delegate).IsAssignableFrom(type) || typeof(Object).IsAssignableFrom(type))
                return false;
            return type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(JsonUtility).Assembly && type.IsValueType;
        }

        static Type ItemType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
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

        static void WriteValue(Utf8JsonWriter writer, object value, Type type)
        {
            Type item = ItemType(type);
            if (type == typeof(string))
                writer.WriteStringValue((string)value ?? string.Empty);
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(char))
                writer.WriteNumberValue((char)value);
            else if (type.IsEnum)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (type == typeof(float))
                writer.WriteNumberValue((float)value);
            else if (type == typeof(double))
                writer.WriteNumberValue((double)value);
            else if (type == typeof(ulong))
                writer.WriteNumberValue((ulong)value);
            else if (type.IsPrimitive)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (item != null)
            {
                writer.WriteStartArray();
                if (value != null)
                    foreach (object v in (IEnumerable)value)
                        WriteValue(writer, v, item);
                writer.WriteEndArray();
            }
            else
                WriteObject(writer, value ?? Activator.CreateInstance(type, true));
        }

        static object ReadObject(JsonElement element, object obj)
        {
            if (element.ValueKind != JsonValueKind.Object)
                throw new ArgumentException("JSON parse error: the root is not an object.");
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                JsonElement value;
                if (element.TryGetProperty(f.Name, out value))
                    f.SetValue(obj, ReadValue(value, f.FieldType, f.GetValue(obj)));
            }
            return obj;
        }

        static object ReadValue(JsonElement element, Type type, object current)
        {
            Type item = ItemType(type);
            if (type == typeof(string))
                return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
            if (type == typeof(bool))
                return element.ValueKind == JsonValueKind.True || element.ValueKind == JsonValueKind.Number && element.GetDouble() != 0;
            if (type.IsEnum)
                return Enum.ToObject(type, element.GetInt64());
            if (type == typeof(ulong))
                return element.GetUInt64();
            if (type == typeof(float) || type == typeof(double))
                return Convert.ChangeType(element.GetDouble(), type);
            if (type.IsPrimitive)
                return Convert.ChangeType(element.GetInt64(), type);
            if (item != null)
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                if (element.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement e in element.EnumerateArray())
                        list.Add(ReadValue(e, item, null));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (element.ValueKind != JsonValueKind.Object)
                return current;
            return ReadObject(element, current ?? Activator.CreateInstance(type, true));
        }
    }
}

// Stand-in for the Unity engine's JsonUtility (UnityEngine), on System.Text.Json; not Unity's code.
using System;
using System.Collections;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Only the fields Unity serializes (public or [SerializeField]); no properties; enums as numbers.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { OnlySerializedFields } },
        };

        static void OnlySerializedFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (FieldInfo f in Fields(info.Type))
            {
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }

        // Object references are not written (Unity writes instance ids, which mean nothing in a file).
        static System.Collections.Generic.IEnumerable<FieldInfo> Fields(Type t)
        {
            foreach (FieldInfo f in Object.SerializedFields(t))
            {
                Type ft = f.FieldType;
                Type elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : ft;
                if (!typeof(Object).IsAssignableFrom(ft) && !typeof(Object).IsAssignableFrom(elem)) yield return f;
            }
        }

        /// <summary>
        /// Malformed JSON throws System.Text.Json's JsonException here, whereas Unity's JsonUtility
        /// throws an ArgumentException for a JSON parse error.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            foreach (FieldInfo f in Fields(objectToOverwrite.GetType()))
                if (doc.RootElement.TryGetProperty(f.Name, out JsonElement e))
                    f.SetValue(objectToOverwrite, e.Deserialize(f.FieldType, options));
        }
    }
}

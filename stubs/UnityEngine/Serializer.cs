// Stand-in for the Unity engine's serialization (UnityEngine): fills public and [SerializeField] fields from JSON,
// the way Unity fills an asset or a prefab, and writes them back for JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serializer
    {
        private static readonly Type[] EngineBases = { typeof(object), typeof(Object), typeof(Component), typeof(ScriptableObject) };

        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; !EngineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                    {
                        yield return field;
                    }
                }
            }
        }

        public static void Fill(object target, JsonObject json)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                if (json.TryGetPropertyValue(field.Name, out JsonNode node))
                {
                    field.SetValue(target, Read(node, field.FieldType));
                }
            }
        }

        /// <summary>
        /// Enums are read by name; an engine object is named and resolved through Resources.
        /// </summary>
        public static object Read(JsonNode node, Type type)
        {
            if (node == null)
            {
                // A null node leaves a field of a plain class null in this stub; Unity's
                // serializer always creates an instance for a field of a serializable plain class.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (type == typeof(string) || type == typeof(bool))
            {
                return type == typeof(bool) ? node.GetValue<bool>() : node.GetValue<string>();
            }

            if (type.IsEnum)
            {
                // Enums are written back by name in this stub, while Unity's JsonUtility writes
                // them as integers.
                return node.GetValueKind() == JsonValueKind.String ? Enum.Parse(type, node.GetValue<string>()) : Enum.ToObject(type, node.GetValue<int>());
            }

            if (type.IsPrimitive)
            {
                return Convert.ChangeType(node.GetValue<double>(), type, CultureInfo.InvariantCulture);
            }

            if (typeof(Object).IsAssignableFrom(type))
            {
                // This stub resolves an engine object by name through Resources; Unity's
                // JsonUtility does not resolve references this way and writes an instance ID
                // instead.
                return Resources.Load(node.GetValue<string>(), type);
            }

            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray items = node.AsArray();
                IList list = NewList(type, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    Put(list, i, Read(items[i], element));
                }

                return list;
            }

            // This stub fills any class, with or without [Serializable]; Unity skips fields whose
            // type lacks that attribute.
            object value = Activator.CreateInstance(type, true);
            Fill(value, node.AsObject());
            return value;
        }

        public static JsonNode Write(object value, Type type)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object asset:
                    return JsonValue.Create(asset.name);
                case string _:
                case Enum _:
                    return JsonValue.Create(value.ToString());
                case IList list:
                    return new JsonArray(list.Cast<object>().Select(item => Write(item, item?.GetType())).ToArray());
            }

            if (type.IsPrimitive)
            {
                return JsonSerializer.SerializeToNode(value, type);
            }

            var json = new JsonObject();
            foreach (FieldInfo field in Fields(type))
            {
                json[field.Name] = Write(field.GetValue(value), field.FieldType);
            }

            return json;
        }

        /// <summary>
        /// A deep copy of a serialized value for a clone; references into the cloned tree point at the copies.
        /// </summary>
        public static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object asset:
                    return map.TryGetValue(asset, out Object copy) ? copy : asset;
                case string _:
                    return value;
                case IList list:
                    IList result = NewList(value.GetType(), list.Count);
                    for (int i = 0; i < list.Count; i++)
                    {
                        Put(result, i, Copy(list[i], map));
                    }

                    return result;
            }

            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute)) && !type.IsValueType)
            {
                return value;
            }

            object clone = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in Fields(type))
            {
                field.SetValue(clone, Copy(field.GetValue(value), map));
            }

            return clone;
        }

        private static IList NewList(Type type, int count) => type.IsArray ? Array.CreateInstance(type.GetElementType(), count) : (IList)Activator.CreateInstance(type);

        private static void Put(IList list, int index, object item)
        {
            if (list is Array)
            {
                list[index] = item;
            }
            else
            {
                list.Add(item);
            }
        }
    }
}

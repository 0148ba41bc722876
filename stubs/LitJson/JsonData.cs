// LitJson replacement for the game's scripts: written from their calls; parsing handed on to System.Text.Json.
// JsonData: one JSON value (object with keys in insertion order, array, or scalar).

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
    public class JsonData : IEquatable<JsonData>
    {
        private static readonly string[] NoKeys = new string[0];

        private JsonType type;
        private object scalar;                              // string, long (Int and Long), double or bool
        private List<JsonData> list;                        // when an Array
        private OrderedDictionary<string, JsonData> map;    // when an Object

        public JsonData()
        {
        }

        /// <summary>An empty object or array (the only kinds made this way).</summary>
        public JsonData(JsonType type)
        {
            this.type = type;
            if (type == JsonType.Object)
                map = new OrderedDictionary<string, JsonData>();
            else if (type == JsonType.Array)
                list = new List<JsonData>();
        }

        public JsonData(string value)
        {
            type = JsonType.String;
            scalar = value ?? "";
        }

        public JsonData(int value)
        {
            type = JsonType.Int;
            scalar = (long)value;
        }

        internal JsonData(long value)
        {
            type = JsonType.Long;
            scalar = value;
        }

        internal JsonData(double value)
        {
            type = JsonType.Double;
            scalar = value;
        }

        internal JsonData(bool value)
        {
            type = JsonType.Boolean;
            scalar = value;
        }

        /// <summary>Gets null for a missing key or a node that is not an object. Set adds or
        /// replaces the key (keeping its place); an empty node becomes an object.</summary>
        public JsonData this[string key]
        {
            get
            {
                JsonData value;
                if (map != null && map.TryGetValue(key, out value))
                    return value;
                return null;
            }
            set
            {
                if (type == JsonType.None)
                {
                    type = JsonType.Object;
                    map = new OrderedDictionary<string, JsonData>();
                }
                if (map == null)
                    throw new InvalidOperationException("JsonData: a " + type + " node has no keys");
                map[key] = value;
            }
        }

        /// <summary>An array's element, or an object's value at that position.</summary>
        public JsonData this[int index]
        {
            get
            {
                if (list != null)
                    return list[index];
                if (map != null)
                    return map.GetAt(index).Value;
                throw new InvalidOperationException("JsonData: a " + type + " node has no elements");
            }
            set
            {
                if (list == null)
                    throw new InvalidOperationException("JsonData: a " + type + " node is not an array");
                list[index] = value;
            }
        }

        /// <summary>Elements of an array, keys of an object, 0 otherwise.</summary>
        public int Count
        {
            get
            {
                if (list != null)
                    return list.Count;
                if (map != null)
                    return map.Count;
                return 0;
            }
        }

        /// <summary>An object's keys in insertion order (empty for other nodes).</summary>
        public ICollection<string> Keys
        {
            get
            {
                if (map != null)
                    return map.Keys;
                return NoKeys;
            }
        }

        public bool IsArray
        {
            get { return type == JsonType.Array; }
        }

        public bool Contains(string key)
        {
            return map != null && key != null && map.ContainsKey(key);
        }

        internal void Append(JsonData item)
        {
            list.Add(item);
        }

        private bool IsNumber
        {
            get { return type == JsonType.Int || type == JsonType.Long || type == JsonType.Double; }
        }

        /// <summary>A scalar's own text (a string unquoted, numbers in invariant culture,
        /// true/false); objects and arrays give their JSON; an empty node gives "".</summary>
        public override string ToString()
        {
            switch (type)
            {
                case JsonType.None: return "";
                case JsonType.String: return (string)scalar;
                case JsonType.Int:
                case JsonType.Long: return ((long)scalar).ToString(CultureInfo.InvariantCulture);
                case JsonType.Double: return ((double)scalar).ToString(CultureInfo.InvariantCulture);
                case JsonType.Boolean: return (bool)scalar ? "true" : "false";
                default: return ToJson();
            }
        }

        /// <summary>Compact JSON text; non-ASCII text is kept as it is.</summary>
        public string ToJson()
        {
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(this, writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Write(JsonData node, Utf8JsonWriter writer)
        {
            if (node == null)
            {
                writer.WriteNullValue();
                return;
            }
            switch (node.type)
            {
                case JsonType.Object:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, JsonData> pair in node.map)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(pair.Value, writer);
                    }
                    writer.WriteEndObject();
                    break;
                case JsonType.Array:
                    writer.WriteStartArray();
                    foreach (JsonData item in node.list)
                        Write(item, writer);
                    writer.WriteEndArray();
                    break;
                case JsonType.String: writer.WriteStringValue((string)node.scalar); break;
                case JsonType.Int:
                case JsonType.Long: writer.WriteNumberValue((long)node.scalar); break;
                case JsonType.Double: writer.WriteNumberValue((double)node.scalar); break;
                case JsonType.Boolean: writer.WriteBooleanValue((bool)node.scalar); break;
                default: writer.WriteNullValue(); break;
            }
        }

        /// <summary>Scalars are equal by value (numbers across Int/Long/Double; a string never
        /// equals a number); objects and arrays only to themselves.</summary>
        public bool Equals(JsonData other)
        {
            if ((object)other == null)
                return false;
            if ((object)other == this)
                return true;
            if (IsNumber && other.IsNumber)
            {
                if (type == JsonType.Double || other.type == JsonType.Double)
                    return Convert.ToDouble(scalar) == Convert.ToDouble(other.scalar);
                return (long)scalar == (long)other.scalar;
            }
            if (type != other.type)
                return false;
            if (type == JsonType.String || type == JsonType.Boolean)
                return scalar.Equals(other.scalar);
            return type == JsonType.None;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as JsonData);
        }

        public override int GetHashCode()
        {
            if (IsNumber)
                return Convert.ToDouble(scalar).GetHashCode();
            if (type == JsonType.String || type == JsonType.Boolean)
                return scalar.GetHashCode();
            if (type == JsonType.None)
                return 0;
            return base.GetHashCode();
        }

        public static implicit operator JsonData(int value)
        {
            return new JsonData(value);
        }

        public static implicit operator JsonData(string value)
        {
            if (value == null)
                return null;
            return new JsonData(value);
        }

        /// <summary>Truth of a node, null (a missing key) included: a bool's value, a nonzero
        /// number, a string other than "", "0" and "false"; objects and arrays are true.</summary>
        public static implicit operator bool(JsonData data)
        {
            if ((object)data == null)
                return false;
            switch (data.type)
            {
                case JsonType.Boolean: return (bool)data.scalar;
                case JsonType.Int:
                case JsonType.Long: return (long)data.scalar != 0;
                case JsonType.Double: return (double)data.scalar != 0;
                case JsonType.String:
                    string s = (string)data.scalar;
                    return s != "" && s != "0" && !string.Equals(s, "false", StringComparison.OrdinalIgnoreCase);
                case JsonType.Object:
                case JsonType.Array: return true;
                default: return false;
            }
        }

        /// <summary>A number's value, or a string's text parsed as an integer.</summary>
        public static explicit operator int(JsonData data)
        {
            if ((object)data == null)
                throw new InvalidCastException("JsonData: null to int");
            switch (data.type)
            {
                case JsonType.Int:
                case JsonType.Long: return checked((int)(long)data.scalar);
                case JsonType.Double: return (int)(double)data.scalar;
                case JsonType.String: return int.Parse((string)data.scalar, NumberStyles.Integer, CultureInfo.InvariantCulture);
                default: throw new InvalidCastException("JsonData: a " + data.type + " node to int");
            }
        }

        /// <summary>A string's text; other nodes give their ToString(); null stays null.</summary>
        public static explicit operator string(JsonData data)
        {
            if ((object)data == null)
                return null;
            return data.ToString();
        }

        /// <summary>Lowercase hex MD5 of the text's UTF-8 bytes.</summary>
        public static string GetMd5(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? ""));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}

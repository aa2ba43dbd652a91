// Stand-in for SimpleJSON (JSONNode): a read-only node tree, parsing handed on to System.Text.Json
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Parse converts the System.Text.Json tree into nodes once and no member here alters them
    /// afterward; a blank string, absent key or out-of-range index gives a Missing node, which like
    /// a JSON null compares equal to null, and malformed text throws from JsonDocument.Parse.
    /// Numbers keep their source text, so Value returns them as written.
    /// </summary>
    public class JSONNode
    {
        enum Kind { Missing, Null, Object, Array, String, Number, Bool }
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        readonly Kind kind;
        readonly string text = "";
        readonly List<JSONNode> items;
        readonly List<string> keys;
        readonly Dictionary<string, JSONNode> members;

        JSONNode(Kind kind, string text = "")
        {
            this.kind = kind;
            this.text = text;
            if (kind == Kind.Array) items = new List<JSONNode>();
            if (kind == Kind.Object) { keys = new List<string>(); members = new Dictionary<string, JSONNode>(); }
        }

        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return new JSONNode(Kind.Missing);
            using (JsonDocument doc = JsonDocument.Parse(aJSON, Options)) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONNode obj = new JSONNode(Kind.Object);
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        if (!obj.members.ContainsKey(p.Name)) obj.keys.Add(p.Name);
                        obj.members[p.Name] = From(p.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONNode arr = new JSONNode(Kind.Array);
                    foreach (JsonElement item in e.EnumerateArray()) arr.items.Add(From(item));
                    return arr;
                case JsonValueKind.String: return new JSONNode(Kind.String, e.GetString());
                case JsonValueKind.Number: return new JSONNode(Kind.Number, e.GetRawText());
                case JsonValueKind.True: return new JSONNode(Kind.Bool, "true");
                case JsonValueKind.False: return new JSONNode(Kind.Bool, "false");
                default: return new JSONNode(Kind.Null, "null");
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JSONNode n;
                if (kind == Kind.Object && aKey != null && members.TryGetValue(aKey, out n)) return n;
                return new JSONNode(Kind.Missing);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                if (kind == Kind.Array && aIndex >= 0 && aIndex < items.Count) return items[aIndex];
                if (kind == Kind.Object && aIndex >= 0 && aIndex < keys.Count) return members[keys[aIndex]];
                return new JSONNode(Kind.Missing);
            }
        }

        public string Value { get { return kind == Kind.Object || kind == Kind.Array ? "" : text; } }

        public int Count { get { return kind == Kind.Array ? items.Count : kind == Kind.Object ? keys.Count : 0; } }

        public int AsInt
        {
            get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
        }

        public float AsFloat
        {
            get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
        }

        public bool AsBool
        {
            // Only "true" or "false" in any case count here; real SimpleJSON also reads any other
            // non-empty value as true, so "1" is false here but true there.
            get { bool v; return bool.TryParse(Value, out v) && v; }
        }

        static bool IsNull(object o)
        {
            return o is null || (o is JSONNode n && (n.kind == Kind.Missing || n.kind == Kind.Null));
        }

        public static bool operator ==(JSONNode a, object b) { return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b)); }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString()
        {
            if (kind == Kind.Missing) return "";
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(w);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        void Write(Utf8JsonWriter w)
        {
            switch (kind)
            {
                case Kind.Object:
                    w.WriteStartObject();
                    foreach (string k in keys) { w.WritePropertyName(k); members[k].Write(w); }
                    w.WriteEndObject();
                    break;
                case Kind.Array:
                    w.WriteStartArray();
                    foreach (JSONNode n in items) n.Write(w);
                    w.WriteEndArray();
                    break;
                case Kind.String: w.WriteStringValue(text); break;
                case Kind.Number: case Kind.Bool: w.WriteRawValue(text); break;
                default: w.WriteNullValue(); break;
            }
        }
    }
}

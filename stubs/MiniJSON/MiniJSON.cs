// Stand-in for MiniJSON (jsonEncode / jsonDecode with Hashtable and ArrayList): decoding handed on to System.Text.Json
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
    static readonly JsonDocumentOptions Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

    public static object jsonDecode(string json)
    {
        if (string.IsNullOrWhiteSpace(json)) return null;
        try
        {
            // Comments in the text are skipped here. MiniJSON's own lexer has no token for them,
            // so the same text makes its jsonDecode fail and give null.
            using (JsonDocument doc = JsonDocument.Parse(json, Options)) return From(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object From(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = From(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(From(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    public static string jsonEncode(object json)
    {
        StringBuilder sb = new StringBuilder();
        Write(json, sb);
        return sb.ToString();
    }

    static void Write(object value, StringBuilder sb)
    {
        if (value == null) { sb.Append("null"); return; }
        if (value is string || value is char || value is Enum) { WriteString(value.ToString(), sb); return; }
        if (value is bool) { sb.Append((bool)value ? "true" : "false"); return; }
        if (value is double || value is float)
        {
            double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            sb.Append(double.IsNaN(d) || double.IsInfinity(d) ? "null" : ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture));
            return;
        }
        if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong || value is decimal)
        {
            sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            return;
        }
        IDictionary dict = value as IDictionary;
        if (dict != null)
        {
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dict)
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), sb);
                sb.Append(':');
                Write(entry.Value, sb);
            }
            sb.Append('}');
            return;
        }
        IEnumerable list = value as IEnumerable;
        if (list != null)
        {
            sb.Append('[');
            bool first = true;
            foreach (object item in list)
            {
                if (!first) sb.Append(',');
                first = false;
                Write(item, sb);
            }
            sb.Append(']');
            return;
        }
        WriteString(value.ToString(), sb);
    }

    static void WriteString(string s, StringBuilder sb)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}

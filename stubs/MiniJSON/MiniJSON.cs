// Replacement for MiniJSON (the static jsonDecode/jsonEncode API): our own small replacement
// written from the callers in src/, parsing and writing with System.Text.Json. Decoded values are
// Hashtable (object), ArrayList (array), string, double (every number), bool or null, as the call
// sites cast them; text that is not JSON decodes to null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
    public static object jsonDecode(string json)
    {
        if (json == null)
            return null;
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                return ToObject(document.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Writes dictionaries as objects, other collections as arrays, strings, bools, numbers (enums
    /// as their number) and null; anything else as its ToString() text.
    /// </summary>
    public static string jsonEncode(object json)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(writer, json);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    private static object ToObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                    table[property.Name] = ToObject(property.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(ToObject(item));
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    private static void Write(Utf8JsonWriter writer, object value)
    {
        if (value == null)
            writer.WriteNullValue();
        else if (value is string || value is char)
            writer.WriteStringValue(value.ToString());
        else if (value is bool)
            writer.WriteBooleanValue((bool)value);
        else if (value is Enum)
            writer.WriteNumberValue(Convert.ToInt64(value));
        else if (value is float)
            writer.WriteNumberValue((float)value);
        else if (value is double || value is decimal)
            writer.WriteNumberValue(Convert.ToDouble(value));
        else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
            writer.WriteNumberValue(Convert.ToInt64(value));
        else if (value is ulong)
            writer.WriteNumberValue((ulong)value);
        else if (value is IDictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(entry.Key.ToString());
                Write(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IEnumerable)
        {
            writer.WriteStartArray();
            foreach (object item in (IEnumerable)value)
                Write(writer, item);
            writer.WriteEndArray();
        }
        else
            writer.WriteStringValue(value.ToString());
    }
}

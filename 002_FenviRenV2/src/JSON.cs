/*
 * Converts between JSON text and loose objects. jsonDecode feeds tokens from Newtonsoft's reader
 * into nested Hashtable and ArrayList values, with every number as a double. jsonEncode walks such
 * objects back into text, recursing through dictionaries and sequences. Decoding fails soft: null
 * input, bad syntax or extra content all give null, so a null result cannot tell a JSON null from
 * an error.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// JSON text to Hashtable / ArrayList / string / double / bool / null and back. Parsing is handed on to
/// Newtonsoft.Json; a text that does not parse decodes to null.
/// </summary>
public static class JSON
{
    public static object jsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            // Date parsing is off, so date-like strings stay text, and decimals come out as
            // doubles, so every number decodes the same way.
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
            {
                if (!reader.Read()) return null;
                var value = ReadValue(reader);
                // Any token after the first complete value makes the whole text decode to null
                // instead of to that value.
                return reader.Read() ? null : value;
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object ReadValue(JsonTextReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonToken.StartObject:
                var table = new Hashtable();
                while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                {
                    // The reader gives a property name and then its value; a repeated key keeps
                    // the last value it was given.
                    var key = (string)reader.Value;
                    reader.Read();
                    table[key] = ReadValue(reader);
                }
                return table;
            case JsonToken.StartArray:
                var list = new ArrayList();
                while (reader.Read() && reader.TokenType != JsonToken.EndArray) list.Add(ReadValue(reader));
                return list;
            case JsonToken.Integer:
            case JsonToken.Float:
                // Integers lose their type here: 3 and 3.0 both decode to the double 3.
                return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
            case JsonToken.String:
            case JsonToken.Boolean:
                return reader.Value;
            case JsonToken.Null:
            case JsonToken.Undefined:
                return null;
            default:
                // JsonReaderException derives from JsonException, so an unexpected token ends in
                // jsonDecode returning null, not in a thrown error.
                throw new JsonReaderException("unexpected token " + reader.TokenType);
        }
    }

    public static string jsonEncode(object json)
    {
        var sb = new StringBuilder();
        Write(json, sb);
        return sb.ToString();
    }

    static void Write(object value, StringBuilder sb)
    {
        switch (value)
        {
            case null: sb.Append("null"); break;
            case string s: sb.Append(JsonConvert.ToString(s)); break;
            case bool b: sb.Append(b ? "true" : "false"); break;
            case char c: sb.Append(JsonConvert.ToString(c.ToString())); break;
            // This case must come before IEnumerable, because a Hashtable is also enumerable and
            // would otherwise be written as an array; each key goes through ToString, so the key 1
            // is written as "1".
            case IDictionary dict:
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append(JsonConvert.ToString(e.Key.ToString())).Append(':');
                    Write(e.Value, sb);
                }
                sb.Append('}');
                break;
            case IEnumerable list:
                sb.Append('[');
                bool firstItem = true;
                foreach (var item in list)
                {
                    if (!firstItem) sb.Append(',');
                    firstItem = false;
                    Write(item, sb);
                }
                sb.Append(']');
                break;
            // Strings and bools were matched above, so numbers of any type land here and are
            // written as doubles in round-trip format, for example int 5 as 5 and 2.5 as 2.5;
            // enums are left to the default case.
            case IConvertible number when !(value is Enum):
                sb.Append(Convert.ToDouble(number, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
                break;
            default:
                // Anything else is serialized by Newtonsoft with its default settings; an enum is
                // written as its underlying number.
                sb.Append(JsonConvert.SerializeObject(value));
                break;
        }
    }
}

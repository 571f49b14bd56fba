// Stand-in for JSONObject (the small JSON library the game uses for its PVP packets): a JSON value, mostly an
// object of named fields, read from JSON text (parsed by System.Text.Json) and printed back to it.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// Parses JSON text with System.Text.Json into a tree of JSONObject values, each tagged with a
/// Type, and prints the tree back as compact JSON through Utf8JsonWriter. An object keeps its field
/// names in keys and the values at the same index in list, while an array uses list alone. AddField
/// first turns any value that is not an object into an empty object, and it replaces a field that
/// has the same name. Whole numbers are kept and printed as long. Text that fails to parse, null
/// included, gives a NULL value.
/// </summary>
public class JSONObject
{
    enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    Type type;
    readonly List<string> keys = new List<string>();        // an object's field names
    readonly List<JSONObject> list = new List<JSONObject>(); // an object's field values, or an array's items
    double number;
    bool useInt;
    bool b;

    public string str; // a string's text
    public float n;    // a number's value
    public long i;     // a number's value, whole

    // An empty object.
    public JSONObject()
    {
        type = Type.OBJECT;
    }

    // The value the JSON text holds; a null value when the text isn't JSON.
    public JSONObject(string json)
    {
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json ?? ""))
                Read(document.RootElement);
        }
        catch (JsonException)
        {
            type = Type.NULL;
        }
    }

    JSONObject(JsonElement element)
    {
        Read(element);
    }

    JSONObject(Type type)
    {
        this.type = type;
    }

    public void AddField(string name, string value)
    {
        JSONObject field = new JSONObject(value == null ? Type.NULL : Type.STRING);
        field.str = value;
        SetField(name, field);
    }

    public void AddField(string name, int value)
    {
        AddField(name, (long)value);
    }

    public void AddField(string name, long value)
    {
        JSONObject field = new JSONObject(Type.NUMBER);
        field.SetWhole(value);
        SetField(name, field);
    }

    public bool HasField(string name)
    {
        return type == Type.OBJECT && keys.Contains(name);
    }

    // The field's value, or null when there is no such field.
    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT) return null;
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    // The value as compact JSON text.
    public string Print()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(writer);
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    void SetField(string name, JSONObject value)
    {
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            keys.Clear();
            list.Clear();
        }
        int index = keys.IndexOf(name);
        if (index >= 0)
        {
            list[index] = value;
        }
        else
        {
            keys.Add(name);
            list.Add(value);
        }
    }

    void SetWhole(long value)
    {
        type = Type.NUMBER;
        useInt = true;
        i = value;
        n = value;
        number = value;
    }

    void Read(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty property in element.EnumerateObject())
                    SetField(property.Name, new JSONObject(property.Value));
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in element.EnumerateArray())
                    list.Add(new JSONObject(item));
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                long whole;
                if (element.TryGetInt64(out whole))
                {
                    SetWhole(whole);
                }
                else
                {
                    type = Type.NUMBER;
                    number = element.GetDouble();
                    n = (float)number;
                    i = (long)number;
                }
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = element.GetBoolean();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    void Write(Utf8JsonWriter writer)
    {
        switch (type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (int k = 0; k < keys.Count; k++)
                {
                    writer.WritePropertyName(keys[k]);
                    list[k].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                foreach (JSONObject item in list) item.Write(writer);
                writer.WriteEndArray();
                break;
            case Type.STRING:
                writer.WriteStringValue(str);
                break;
            case Type.NUMBER:
                if (useInt) writer.WriteNumberValue(i);
                else writer.WriteNumberValue(number);
                break;
            case Type.BOOL:
                writer.WriteBooleanValue(b);
                break;
            default:
                writer.WriteNullValue();
                break;
        }
    }
}

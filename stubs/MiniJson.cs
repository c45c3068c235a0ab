// Stand-in for MiniJSON's string extensions; hands on to Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJsonExtensions
{
    // Null for anything that is not a JSON object.
    public static Dictionary<string, object> dictionaryFromJson(this string json)
    {
        try
        {
            return JToken.Parse(json) is JObject obj ? (Dictionary<string, object>)ToObject(obj) : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object ToObject(JToken token) => token switch
    {
        JObject obj => obj.Properties().ToDictionary(p => p.Name, p => ToObject(p.Value)),
        JArray array => array.Select(ToObject).ToList(),
        _ => ((JValue)token).Value
    };
}

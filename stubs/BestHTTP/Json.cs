// Stand-in for Best HTTP's JSON codec (BestHTTP.JSON.Json), handing on to Newtonsoft.Json. Decode gives
// what the library gives: Dictionary<string, object> for objects, List<object> for arrays, double for
// numbers, string, bool or null.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BestHTTP.JSON
{
    public class Json
    {
        public static object Decode(string json) =>
            json == null ? null : Plain(JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }));

        public static string Encode(object json) => JsonConvert.SerializeObject(json);

        static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array: return t.Select(Plain).ToList();
                case JTokenType.Integer:
                case JTokenType.Float: return t.Value<double>();
                case JTokenType.Boolean: return t.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return t.ToString();
            }
        }
    }
}

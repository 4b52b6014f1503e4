/*
 * Thin static wrappers over Newtonsoft.Json that turn any object into a JSON string and a JSON
 * string back into T.
 */
using Newtonsoft.Json;

namespace MixTraffic
{
    public static class JsonHelper
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}

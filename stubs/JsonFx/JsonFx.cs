// Stand-in for JsonFx (JsonFx.Json): hands on to Newtonsoft.Json, writing public fields and
// properties, and enums by name.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, new StringEnumConverter());
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, new StringEnumConverter());
        }
    }
}

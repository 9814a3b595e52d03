// Stand-in for the Unity engine's JsonUtility: hands on to Newtonsoft.Json, writing the public
// fields as Unity does.
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object obj) { return obj == null ? "" : JsonConvert.SerializeObject(obj, settings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }
}

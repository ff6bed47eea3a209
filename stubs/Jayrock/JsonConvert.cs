// Stand-in for Jayrock (Jayrock.Json, Jayrock.Json.Conversion), which NuGet does not serve:
// only the members that the services call, handing the work on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json
{
    public class JsonObject
    {
        private readonly JObject obj;

        public JsonObject(JObject obj)
        {
            this.obj = obj;
        }

        public bool Contains(string name)
        {
            return obj.Property(name) != null;
        }

        public object this[string name]
        {
            get
            {
                JToken token = obj[name];
                if (token == null)
                    return null;
                // Nested objects and arrays come back here as compact JSON text, whereas Jayrock
                // returns JsonObject or JsonArray instances.
                return token is JValue ? ((JValue)token).Value : token.ToString(Newtonsoft.Json.Formatting.None);
            }
        }
    }
}

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        public static string ExportToString(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }

        public static T Import<T>(string text) where T : Jayrock.Json.JsonObject
        {
            return (T)new Jayrock.Json.JsonObject(JObject.Parse(text));
        }
    }
}

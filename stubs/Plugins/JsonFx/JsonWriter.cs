// Stands in for JsonFx's JsonWriter: writes public fields and read-write properties as JSON, through Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonWriter
    {
        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, JsonFxContract.Settings(null));
        }
    }
}

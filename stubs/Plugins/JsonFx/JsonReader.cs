// Stands in for JsonFx's JsonReader: reads JSON into public fields and read-write properties, through Newtonsoft.Json.
using System;
using System.IO;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    /// <summary>
    /// Reads JSON through Newtonsoft.Json with JsonFxContract's settings; empty or whitespace input
    /// gives null, and Deserialize&lt;T&gt; then default.
    /// </summary>
    public class JsonReader
    {
        readonly string input;
        readonly JsonReaderSettings settings;

        public JsonReader(string input, JsonReaderSettings settings)
        {
            this.input = input;
            this.settings = settings ?? new JsonReaderSettings();
        }

        public object Deserialize(Type type)
        {
            if (string.IsNullOrWhiteSpace(input))
                return null;
            JsonSerializer serializer = JsonSerializer.Create(JsonFxContract.Settings(settings));
            using (JsonFxContract.KeyCheckingReader reader = new JsonFxContract.KeyCheckingReader(new StringReader(input), settings.AllowUnquotedObjectKeys))
                return serializer.Deserialize(reader, type);
        }

        public static T Deserialize<T>(string value)
        {
            object result = new JsonReader(value, null).Deserialize(typeof(T));
            return result == null ? default(T) : (T)result;
        }
    }
}

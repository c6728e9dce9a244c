// Stands in for JsonFx's JsonReaderSettings: the options of a JsonReader.
namespace JsonFx.Json
{
    public class JsonReaderSettings
    {
        public bool AllowUnquotedObjectKeys { get; set; }

        public string TypeHintName { get; set; }
    }
}

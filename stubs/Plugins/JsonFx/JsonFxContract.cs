// Stands in for JsonFx's serialization rules as Newtonsoft.Json settings: public fields and read-write properties, enums by name, untyped values as dictionaries and arrays, type hints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    /// <summary>
    /// Builds the Newtonsoft.Json settings that JsonReader and JsonWriter share: a resolver that
    /// skips properties lacking a getter or setter, enums read and written as names, a converter
    /// that turns values declared as object into dictionaries, arrays and int where a whole number
    /// fits, and, when the reader settings name a type hint member, a converter that builds the
    /// named subclass if it derives from the declared type. KeyCheckingReader throws on an unquoted
    /// object key unless the reader allows them.
    /// </summary>
    internal static class JsonFxContract
    {
        static readonly Resolver resolver = new Resolver();

        internal static JsonSerializerSettings Settings(JsonReaderSettings reader)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ContractResolver = resolver,
                DateParseHandling = DateParseHandling.None,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                Converters = { new StringEnumConverter(), new Untyped() },
            };
            if (reader != null && !string.IsNullOrEmpty(reader.TypeHintName))
                settings.Converters.Add(new TypeHint(reader.TypeHintName));
            return settings;
        }

        internal class KeyCheckingReader : JsonTextReader
        {
            readonly bool allowUnquoted;

            public KeyCheckingReader(TextReader reader, bool allowUnquoted) : base(reader)
            {
                this.allowUnquoted = allowUnquoted;
            }

            public override bool Read()
            {
                bool read = base.Read();
                if (read && !allowUnquoted && TokenType == JsonToken.PropertyName && QuoteChar == '\0')
                    throw new JsonReaderException("Unquoted object key " + Value + " at " + Path);
                return read;
            }
        }

        class Resolver : DefaultContractResolver
        {
            public Resolver()
            {
                IgnoreSerializableInterface = true;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                PropertyInfo info = member as PropertyInfo;
                if (info != null)
                {
                    property.Ignored = !info.CanRead || !info.CanWrite;
                    property.Writable = info.CanWrite;
                }
                return property;
            }
        }

        class Untyped : JsonConverter
        {
            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(object);
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return Convert(JToken.ReadFrom(reader));
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            static object Convert(JToken token)
            {
                switch (token.Type)
                {
                    case JTokenType.Object:
                        Dictionary<string, object> map = new Dictionary<string, object>();
                        foreach (JProperty p in ((JObject)token).Properties())
                            map[p.Name] = Convert(p.Value);
                        return map;
                    case JTokenType.Array:
                        List<object> items = token.Select(Convert).ToList();
                        Type common = items.Count > 0 && items.All(i => i != null && i.GetType() == items[0].GetType()) ? items[0].GetType() : typeof(object);
                        Array array = Array.CreateInstance(common, items.Count);
                        for (int i = 0; i < items.Count; i++)
                            array.SetValue(items[i], i);
                        return array;
                    case JTokenType.Integer:
                        object number = ((JValue)token).Value;
                        return number is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : number;
                    default:
                        return ((JValue)token).Value;
                }
            }
        }

        class TypeHint : JsonConverter
        {
            readonly string hintName;

            public TypeHint(string hintName)
            {
                this.hintName = hintName;
            }

            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType.IsClass && objectType != typeof(string) && objectType != typeof(object) && !typeof(IEnumerable).IsAssignableFrom(objectType);
            }

            public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                JObject json = JObject.Load(reader);
                Type type = objectType;
                JToken hint;
                if (json.TryGetValue(hintName, out hint))
                {
                    Type named = Type.GetType((string)hint, false);
                    if (named != null && objectType.IsAssignableFrom(named))
                        type = named;
                }
                object target = existingValue ?? Activator.CreateInstance(type, true);
                using (Newtonsoft.Json.JsonReader members = json.CreateReader())
                    serializer.Populate(members, target);
                return target;
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}

using System;
using Newtonsoft.Json;

namespace Braravex.SUG.Networking
{
    /// <summary>
    /// Writes DateTime values as milliseconds since the Unix epoch, as the game server takes time
    /// stamps, and reads them back as UTC.
    /// </summary>
    public class EpochDateTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            writer.WriteValue(EpochTime.MillisecondsFromDateTime((DateTime)value));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            return EpochTime.DateTimeFromMilliseconds(Convert.ToInt64(reader.Value));
        }
    }
}

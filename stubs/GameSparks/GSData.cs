// Stand-in for the GameSparks SDK's GSData, GSObject and GSJson: a dictionary of plain JSON values.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameSparks.Core
{
    public class GSData
    {
        public GSData() : this(new Dictionary<string, object>()) { }

        public GSData(IDictionary<string, object> data)
        {
            BaseData = data;
        }

        public IDictionary<string, object> BaseData { get; private set; }

        public string JSON
        {
            get { return GSJson.To(BaseData); }
        }

        public string GetString(string key)
        {
            object value;
            return BaseData.TryGetValue(key, out value) ? value as string : null;
        }

        public long? GetLong(string key)
        {
            object value;
            long result;
            return BaseData.TryGetValue(key, out value) && long.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), out result) ? result : (long?)null;
        }

        public bool? GetBoolean(string key)
        {
            object value;
            return BaseData.TryGetValue(key, out value) ? value as bool? : null;
        }

        public GSData GetGSData(string key)
        {
            object value;
            return BaseData.TryGetValue(key, out value) && value is IDictionary<string, object> ? new GSData((IDictionary<string, object>)value) : null;
        }

        public GSData AddString(string key, string value)
        {
            BaseData[key] = value;
            return this;
        }

        public GSData AddBoolean(string key, bool value)
        {
            BaseData[key] = value;
            return this;
        }

        public GSData AddObject(string key, GSData value)
        {
            BaseData[key] = value.BaseData;
            return this;
        }
    }

    public class GSObject : GSData
    {
        public GSObject(IDictionary<string, object> data) : base(data) { }
    }

    public static class GSJson
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Parses JSON into plain values: Dictionary<string, object>, List<object>, string, long, double, bool or null.
        public static object From(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                return Plain(document.RootElement);
        }

        internal static string To(object value)
        {
            return JsonSerializer.Serialize(value, options);
        }

        static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Plain).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

// Stand-in for SimpleJSON: JSON nodes (object, array, value) with lazy creation on assignment; parsing by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (var doc = JsonDocument.Parse(text)) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (var p in e.EnumerateObject())
                        if (p.Value.ValueKind != JsonValueKind.Null) obj.Put(p.Name, From(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (var item in e.EnumerateArray()) arr.Put(null, From(item));
                    return arr;
                case JsonValueKind.String: return new JSONData(e.GetString(), true);
                default: return new JSONData(e.GetRawText(), false);
            }
        }
    }

    public class JSONNode
    {
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(this, key); } set { } }
        public virtual JSONNode this[int index] { get { return new JSONLazyCreator(this, null); } set { } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }

        public int AsInt
        {
            get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
            set { SetNumber(value.ToString(CultureInfo.InvariantCulture)); }
        }

        internal virtual void Put(string key, JSONNode child) { }
        internal virtual void SetNumber(string number) { }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
        public static implicit operator JSONNode(string s) { return new JSONData(s, true); }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = a is null || a is JSONLazyCreator;
            if (b is null || b is JSONLazyCreator) return aNull;
            // A string on the right is matched against the value of a data node here; SimpleJSON
            // itself compares references.
            if (b is string s) return a is JSONData && a.Value == s;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONData : JSONNode
    {
        string value;
        bool quoted;
        public JSONData(string value, bool quoted) { this.value = value; this.quoted = quoted; }
        public override string Value { get { return value; } }
        internal override void SetNumber(string number) { value = number; quoted = false; }
        public override string ToString() { return quoted ? JsonSerializer.Serialize(value) : value; }
    }

    public class JSONClass : JSONNode
    {
        Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
        public override JSONNode this[string key]
        {
            get { JSONNode n; return items.TryGetValue(key, out n) ? n : new JSONLazyCreator(this, key); }
            set { Put(key, value); }
        }
        public override int Count { get { return items.Count; } }
        internal override void Put(string key, JSONNode child) { items[key] = child; }
        public override string ToString()
        {
            return "{" + string.Join(",", items.Select(p => JsonSerializer.Serialize(p.Key) + ":" + p.Value.ToString())) + "}";
        }
    }

    public class JSONArray : JSONNode
    {
        List<JSONNode> items = new List<JSONNode>();
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(this, null); }
            set { if (index >= 0 && index < items.Count) items[index] = value; else items.Add(value); }
        }
        public override int Count { get { return items.Count; } }
        internal override void Put(string key, JSONNode child) { items.Add(child); }
        public override string ToString() { return "[" + string.Join(",", items.Select(i => i.ToString())) + "]"; }
    }

    // A missing node: it compares equal to null and, once something is assigned through it, adds itself to its parent.
    public class JSONLazyCreator : JSONNode
    {
        JSONNode parent;
        string key;
        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }
        public override JSONNode this[string k] { get { return new JSONLazyCreator(this, k); } set { Put(k, value); } }
        public override JSONNode this[int i] { get { return new JSONLazyCreator(this, null); } set { Put(null, value); } }
        internal override void Put(string k, JSONNode child)
        {
            JSONNode container = k == null ? (JSONNode)new JSONArray() : new JSONClass();
            container.Put(k, child);
            parent.Put(key, container);
        }
        internal override void SetNumber(string number) { parent.Put(key, new JSONData(number, false)); }
        public override string ToString() { return ""; }
    }
}

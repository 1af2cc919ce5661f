// Stand-in for the Facebook SDK's bundled MiniJSON: hands on to the MiniJSON stand-in.
namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
    }
}

// Stand-in for the Facebook SDK's delegates, HTTP methods and Open Graph action types.
namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod { GET, DELETE }

    public sealed class OGActionType
    {
        public static readonly OGActionType Send = new OGActionType("send");
        public static readonly OGActionType AskFor = new OGActionType("askfor");
        readonly string name;
        OGActionType(string name) { this.name = name; }
        public override string ToString() { return name; }
    }
}

// Stand-in for the Facebook SDK's FBResult: the answer's JSON text.
public class FBResult
{
    public FBResult(string text) { Text = text; }
    public string Text { get; private set; }
}

// Stand-in for the Facebook SDK for Unity: the answer to a call.
public class FBResult {
	public string Text;

	public FBResult(string text) {
		Text = text;
	}

	public override string ToString() {
		return Text;
	}
}

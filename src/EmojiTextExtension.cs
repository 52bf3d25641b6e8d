/// <summary>
/// Puts chat text with emoji on a label. The label's font prints the emoji itself, so the text is
/// set as it is.
/// </summary>
public static class EmojiTextExtension
{
	public static void DoEmojiText(UILabel label, string text)
	{
		label.text = text;
	}
}

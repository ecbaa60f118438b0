namespace Talvalix.Genesis.NetRix.WebEditing.Formatting
{
	/// <summary>
	/// The options of HtmlEditor.GetFormattedHtml; the default lays out one block element a line,
	/// indented by two spaces a level.
	/// </summary>
	public class HtmlFormatterOptions
	{
	}
}

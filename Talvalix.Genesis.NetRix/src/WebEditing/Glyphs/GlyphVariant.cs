namespace Talvalix.Genesis.NetRix.WebEditing.Glyphs
{
	/// <summary>
	/// How the glyphs that mark tags in design mode are drawn.
	/// </summary>
	public enum GlyphVariant
	{
		Default,
		Normal,
		Shadow,
		Invisible
	}
}

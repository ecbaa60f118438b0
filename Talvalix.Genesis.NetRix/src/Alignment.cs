namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// The horizontal alignment of a block.
	/// </summary>
	public enum Alignment
	{
		Left,
		Center,
		Right
	}
}

namespace Talvalix.Genesis.NetRix.WebEditing.Elements
{
	/// <summary>
	/// An element of the editor's document.
	/// </summary>
	public interface IElement
	{
		/// <summary>
		/// The tag name in upper case, such as "B" or "TD".
		/// </summary>
		string TagName { get; }

		/// <summary>
		/// Sets the element's style attribute.
		/// </summary>
		void SetStyle(string style);
	}
}

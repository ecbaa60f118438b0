using Talvalix.Genesis.NetRix.WebEditing.Elements;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// The document the editor holds.
	/// </summary>
	public class Document
	{
		private HtmlEditor editor;

		internal Document(HtmlEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>
		/// The element at the caret.
		/// </summary>
		public IElement ActiveElement
		{
			get { return this.editor.CurrentElement; }
		}
	}
}

using HtmlAgilityPack;

namespace Talvalix.Genesis.NetRix.WebEditing.Elements
{
	/// <summary>
	/// An element of the editor's document, over its node in the parsed document.
	/// </summary>
	internal class Element : IElement
	{
		private HtmlEditor editor;
		private HtmlNode node;

		internal Element(HtmlEditor editor, HtmlNode node)
		{
			this.editor = editor;
			this.node = node;
		}

		internal HtmlNode Node
		{
			get { return this.node; }
		}

		public string TagName
		{
			get { return this.node.Name.ToUpper(); }
		}

		public void SetStyle(string style)
		{
			this.editor.SetAttribute(this.node, "style", style);
		}
	}
}

using HtmlAgilityPack;
using Talvalix.Genesis.NetRix.WebEditing.Elements;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// The editor's selection and the elements around it.
	/// </summary>
	public class Selection
	{
		private HtmlEditor editor;

		internal Selection(HtmlEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>
		/// The element's ancestors, from its parent up to BODY.
		/// </summary>
		public ElementCollection GetParentHierarchy(IElement element)
		{
			ElementCollection parents = new ElementCollection();
			HtmlNode node = ((Element) element).Node;
			while (node.Name != "body" && node.ParentNode != null && node.ParentNode.NodeType == HtmlNodeType.Element)
			{
				node = node.ParentNode;
				parents.Add(new Element(this.editor, node));
			}
			return parents;
		}
	}
}

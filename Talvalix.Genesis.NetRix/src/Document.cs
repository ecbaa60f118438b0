using System.Collections;
using HtmlAgilityPack;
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

		/// <summary>
		/// Inserts at the caret a table of empty cells, with the given name and border width, and
		/// puts the caret into its first cell.
		/// </summary>
		public void InsertTable(int rows, int columns, string name, int border)
		{
			this.editor.Normalize();
			HtmlNode table = this.editor.Parsed.CreateElement("table");
			table.SetAttributeValue("id", name);
			table.SetAttributeValue("border", border.ToString());
			string row = "<tr>" + new string('\0', columns).Replace("\0", "<td></td>") + "</tr>";
			string start = HtmlEditor.StartTag(table);
			int caret = this.editor.CaretStart;
			ArrayList edits = new ArrayList();
			edits.Add(new TextEdit(caret, 0, start + new string('\0', rows).Replace("\0", row) + "</table>"));
			caret += start.Length + "<tr><td>".Length;
			this.editor.Apply(edits, caret, caret);
		}
	}
}

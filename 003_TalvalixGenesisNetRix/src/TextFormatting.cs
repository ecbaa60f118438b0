using System.Collections;
using HtmlAgilityPack;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// Formats the selected text. A toggle removes its format where the element at the caret or
	/// one of its ancestors gives it, keeping the content; otherwise it wraps the selection in its
	/// element, or puts an empty one at the caret with the caret inside.
	/// </summary>
	public class TextFormatting
	{
		/// <summary>
		/// The elements that alignment is set on.
		/// </summary>
		private const string BLOCKS = "|p|div|h1|h2|h3|h4|h5|h6|td|th|li|dd|dt|pre|blockquote|address|caption|center|";

		private HtmlEditor editor;

		internal TextFormatting(HtmlEditor editor)
		{
			this.editor = editor;
		}

		public void ToggleBold()
		{
			Toggle("b", "strong");
		}

		public void ToggleItalics()
		{
			Toggle("i", "em");
		}

		public void ToggleUnderline()
		{
			Toggle("u", "u");
		}

		public void ToggleSuperscript()
		{
			Toggle("sup", "sup");
		}

		public void ToggleSubscript()
		{
			Toggle("sub", "sub");
		}

		/// <summary>
		/// Sets the alignment of the nearest block around the caret, or wraps the selection, with
		/// the inline elements around it, in a paragraph with it when there is none.
		/// </summary>
		public void SetAlignment(Alignment alignment)
		{
			this.editor.Normalize();
			string align = alignment.ToString().ToLower();
			int start = this.editor.CaretStart, end = this.editor.CaretEnd;
			HtmlNode body = this.editor.Body;
			for (HtmlNode node = this.editor.ElementAt(start); node != body; node = node.ParentNode)
			{
				if (BLOCKS.IndexOf("|" + node.Name + "|") >= 0)
				{
					this.editor.SetAttribute(node, "align", align);
					return;
				}
				start = System.Math.Min(start, node.OuterStartIndex);
				end = System.Math.Max(end, HtmlEditor.OuterEnd(node));
			}
			Wrap("<p align=\"" + align + "\">", "</p>", start, end);
		}

		private void Toggle(string tag, string alike)
		{
			this.editor.Normalize();
			HtmlNode body = this.editor.Body;
			for (HtmlNode node = this.editor.ElementAt(this.editor.CaretStart); node != body; node = node.ParentNode)
			{
				if (node.Name == tag || node.Name == alike)
				{
					ArrayList edits = new ArrayList();
					edits.Add(new TextEdit(HtmlEditor.InnerEnd(node), HtmlEditor.OuterEnd(node) - HtmlEditor.InnerEnd(node), ""));
					edits.Add(new TextEdit(node.OuterStartIndex, HtmlEditor.InnerStart(node) - node.OuterStartIndex, ""));
					this.editor.Apply(edits, -1, -1);
					return;
				}
			}
			Wrap("<" + tag + ">", "</" + tag + ">", this.editor.CaretStart, this.editor.CaretEnd);
		}

		/// <summary>
		/// Puts the markup from start to end into an element; the selection stays on its text.
		/// </summary>
		private void Wrap(string open, string close, int start, int end)
		{
			ArrayList edits = new ArrayList();
			edits.Add(new TextEdit(start, end - start, open + this.editor.Markup.Substring(start, end - start) + close));
			this.editor.Apply(edits, this.editor.CaretStart + open.Length, this.editor.CaretEnd + open.Length);
		}
	}
}

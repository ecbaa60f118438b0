using System.Collections;
using HtmlAgilityPack;
using Talvalix.Genesis.NetRix.WebEditing.Formatting;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// Formats the selected text. A toggle removes its format from the selection where the element
	/// at the caret or one of its ancestors gives it; otherwise it wraps the selection in its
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
		/// Sets the alignment of the nearest block around the caret, or puts the line around it,
		/// the inline content between the nearest block boundaries or line breaks, in a paragraph
		/// with it when there is none; a selection sets it on each block or line it covers.
		/// </summary>
		public void SetAlignment(Alignment alignment)
		{
			this.editor.Normalize();
			string align = alignment.ToString().ToLower(), open = "<p align=\"" + align + "\">";
			int start = this.editor.CaretStart, end = this.editor.CaretEnd;
			ArrayList positions = new ArrayList();
			positions.Add(start);
			HtmlNode body = this.editor.Body;
			HtmlNodeCollection texts = body.SelectNodes(".//text()");
			for (int i = 0; texts != null && i < texts.Count; i++)
				if (start < texts[i].OuterStartIndex && texts[i].OuterStartIndex < end && texts[i].InnerText.Trim().Length > 0)
					positions.Add(texts[i].OuterStartIndex);
			ArrayList edits = new ArrayList();
			Hashtable done = new Hashtable();
			bool line = false;
			foreach (int position in positions)
			{
				HtmlNode at = this.editor.ElementAt(position), node = at;
				while (node != body && BLOCKS.IndexOf("|" + node.Name + "|") < 0)
					node = node.ParentNode;
				if (node != body)
				{
					if (!done.Contains(node))
						edits.Add(HtmlEditor.AttributeEdit(node, "align", align));
					done[node] = node;
					continue;
				}
				// The line lies among the children of the nearest element around the position
				// that is not inline.
				for (node = at; node != body && HtmlFormatter.IsInline(node); node = node.ParentNode)
					;
				int from = HtmlEditor.InnerStart(node), to = HtmlEditor.InnerEnd(node);
				foreach (HtmlNode child in node.ChildNodes)
				{
					if (HtmlFormatter.IsInline(child) && child.Name != "br")
						continue;
					if (child.OuterStartIndex >= position)
					{
						to = child.OuterStartIndex;
						break;
					}
					from = HtmlEditor.OuterEnd(child);
				}
				if (!done.Contains(from))
				{
					edits.Add(new TextEdit(from, 0, open));
					edits.Add(new TextEdit(to, 0, "</p>"));
				}
				done[from] = from;
				line = true;
			}
			// An empty selection stays in the new paragraph, also at the end of its line.
			int caret = line && start == end ? start + open.Length : -1;
			this.editor.Apply(edits, caret, caret);
		}

		/// <summary>
		/// Removes the format from the selected part of the element that gives it: the element is
		/// closed before the selection and opened again after it, with the elements inside it that
		/// the selection starts or ends in; a part left empty loses its tag instead.
		/// </summary>
		private void Split(HtmlNode node, int start, int end)
		{
			end = System.Math.Min(end, HtmlEditor.InnerEnd(node));
			int caret = start, caretEnd = end;
			for (HtmlNode at = this.editor.ElementAt(start); at != node && start == HtmlEditor.InnerStart(at); at = this.editor.ElementAt(start))
				start = at.OuterStartIndex;
			for (HtmlNode at = this.editor.ElementAt(end); at != node && end == HtmlEditor.InnerEnd(at); at = this.editor.ElementAt(end))
				end = HtmlEditor.OuterEnd(at);
			string before = Reopen(node, start, "</" + node.OriginalName + ">"), after = Reopen(node, end, HtmlEditor.StartTag(node));
			int from = start, to = end;
			if (start == HtmlEditor.InnerStart(node))
			{
				from = node.OuterStartIndex;
				before = "";
			}
			if (end == HtmlEditor.InnerEnd(node))
			{
				to = HtmlEditor.OuterEnd(node);
				after = "";
			}
			ArrayList edits = new ArrayList();
			edits.Add(new TextEdit(from, to - from, before + this.editor.Markup.Substring(start, end - start) + after));
			this.editor.Apply(edits, from + before.Length + caret - start, from + before.Length + caretEnd - start);
		}

		/// <summary>
		/// The markup that closes the elements inside node that hold the position, innermost
		/// first, then middle, then opens them again.
		/// </summary>
		private string Reopen(HtmlNode node, int position, string middle)
		{
			string close = "", open = "";
			for (HtmlNode at = this.editor.ElementAt(position); at != node; at = at.ParentNode)
			{
				close += "</" + at.OriginalName + ">";
				open = HtmlEditor.StartTag(at) + open;
			}
			return close + middle + open;
		}

		private void Toggle(string tag, string alike)
		{
			this.editor.Normalize();
			HtmlNode body = this.editor.Body;
			for (HtmlNode node = this.editor.ElementAt(this.editor.CaretStart); node != body; node = node.ParentNode)
			{
				if (node.Name == tag || node.Name == alike)
				{
					Split(node, this.editor.CaretStart, this.editor.CaretEnd);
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

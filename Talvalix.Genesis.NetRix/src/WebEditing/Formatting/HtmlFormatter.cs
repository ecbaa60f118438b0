/*
 * Pretty-prints an HtmlAgilityPack tree by recursion: each block element starts a new line
 * indented two spaces per level. Runs of inline elements and text are joined on one line with
 * their whitespace collapsed, while raw elements keep their markup as it is.
 */
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Talvalix.Genesis.NetRix.WebEditing.Formatting
{
	/// <summary>
	/// Writes a document one block element a line, indented by its depth; inline elements and text
	/// stay in the line of their block.
	/// </summary>
	internal class HtmlFormatter
	{
		/// <summary>
		/// The elements whose text is shown as it is.
		/// </summary>
		private const string RAW = "|pre|textarea|script|style|";
		private const string INLINE = "|a|abbr|acronym|b|big|br|cite|code|dfn|em|font|i|img|input|kbd|label|q|s|samp|select|small|span|strike|strong|sub|sup|textarea|tt|u|var|";

		internal static string Format(HtmlNode document)
		{
			StringBuilder html = new StringBuilder();
			Format(document, "", html);
			// This removes the newline that the first written node always prepends.
			return html.ToString().TrimStart('\n');
		}

		internal static bool IsInline(HtmlNode node)
		{
			// Every non-element node, such as text or a comment, counts as inline. Names are
			// matched with bars on both sides, so "b" does not match inside "abbr".
			return node.NodeType != HtmlNodeType.Element || INLINE.IndexOf("|" + node.Name + "|") >= 0;
		}

		private static bool IsRaw(HtmlNode node)
		{
			return RAW.IndexOf("|" + node.Name + "|") >= 0;
		}

		private static void Format(HtmlNode parent, string indent, StringBuilder html)
		{
			bool inLine = false;
			foreach (HtmlNode node in parent.ChildNodes)
			{
				if (IsInline(node))
				{
					string inline = IsRaw(node) ? node.OuterHtml : Regex.Replace(node.OuterHtml, "\\s+", " ");
					// Only the first inline piece on a line is left-trimmed, and a piece that is
					// empty after trimming, such as whitespace between blocks, starts no line.
					if (!inLine)
						inline = inline.TrimStart();
					if (inline.Length == 0)
						continue;
					if (!inLine)
						html.Append("\n" + indent);
					html.Append(inline);
					inLine = true;
					continue;
				}
				html.Append("\n" + indent + HtmlEditor.StartTag(node));
				bool blocks = false;
				foreach (HtmlNode child in node.ChildNodes)
					blocks |= !IsInline(child);
				// A block whose children are all inline stays on its start tag's line. Otherwise
				// its children go one level deeper, and the end tag comes back to this indent.
				if (blocks)
				{
					Format(node, indent + "  ", html);
					html.Append("\n" + indent);
				}
				else if (IsRaw(node))
					html.Append(node.InnerHtml);
				else
					html.Append(Regex.Replace(node.InnerHtml, "\\s+", " ").Trim());
				if (!HtmlNode.IsEmptyElement(node.Name))
					html.Append("</" + node.OriginalName + ">");
				inLine = false;
			}
		}
	}
}

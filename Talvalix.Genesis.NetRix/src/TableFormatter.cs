using System;
using System.Collections;
using HtmlAgilityPack;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// Edits the table around the caret, working on its grid; does nothing while the caret is in
	/// no table cell.
	/// </summary>
	public class TableFormatter
	{
		private HtmlEditor editor;

		internal TableFormatter(HtmlEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>
		/// The table cell at the position, or null.
		/// </summary>
		internal HtmlNode CellAt(int position)
		{
			for (HtmlNode node = this.editor.ElementAt(position); node != null && node.Name != "table"; node = node.ParentNode)
				if (node.Name == "td" || node.Name == "th")
					return node;
			return null;
		}

		/// <summary>
		/// The grid of the table whose cell the caret is in; null when it is in none.
		/// </summary>
		private TableGrid GridAtCaret(out HtmlNode cell)
		{
			this.editor.Normalize();
			cell = CellAt(this.editor.CaretStart);
			return cell == null ? null : new TableGrid(TableOf(cell));
		}

		private static HtmlNode TableOf(HtmlNode cell)
		{
			while (cell.Name != "table")
				cell = cell.ParentNode;
			return cell;
		}

		/// <summary>
		/// The edit that gives a cell's start tag these spans.
		/// </summary>
		private static TextEdit SpanEdit(HtmlNode cell, int rowspan, int colspan)
		{
			HtmlNode tag = cell.CloneNode(false);
			tag.Attributes.Remove("rowspan");
			tag.Attributes.Remove("colspan");
			if (rowspan > 1)
				tag.SetAttributeValue("rowspan", rowspan.ToString());
			if (colspan > 1)
				tag.SetAttributeValue("colspan", colspan.ToString());
			return HtmlEditor.StartTagEdit(cell, tag);
		}

		private static TextEdit Remove(HtmlNode node)
		{
			return new TextEdit(node.OuterStartIndex, node.OuterLength, "");
		}

		/// <summary>
		/// Inserts a row of empty cells below the current cell; a cell that spans across grows.
		/// </summary>
		public void InsertTableRow()
		{
			HtmlNode cell;
			TableGrid grid = GridAtCaret(out cell);
			if (grid == null)
				return;
			int row = grid.Bottom(cell);
			ArrayList edits = new ArrayList();
			Hashtable done = new Hashtable();
			string cells = "";
			for (int column = 0; column < grid.Width; column++)
			{
				HtmlNode at = grid.At(row, column);
				if (at == null || grid.Bottom(at) == row)
					cells += "<td></td>";
				else if (!done.Contains(at))
				{
					done[at] = at;
					edits.Add(SpanEdit(at, TableGrid.Span(at, "rowspan") + 1, TableGrid.Span(at, "colspan")));
				}
			}
			edits.Add(new TextEdit(HtmlEditor.OuterEnd(grid.Rows[row]), 0, "<tr>" + cells + "</tr>"));
			this.editor.Apply(edits, -1, -1);
		}

		/// <summary>
		/// Inserts an empty cell right of the current cell's column in every row; a cell that spans
		/// across grows.
		/// </summary>
		public void InsertTableColumn()
		{
			HtmlNode cell;
			TableGrid grid = GridAtCaret(out cell);
			if (grid == null)
				return;
			int column = grid.Right(cell);
			ArrayList edits = new ArrayList();
			Hashtable done = new Hashtable();
			for (int row = 0; row < grid.Rows.Length; row++)
			{
				HtmlNode at = grid.At(row, column);
				if (at == null || grid.Right(at) == column)
					edits.Add(new TextEdit(grid.InsertPoint(row, column + 1), 0, "<td></td>"));
				else if (!done.Contains(at))
				{
					done[at] = at;
					edits.Add(SpanEdit(at, TableGrid.Span(at, "rowspan"), TableGrid.Span(at, "colspan") + 1));
				}
			}
			this.editor.Apply(edits, -1, -1);
		}

		/// <summary>
		/// Deletes the current cell's row; a cell that spans into it shrinks, one that spans below
		/// it moves down. The last row takes the table with it.
		/// </summary>
		public void DeleteTableRow()
		{
			HtmlNode cell;
			TableGrid grid = GridAtCaret(out cell);
			if (grid == null)
				return;
			int row = grid.Top(cell);
			ArrayList edits = new ArrayList();
			if (grid.Rows.Length == 1)
			{
				edits.Add(Remove(TableOf(cell)));
				this.editor.Apply(edits, -1, -1);
				return;
			}
			Hashtable done = new Hashtable(), moved = new Hashtable();
			for (int column = 0; column < grid.Width; column++)
			{
				HtmlNode at = grid.At(row, column);
				if (at == null || done.Contains(at))
					continue;
				done[at] = at;
				if (grid.Top(at) < row)
					edits.Add(SpanEdit(at, TableGrid.Span(at, "rowspan") - 1, TableGrid.Span(at, "colspan")));
				else if (grid.Bottom(at) > row)
				{
					// The cell moves into the next row, at its place in the grid.
					int point = grid.InsertPoint(row + 1, column);
					string markup = SpanEdit(at, grid.Bottom(at) - row, TableGrid.Span(at, "colspan")).Text
						+ this.editor.Markup.Substring(HtmlEditor.InnerStart(at), HtmlEditor.OuterEnd(at) - HtmlEditor.InnerStart(at));
					moved[point] = moved[point] + markup;
				}
			}
			foreach (int point in moved.Keys)
				edits.Add(new TextEdit(point, 0, (string) moved[point]));
			edits.Add(Remove(grid.Rows[row]));
			this.editor.Apply(edits, -1, -1);
			CaretToCell(TableOf(cell).OuterStartIndex, row, grid.Left(cell));
		}

		/// <summary>
		/// Deletes the current cell's column; a cell that spans across it shrinks. The last column
		/// takes the table with it.
		/// </summary>
		public void DeleteTableColumn()
		{
			HtmlNode cell;
			TableGrid grid = GridAtCaret(out cell);
			if (grid == null)
				return;
			int column = grid.Left(cell);
			ArrayList edits = new ArrayList();
			Hashtable done = new Hashtable();
			for (int row = 0; row < grid.Rows.Length && grid.Width > 1; row++)
			{
				HtmlNode at = grid.At(row, column);
				if (at == null || done.Contains(at))
					continue;
				done[at] = at;
				if (TableGrid.Span(at, "colspan") > 1)
					edits.Add(SpanEdit(at, TableGrid.Span(at, "rowspan"), TableGrid.Span(at, "colspan") - 1));
				else
					edits.Add(Remove(at));
			}
			if (grid.Width == 1)
				edits.Add(Remove(TableOf(cell)));
			this.editor.Apply(edits, -1, -1);
			if (grid.Width > 1)
				CaretToCell(TableOf(cell).OuterStartIndex, grid.Top(cell), column);
		}

		/// <summary>
		/// Puts the caret into the cell at the place of the grid of the table that starts at the
		/// position, or into the last row's or column's when the place lies past it.
		/// </summary>
		private void CaretToCell(int table, int row, int column)
		{
			TableGrid grid = new TableGrid(this.editor.ElementAt(table + 1));
			HtmlNode cell = grid.At(Math.Min(row, grid.Rows.Length - 1), Math.Min(column, grid.Width - 1));
			if (cell != null)
				this.editor.SetCaret(HtmlEditor.InnerStart(cell));
		}

		/// <summary>
		/// Merges the cells that the selection covers into one.
		/// </summary>
		public void MergeCells()
		{
			this.editor.Normalize();
			HtmlNode first = CellAt(this.editor.CaretStart), last = CellAt(this.editor.CaretEnd);
			if (first == null || last == null || TableOf(first) != TableOf(last))
				return;
			TableGrid grid = new TableGrid(TableOf(first));
			Merge(grid, first, last);
		}

		public void MergeLeft()
		{
			MergeWith(0, -1);
		}

		public void MergeRight()
		{
			MergeWith(0, 1);
		}

		public void MergeUp()
		{
			MergeWith(-1, 0);
		}

		public void MergeDown()
		{
			MergeWith(1, 0);
		}

		/// <summary>
		/// Merges the current cell with its neighbour on the given side, if it has one.
		/// </summary>
		private void MergeWith(int down, int right)
		{
			HtmlNode cell;
			TableGrid grid = GridAtCaret(out cell);
			if (grid == null)
				return;
			HtmlNode neighbour = grid.At(down > 0 ? grid.Bottom(cell) + 1 : grid.Top(cell) + down, right > 0 ? grid.Right(cell) + 1 : grid.Left(cell) + right);
			if (neighbour != null)
				Merge(grid, cell, neighbour);
		}

		/// <summary>
		/// Merges the cells of the smallest rectangle of the grid that holds both cells and every
		/// cell it cuts: the top left cell spans the rectangle and takes the others' contents.
		/// </summary>
		private void Merge(TableGrid grid, HtmlNode one, HtmlNode other)
		{
			int top = Math.Min(grid.Top(one), grid.Top(other)), left = Math.Min(grid.Left(one), grid.Left(other));
			int bottom = Math.Max(grid.Bottom(one), grid.Bottom(other)), right = Math.Max(grid.Right(one), grid.Right(other));
			for (bool grown = true; grown; )
			{
				grown = false;
				for (int row = top; row <= bottom; row++)
					for (int column = left; column <= right; column++)
					{
						HtmlNode at = grid.At(row, column);
						if (at != null && (grid.Top(at) < top || grid.Left(at) < left || grid.Bottom(at) > bottom || grid.Right(at) > right))
						{
							top = Math.Min(top, grid.Top(at));
							left = Math.Min(left, grid.Left(at));
							bottom = Math.Max(bottom, grid.Bottom(at));
							right = Math.Max(right, grid.Right(at));
							grown = true;
						}
					}
			}
			HtmlNode keep = grid.At(top, left);
			ArrayList edits = new ArrayList();
			Hashtable done = new Hashtable();
			done[keep] = keep;
			string joined = "";
			for (int row = top; row <= bottom; row++)
				for (int column = left; column <= right; column++)
				{
					HtmlNode at = grid.At(row, column);
					if (at == null || done.Contains(at))
						continue;
					done[at] = at;
					joined += this.editor.Markup.Substring(HtmlEditor.InnerStart(at), HtmlEditor.InnerEnd(at) - HtmlEditor.InnerStart(at));
					edits.Add(Remove(at));
				}
			TextEdit spans = SpanEdit(keep, bottom - top + 1, right - left + 1);
			edits.Add(spans);
			edits.Add(new TextEdit(HtmlEditor.InnerEnd(keep), 0, joined));
			int caret = keep.OuterStartIndex + spans.Text.Length;
			this.editor.Apply(edits, caret, caret);
		}

		/// <summary>
		/// Moves the caret into the next cell of the table; false when there is none.
		/// </summary>
		internal bool MoveToNextCell()
		{
			this.editor.Normalize();
			HtmlNode cell = CellAt(this.editor.CaretStart);
			if (cell == null)
				return false;
			HtmlNodeCollection cells = TableOf(cell).SelectNodes("(tr|thead/tr|tbody/tr|tfoot/tr)/*[self::td or self::th]");
			int next = cells.IndexOf(cell) + 1;
			if (next >= cells.Count)
				return false;
			this.editor.SetCaret(HtmlEditor.InnerStart(cells[next]));
			return true;
		}
	}
}

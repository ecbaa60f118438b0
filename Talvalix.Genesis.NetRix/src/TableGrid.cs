using System;
using System.Collections;
using HtmlAgilityPack;

namespace Talvalix.Genesis.NetRix
{
	/// <summary>
	/// The grid of a table: the cell that covers each row and column, where a cell that spans rows
	/// or columns covers every place of its span.
	/// </summary>
	internal class TableGrid
	{
		internal HtmlNode[] Rows;
		private ArrayList grid = new ArrayList();
		private Hashtable places = new Hashtable();

		internal TableGrid(HtmlNode table)
		{
			HtmlNodeCollection rows = table.SelectNodes("tr|thead/tr|tbody/tr|tfoot/tr");
			this.Rows = rows == null ? new HtmlNode[0] : new HtmlNode[rows.Count];
			for (int row = 0; row < this.Rows.Length; row++)
			{
				this.Rows[row] = rows[row];
				this.grid.Add(new ArrayList());
			}
			for (int row = 0; row < this.Rows.Length; row++)
			{
				int column = 0;
				foreach (HtmlNode cell in Cells(row))
				{
					while (At(row, column) != null)
						column++;
					this.places[cell] = new int[] { row, column };
					for (int i = row; i <= Bottom(cell); i++)
						for (int j = column; j <= Right(cell); j++)
						{
							ArrayList line = (ArrayList) this.grid[i];
							while (line.Count <= j)
								line.Add(null);
							line[j] = cell;
						}
				}
			}
		}

		internal static int Span(HtmlNode cell, string name)
		{
			return Math.Max(1, cell.GetAttributeValue(name, 1));
		}

		/// <summary>
		/// The cells that the row's own markup holds.
		/// </summary>
		internal HtmlNode[] Cells(int row)
		{
			HtmlNodeCollection cells = this.Rows[row].SelectNodes("td|th");
			HtmlNode[] list = new HtmlNode[cells == null ? 0 : cells.Count];
			for (int i = 0; i < list.Length; i++)
				list[i] = cells[i];
			return list;
		}

		internal int Width
		{
			get
			{
				int width = 0;
				foreach (ArrayList line in this.grid)
					width = Math.Max(width, line.Count);
				return width;
			}
		}

		/// <summary>
		/// The cell at a place of the grid; null outside it or where a short row has none.
		/// </summary>
		internal HtmlNode At(int row, int column)
		{
			if (row < 0 || row >= this.grid.Count || column < 0)
				return null;
			ArrayList line = (ArrayList) this.grid[row];
			return column < line.Count ? (HtmlNode) line[column] : null;
		}

		internal int Top(HtmlNode cell)
		{
			return ((int[]) this.places[cell])[0];
		}

		internal int Left(HtmlNode cell)
		{
			return ((int[]) this.places[cell])[1];
		}

		internal int Bottom(HtmlNode cell)
		{
			return Math.Min(Top(cell) + Span(cell, "rowspan"), this.Rows.Length) - 1;
		}

		internal int Right(HtmlNode cell)
		{
			return Left(cell) + Span(cell, "colspan") - 1;
		}

		/// <summary>
		/// Where a new cell for the column goes in the row's markup: after the row's last own
		/// cell left of the column, else at the row's start.
		/// </summary>
		internal int InsertPoint(int row, int column)
		{
			int point = HtmlEditor.InnerStart(this.Rows[row]);
			foreach (HtmlNode cell in Cells(row))
				if (Left(cell) < column)
					point = HtmlEditor.OuterEnd(cell);
			return point;
		}
	}
}

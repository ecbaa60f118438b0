/*
 * Tests the table formatter's row, column and merge commands on small tables whose cells hold
 * single letters. Edit loads the HTML, puts the caret at a cell's letter, runs each
 * space-separated command by name in turn and returns the resulting HTML. The last test inserts a
 * table from the sample form and follows the table designer as the caret moves.
 */
extern alias tables;

using System;
using System.Windows.Forms;
using Talvalix.Genesis.NetRix;
using Xunit;

public class TablesTests
{
	private const string SPANNING_ROWS = "<table><tr><td rowspan=\"2\">a</td><td>b</td></tr><tr><td>c</td></tr></table>";
	private const string SPANNING_COLUMNS = "<table><tr><td colspan=\"2\">a</td></tr><tr><td>b</td><td>c</td></tr></table>";
	private const string SQUARE = "<table><tr><td>a</td><td>b</td></tr><tr><td>c</td><td>d</td></tr></table>";

	private HtmlEditor editor = new HtmlEditor();

	private string Edit(string html, string caret, string command)
	{
		this.editor.LoadHtml(html);
		// Matching the letter followed by '<' avoids hits inside tag names such as table, so the
		// caret lands in the intended cell.
		Surface.Click(this.editor, this.editor.InnerHtml.IndexOf(caret + "<"), 0);
		foreach (string each in command.Split(' '))
			Private.Call(this.editor.TableFormatter, each);
		return this.editor.InnerHtml;
	}

	/// <summary>
	/// Inserting a row below b grows a's rowspan from 2 to 3. Deleting the row that a starts in
	/// keeps a and moves it into the remaining row without a rowspan. Deleting the only row of a
	/// one-cell table removes the table. The last case deletes two rows and two columns around e in
	/// a 3 by 3 table, which leaves only a.
	/// </summary>
	[Theory]
	[InlineData(SPANNING_ROWS, "b", "InsertTableRow", "<table><tr><td rowspan=\"3\">a</td><td>b</td></tr><tr><td></td></tr><tr><td>c</td></tr></table>")]
	[InlineData(SPANNING_ROWS, "b", "InsertTableColumn", "<table><tr><td rowspan=\"2\">a</td><td>b</td><td></td></tr><tr><td>c</td><td></td></tr></table>")]
	[InlineData(SPANNING_ROWS, "a", "InsertTableColumn", "<table><tr><td rowspan=\"2\">a</td><td></td><td>b</td></tr><tr><td></td><td>c</td></tr></table>")]
	[InlineData(SPANNING_COLUMNS, "b", "InsertTableColumn", "<table><tr><td colspan=\"3\">a</td></tr><tr><td>b</td><td></td><td>c</td></tr></table>")]
	[InlineData(SPANNING_ROWS, "a", "DeleteTableRow", "<table><tr><td>a</td><td>c</td></tr></table>")]
	[InlineData(SPANNING_ROWS, "c", "DeleteTableRow", "<table><tr><td>a</td><td>b</td></tr></table>")]
	[InlineData(SPANNING_COLUMNS, "c", "DeleteTableColumn", "<table><tr><td>a</td></tr><tr><td>b</td></tr></table>")]
	[InlineData("x<table><tr><td>a</td></tr></table>", "a", "DeleteTableRow", "x")]
	[InlineData("<table><tr><td>a</td><td>b</td><td>c</td></tr><tr><td>d</td><td>e</td><td>f</td></tr><tr><td>g</td><td>h</td><td>i</td></tr></table>", "e",
		"DeleteTableRow DeleteTableRow DeleteTableColumn DeleteTableColumn", "<table><tr><td>a</td></tr></table>")]
	public void RowAndColumnEditsWorkOnTheGrid(string html, string caret, string command, string result)
	{
		Assert.Equal(result, Edit(html, caret, command));
	}

	/// <summary>
	/// A merge joins the neighbour's text and adds a span, and a merge toward an edge leaves the
	/// table as it was. In the last case c merges left into a, whose rowspan of 2 also takes in b
	/// with a colspan of 2, leaving an empty second row.
	/// </summary>
	[Theory]
	[InlineData(SQUARE, "a", "MergeRight", "<table><tr><td colspan=\"2\">ab</td></tr><tr><td>c</td><td>d</td></tr></table>")]
	[InlineData(SQUARE, "a", "MergeDown", "<table><tr><td rowspan=\"2\">ac</td><td>b</td></tr><tr><td>d</td></tr></table>")]
	[InlineData(SQUARE, "d", "MergeLeft", "<table><tr><td>a</td><td>b</td></tr><tr><td colspan=\"2\">cd</td></tr></table>")]
	[InlineData(SQUARE, "d", "MergeUp", "<table><tr><td>a</td><td rowspan=\"2\">bd</td></tr><tr><td>c</td></tr></table>")]
	[InlineData(SQUARE, "a", "MergeLeft", SQUARE)]
	[InlineData(SQUARE, "a", "MergeUp", SQUARE)]
	[InlineData(SPANNING_ROWS, "c", "MergeLeft", "<table><tr><td rowspan=\"2\" colspan=\"2\">abc</td></tr><tr></tr></table>")]
	public void MergeJoinsACellWithItsNeighbour(string html, string caret, string command, string result)
	{
		Assert.Equal(result, Edit(html, caret, command));
	}

	[Fact]
	public void MergeCellsJoinsTheSelectedCells()
	{
		this.editor.LoadHtml(SQUARE);
		int start = this.editor.InnerHtml.IndexOf("a<");
		// Selects from a to d so the merge covers all four cells, and afterwards the merged cell
		// is the active element.
		Surface.Click(this.editor, start, this.editor.InnerHtml.IndexOf("d<") - start);
		this.editor.TableFormatter.MergeCells();
		Assert.Equal("<table><tr><td rowspan=\"2\" colspan=\"2\">abcd</td></tr><tr></tr></table>", this.editor.InnerHtml);
		Assert.Equal("TD", this.editor.Document.ActiveElement.TagName);
	}

	[Fact]
	public void TableCommandsOutsideATableDoNothing()
	{
		foreach (string command in new string[] { "InsertTableRow", "InsertTableColumn", "DeleteTableRow", "DeleteTableColumn", "MergeCells", "MergeLeft", "MergeRight", "MergeUp", "MergeDown" })
			Assert.Equal("<p>x</p>" + SQUARE, Edit("<p>x</p>" + SQUARE, "x", command));
	}

	[Fact]
	public void TheDesignerFollowsTheCaretInAndOutOfTablesAndTabMovesOn()
	{
		Form form = new tables::Talvalix.Samples.FTables1();
		HtmlEditor editor = Private.Get<HtmlEditor>(form, "htmlEditor1");
		editor.LoadHtml("xy");
		Surface.Click(editor, editor.InnerHtml.IndexOf("y"), 0);
		ToolBar bar = Private.Get<ToolBar>(form, "toolBarFormatting");
		// The first toolbar button inserts a 3 by 3 empty table between x and y and creates the
		// table designer.
		Private.Call(bar, "OnButtonClick", new ToolBarButtonClickEventArgs(bar.Buttons[0]));
		Assert.Equal("x<table id=\"Table\" border=\"0\"><tr><td></td><td></td><td></td></tr><tr><td></td><td></td><td></td></tr><tr><td></td><td></td><td></td></tr></table>y", editor.InnerHtml);
		Assert.NotNull(Private.Get<object>(editor, "tableDesigner"));
		TextBox surface = (TextBox) editor.Controls[0];
		surface.SelectedText = "a";
		KeyEventArgs tab = new KeyEventArgs(Keys.Tab);
		Private.Call(surface, "OnKeyDown", tab);
		Assert.True(tab.SuppressKeyPress);
		// Tab is consumed and moves the caret past "a</td><td>", 10 characters, to the start of
		// the next cell.
		Assert.Equal(editor.InnerHtml.IndexOf("a</td><td>") + 10, surface.SelectionStart);
		Surface.Click(editor, editor.InnerHtml.IndexOf("y"), 0);
		// Once the caret leaves the table the designer is dropped, and Tab is no longer
		// suppressed.
		Assert.Null(Private.Get<object>(editor, "tableDesigner"));
		tab = new KeyEventArgs(Keys.Tab);
		Private.Call(surface, "OnKeyDown", tab);
		Assert.False(tab.SuppressKeyPress);
	}
}

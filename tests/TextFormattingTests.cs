/*
 * Tests the text toggles, alignment, the parent hierarchy and the formatted output of the editor,
 * placing the caret or selection by text or by offset and reading back InnerHtml.
 */
using System;
using Talvalix.Genesis.NetRix;
using Talvalix.Genesis.NetRix.WebEditing.Elements;
using Talvalix.Genesis.NetRix.WebEditing.Formatting;
using Xunit;

public class TextFormattingTests
{
	private HtmlEditor editor = new HtmlEditor();

	/// <summary>
	/// Each toggle writes one tag but also removes an alike tag, so bold writes b and splits an
	/// existing strong.
	/// </summary>
	[Theory]
	[InlineData("ToggleBold", "b", "strong")]
	[InlineData("ToggleItalics", "i", "em")]
	[InlineData("ToggleUnderline", "u", "u")]
	[InlineData("ToggleSuperscript", "sup", "sup")]
	[InlineData("ToggleSubscript", "sub", "sub")]
	public void ToggleWrapsTheSelectionAndRemovesAnExistingFormat(string toggle, string tag, string alike)
	{
		this.editor.LoadHtml("<p>one two</p>");
		Surface.Click(this.editor, "two");
		Private.Call(this.editor.TextFormatting, toggle);
		Assert.Equal("<p>one <" + tag + ">two</" + tag + "></p>", this.editor.InnerHtml);
		Assert.Equal("two", Surface.Selected(this.editor));
		Private.Call(this.editor.TextFormatting, toggle);
		Assert.Equal("<p>one two</p>", this.editor.InnerHtml);
		Assert.Equal("two", Surface.Selected(this.editor));
		// A toggle inside an alike-formatted run splits the run, so only the selected span loses
		// the format.
		this.editor.LoadHtml("<p><" + alike + ">one <span>two</span> three</" + alike + "></p>");
		Surface.Click(this.editor, "two");
		Private.Call(this.editor.TextFormatting, toggle);
		Assert.Equal("<p><" + alike + ">one </" + alike + "><span>two</span><" + alike + "> three</" + alike + "></p>", this.editor.InnerHtml);
		// At offset 1 with nothing selected, the toggle inserts an empty element of its own tag
		// ahead of the existing run.
		Surface.Click(this.editor, 1, 0);
		Private.Call(this.editor.TextFormatting, toggle);
		Assert.StartsWith("<p><" + tag + "></" + tag + "><" + alike + ">one ", this.editor.InnerHtml);
	}

	[Fact]
	public void ToggleWithNothingSelectedFormatsWhatIsTypedNext()
	{
		this.editor.LoadHtml("<p>one two</p>");
		Surface.Click(this.editor, this.editor.InnerHtml.IndexOf("two"), 0);
		this.editor.TextFormatting.ToggleBold();
		((System.Windows.Forms.TextBox) this.editor.Controls[0]).SelectedText = "new ";
		Assert.Equal("<p>one <b>new </b>two</p>", this.editor.InnerHtml);
		Assert.Equal("B", this.editor.Document.ActiveElement.TagName);
	}

	[Fact]
	public void TypedMarkupIsClosedBeforeACommandAndTheSelectionStaysOnItsText()
	{
		this.editor.LoadHtml("");
		((System.Windows.Forms.TextBox) this.editor.Controls[0]).Text = "<p>one</b> <i>two three";
		Surface.Click(this.editor, "two");
		this.editor.TextFormatting.ToggleBold();
		Assert.Equal("<p>one <i><b>two</b> three</i></p>", this.editor.InnerHtml);
		Assert.Equal("two", Surface.Selected(this.editor));
	}

	[Fact]
	public void AlignmentGoesOnTheNearestBlockOrANewParagraph()
	{
		this.editor.LoadHtml("<div><p>one <b>two</b></p></div>");
		Surface.Click(this.editor, "tw");
		// Alignment goes on the innermost block, the paragraph rather than the outer div, and the
		// selection stays.
		this.editor.TextFormatting.SetAlignment(Alignment.Right);
		Assert.Equal("<div><p align=\"right\">one <b>two</b></p></div>", this.editor.InnerHtml);
		Assert.Equal("tw", Surface.Selected(this.editor));
		this.editor.LoadHtml("one <b>two</b>");
		Surface.Click(this.editor, "tw");
		this.editor.TextFormatting.SetAlignment(Alignment.Center);
		Assert.Equal("<p align=\"center\">one <b>two</b></p>", this.editor.InnerHtml);
		Assert.Equal("tw", Surface.Selected(this.editor));
		// Bare text gets a new paragraph bounded by the nearest br and block, so a and b stay
		// outside it.
		this.editor.LoadHtml("a<br>Hello world<div>b</div>");
		Surface.Click(this.editor, this.editor.InnerHtml.IndexOf("rld"), 0);
		this.editor.TextFormatting.SetAlignment(Alignment.Center);
		Assert.Equal("a<br><p align=\"center\">Hello world</p><div>b</div>", this.editor.InnerHtml);
		this.editor.LoadHtml("<p>one</p>two<br>three");
		Surface.Click(this.editor, "ne</p>tw");
		this.editor.TextFormatting.SetAlignment(Alignment.Left);
		Assert.Equal("<p align=\"left\">one</p><p align=\"left\">two</p><br>three", this.editor.InnerHtml);
	}

	[Fact]
	public void ParentHierarchyRunsFromTheParentUpToBody()
	{
		this.editor.LoadHtml("<div><p><b>x</b></p></div>");
		Surface.Click(this.editor, "x");
		IElement active = this.editor.Document.ActiveElement;
		string names = active.TagName;
		foreach (IElement parent in this.editor.Selection.GetParentHierarchy(active))
			names += " " + parent.TagName;
		Assert.Equal("B P DIV BODY", names);
		// The start element is left out and BODY ends the list, so the body itself has no
		// ancestors.
		Assert.Empty(this.editor.Selection.GetParentHierarchy(this.editor.GetBodyElement()));
	}

	[Fact]
	public void FormattedHtmlPutsEachBlockOnAnIndentedLine()
	{
		this.editor.LoadHtml("<div><p>a\n <b>b</b></p><p>c</p>d<br>e<pre>a\n   b</pre></div>");
		// Whitespace in normal text collapses to one space while pre keeps it, and inline runs
		// such as d<br>e share a line.
		Assert.Equal("<html>\n  <body>\n    <div>\n      <p>a <b>b</b></p>\n      <p>c</p>\n      d<br>e\n      <pre>a\n   b</pre>\n    </div>\n  </body>\n</html>",
			this.editor.GetFormattedHtml(new HtmlFormatterOptions()));
	}
}

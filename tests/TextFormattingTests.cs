using System;
using Talvalix.Genesis.NetRix;
using Talvalix.Genesis.NetRix.WebEditing.Elements;
using Talvalix.Genesis.NetRix.WebEditing.Formatting;
using Xunit;

public class TextFormattingTests
{
	private HtmlEditor editor = new HtmlEditor();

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
		this.editor.LoadHtml("<p><" + alike + ">one <span>two</span></" + alike + "></p>");
		Surface.Click(this.editor, "tw");
		Private.Call(this.editor.TextFormatting, toggle);
		Assert.Equal("<p>one <span>two</span></p>", this.editor.InnerHtml);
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
		this.editor.TextFormatting.SetAlignment(Alignment.Right);
		Assert.Equal("<div><p align=\"right\">one <b>two</b></p></div>", this.editor.InnerHtml);
		Assert.Equal("tw", Surface.Selected(this.editor));
		this.editor.LoadHtml("one <b>two</b>");
		Surface.Click(this.editor, "tw");
		this.editor.TextFormatting.SetAlignment(Alignment.Center);
		Assert.Equal("one <p align=\"center\"><b>two</b></p>", this.editor.InnerHtml);
		Assert.Equal("tw", Surface.Selected(this.editor));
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
		Assert.Empty(this.editor.Selection.GetParentHierarchy(this.editor.GetBodyElement()));
	}

	[Fact]
	public void FormattedHtmlPutsEachBlockOnAnIndentedLine()
	{
		this.editor.LoadHtml("<div><p>a\n <b>b</b></p><p>c</p>d<br>e</div>");
		Assert.Equal("<html>\n  <body>\n    <div>\n      <p>a <b>b</b></p>\n      <p>c</p>\n      d<br>e\n    </div>\n  </body>\n</html>",
			this.editor.GetFormattedHtml(new HtmlFormatterOptions()));
	}
}

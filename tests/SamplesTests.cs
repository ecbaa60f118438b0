/*
 * Drives the sample forms through their formatting toolbar. Clicks place the caret in the editor,
 * Pushed reads which buttons show as pressed, and Press fires a button's click handler. Both forms
 * keep the pressed state in step with the formatting around the caret.
 */
extern alias editing;

using System;
using System.Windows.Forms;
using Talvalix.Genesis.NetRix;
using Talvalix.Samples;
using Xunit;

public class SamplesTests
{
	private static string Pushed(Form form)
	{
		// Collects the tags of pressed buttons in toolbar order, each followed by a space, so bold
		// and italic pushed give "B I ".
		string pushed = "";
		foreach (ToolBarButton button in Private.Get<ToolBar>(form, "toolBarFormatting").Buttons)
			if (button.Pushed)
				pushed += button.Tag + " ";
		return pushed;
	}

	private static void Press(Form form, string tag)
	{
		ToolBar bar = Private.Get<ToolBar>(form, "toolBarFormatting");
		foreach (ToolBarButton button in bar.Buttons)
			if (tag.Equals(button.Tag))
				Private.Call(bar, "OnButtonClick", new ToolBarButtonClickEventArgs(button));
	}

	[Theory]
	[InlineData(typeof(editing::Talvalix.Samples.FEditing), "<b>bo<i>ld</i></b> <u>u</u>", "B I ", "")]
	[InlineData(typeof(FToolBar), "<b>bo<i>ld</i></b> <u>u</u><sup>p</sup><sub>s</sub>", "B I ", "sup ")]
	public void ButtonsFollowTheFormatsAroundTheCaret(Type sample, string html, string bold, string sup)
	{
		Form form = (Form) Activator.CreateInstance(sample);
		HtmlEditor editor = Private.Get<HtmlEditor>(form, "htmlEditor1");
		editor.LoadHtml(html + " plain");
		Surface.Click(editor, editor.InnerHtml.IndexOf("ld") + 1, 0);
		Assert.Equal(bold, Pushed(form));
		Surface.Click(editor, editor.InnerHtml.IndexOf("u<") + 1, 0);
		Assert.Equal("U ", Pushed(form));
		// An empty sup value skips the superscript and subscript checks, which only the toolbar
		// sample makes.
		if (sup.Length > 0)
		{
			Surface.Click(editor, editor.InnerHtml.IndexOf("p<"), 1);
			Assert.Equal(sup, Pushed(form));
			Surface.Click(editor, editor.InnerHtml.IndexOf("s<"), 1);
			Assert.Equal("sub ", Pushed(form));
		}
		Surface.Click(editor, "plain");
		Press(form, "B");
		Assert.Equal("B ", Pushed(form));
		Press(form, "center");
		// Center wraps the whole body in one aligned paragraph, and the earlier B press has bolded
		// the selected word.
		Assert.Equal("<p align=\"center\">" + html + " <b>plain</b></p>", editor.InnerHtml);
		Assert.Equal("plain", Surface.Selected(editor));
	}

	[Fact]
	public void ShowSourceShowsTheFormattedHtml()
	{
		FToolBar form = new FToolBar();
		Private.Get<HtmlEditor>(form, "htmlEditor1").LoadHtml("<p>x</p>");
		string shown = null;
		using (new Dialogs(delegate(Form window)
		{
			shown = window.Controls[0].Text;
			window.Close();
		}))
			Private.Get<MenuItem>(form, "mnu_showsrc").PerformClick();
		Assert.Equal("<html>\n  <body>\n    <p>x</p>\n  </body>\n</html>".Replace("\n", Environment.NewLine), shown);
	}
}

/*
 * Tests the property grid toolbar's buttons. Each click raises one event and swaps button images,
 * which are read back as the image indexes of five buttons. The constructor subscribes to every
 * event and appends its name to raised, so a test sees exactly which events fired and in what
 * order.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using PropertyGridToolBar = Talvalix.Genesis.NetRix.WebEditing.UserInterface.PropertyGrid.ToolBar;
using Talvalix.Genesis.NetRix.WebEditing.UserInterface.PropertyGrid;

public class ToolBarTests
{
	private PropertyGridToolBar control = new PropertyGridToolBar();
	private string raised = "";

	public ToolBarTests()
	{
		this.control.SetCategorized += delegate { this.raised += "categorized "; };
		this.control.SetAlphabetical += delegate { this.raised += "alphabetical "; };
		this.control.SetStandard += delegate { this.raised += "standard "; };
		this.control.SetEvents += delegate { this.raised += "events "; };
		this.control.SetDocument += delegate { this.raised += "document "; };
		this.control.SetLanguage += delegate(object sender, LanguageEventArgs e) { this.raised += "language " + e.Toggle + " "; };
	}

	/// <summary>
	/// The toolbar is the control's first child, and tests reach its buttons by index through it.
	/// </summary>
	private System.Windows.Forms.ToolBar Bar
	{
		get { return (System.Windows.Forms.ToolBar) this.control.Controls[0]; }
	}

	// The images of cat, alpha, standard, doc and events.
	private string Images()
	{
		return string.Format("{0} {1} {2} {3} {4}", Bar.Buttons[0].ImageIndex, Bar.Buttons[1].ImageIndex,
			Bar.Buttons[3].ImageIndex, Bar.Buttons[4].ImageIndex, Tagged("event").ImageIndex);
	}

	private void Click(ToolBarButton button)
	{
		// Calls the protected OnButtonClick, so the toolbar handles the button as if it were
		// clicked.
		Private.Call(Bar, "OnButtonClick", new ToolBarButtonClickEventArgs(button));
	}

	private ToolBarButton Tagged(string tag)
	{
		foreach (ToolBarButton b in Bar.Buttons)
			if (tag.Equals(b.Tag))
				return b;
		return null;
	}

	[Theory]
	[InlineData("alpha", "cat", "2 3 8 12 9", "categorized ")]
	[InlineData("cat", "alpha", "0 5 8 12 9", "alphabetical ")]
	[InlineData("doc", "standard", "2 3 8 12 9", "standard ")]
	[InlineData("standard", "event", "2 3 6 12 11", "events ")]
	[InlineData("event", "doc", "2 3 6 14 9", "document ")]
	public void ButtonSwitchesImagesAndRaisesItsEvent(string before, string tag, string images, string events)
	{
		// Clicking another button first sets a known state, and raised is cleared so that only the
		// tested click counts.
		Click(Tagged(before));
		this.raised = "";
		Click(Tagged(tag));
		Assert.Equal(events, this.raised);
		Assert.Equal(images, Images());
	}

	[Theory]
	[InlineData("de-DE", 24)]
	[InlineData("nl-NL", 15)]
	[InlineData("en", 15)]
	public void LanguageButtonFlipsTheToggleAndShowsTheCultureFlag(string culture, int flag)
	{
		CultureInfo before = Thread.CurrentThread.CurrentUICulture;
		Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
		try
		{
			Click(Tagged("local"));
			// The toggle's first state is not fixed, so the first click's event decides it. While
			// the toggle is on, the image is the culture's flag plus 2, so de-DE's 24 becomes 26.
			bool on = this.raised == "language True ";
			Assert.Equal(flag + (on ? 2 : 0), Bar.Buttons[6].ImageIndex);
			this.raised = "";
			Click(Tagged("local"));
			Assert.Equal("language " + !on + " ", this.raised);
			Assert.Equal(flag + (on ? 0 : 2), Bar.Buttons[6].ImageIndex);
		}
		finally
		{
			// Restores the thread's UI culture so other tests see the one they started with.
			Thread.CurrentThread.CurrentUICulture = before;
		}
	}

	[Fact]
	public void ResetToButtonSwitchesImagesAndRaisesNothing()
	{
		this.control.ResetToButton("event");
		Assert.Equal("2 3 6 12 11", Images());
		this.control.ResetToButton("doc");
		Assert.Equal("2 3 6 14 9", Images());
		this.control.ResetToButton("standard");
		Assert.Equal("2 3 8 12 9", Images());
		// Null leaves the images as they were, and no reset raises an event.
		this.control.ResetToButton(null);
		Assert.Equal("2 3 8 12 9", Images());
		Assert.Equal("", this.raised);
	}
}

/*
 * Tests the help center form without showing it. Start does what the form's load handler would: it
 * sets the private path and XML document and calls the private handlers through the Private
 * helper. It loads a folder's netrixHelp.xml, builds the tree by name and hooks the editor's ready
 * event. Press and Select stand in for toolbar and tree clicks, and Tree renders the node
 * hierarchy as nested parentheses for comparison.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Netrix.HelpCenter;
using Talvalix.Genesis.NetRix;
using Xunit;

public class HelpCenterTests
{
	/// <summary>
	/// Each test gets a new form, since xUnit creates a fresh instance of the test class for every
	/// test.
	/// </summary>
	private HelpCenterForm form = new HelpCenterForm();
	private TreeView tree;
	private HtmlEditor editor;

	// What HelpCenterForm_Load does, with the help file of the given folder in place of the
	// program's own folder (the test host's).
	private void Start(string folder)
	{
		XmlDocument help = new XmlDocument();
		help.Load(Path.Combine(folder, "netrixHelp.xml"));
		Private.Set(this.form, "path", folder);
		Private.Set(this.form, "xmlDocument", help);
		this.tree = Private.Get<TreeView>(this.form, "treeView");
		this.editor = Private.Get<HtmlEditor>(this.form, "htmlEditor1");
		Private.Call(this.form, "LoadTreeByTagName", "//Base[@Name='Name']", "Name");
		// The handler is private to the form, so it is bound by name.
		this.editor.ReadyStateComplete += (EventHandler) Delegate.CreateDelegate(typeof(EventHandler), this.form, "htmlEditor1_ReadyStateComplete");
	}

	private void Press(string tooltip)
	{
		// Every button whose tooltip matches is clicked; a tooltip that matches none does nothing.
		ToolBar bar = Private.Get<ToolBar>(this.form, "toolBar");
		foreach (ToolBarButton button in bar.Buttons)
			if (button.ToolTipText == tooltip)
				Private.Call(this.form, "toolBar_ButtonClick", bar, new ToolBarButtonClickEventArgs(button));
	}

	// Selects a node as a click does; the form is not shown, so its tree raises no AfterSelect.
	private void Select(TreeNode node)
	{
		this.tree.SelectedNode = node;
		Private.Call(this.form, "treeView_AfterSelect", this.tree, new TreeViewEventArgs(node));
	}

	private static string Tree(TreeNodeCollection nodes)
	{
		string shown = "";
		// For example, a root "A" with leaves "B" and "C" renders as "A(B C ) ", each text
		// followed by a space.
		foreach (TreeNode node in nodes)
			shown += node.Text + (node.Nodes.Count > 0 ? "(" + Tree(node.Nodes) + ")" : "") + " ";
		return shown;
	}

	[Fact]
	public void TreeShowsTopicsByNameAndByTask()
	{
		Start(Private.Bin);
		Assert.Equal("NetRix Help Center (by Name)(Editing EventSchool2 Tables1 Toolbar ) ", Tree(this.tree.Nodes));
		Press("Task");
		Assert.Equal("NetRix Help Center (by Task)(Browsing(EventSchool2 ) Formatting(Editing Toolbar ) Tables(Tables1 ) ) ", Tree(this.tree.Nodes));
		Assert.Contains("(Sorted by Tasks)", this.editor.InnerHtml);
		Press("Name");
		Assert.Equal("NetRix Help Center (by Name)(Editing EventSchool2 Tables1 Toolbar ) ", Tree(this.tree.Nodes));
	}

	[Fact]
	public void SelectingATopicLoadsItsPage()
	{
		Start(Private.Bin);
		Select(this.tree.Nodes[0].Nodes[1]);
		Assert.StartsWith("<h2>EventSchool2</h2>", this.editor.InnerHtml);
		Assert.Equal("<body style=\"font-family:Verdana; font-size:10pt\">", this.editor.Parsed.Text.Substring(this.editor.Body.OuterStartIndex, 50));
		Select(this.tree.Nodes[0]);
		Assert.Contains("Please select a subnode...", this.editor.InnerHtml);
	}

	[Fact]
	public void TopicWhosePageHasNoBodyShowsItsOwnText()
	{
		// The topic's DescUrl names a plain text file with no body element, and the test expects
		// the topic's own inner text in the editor instead.
		string folder = Path.Combine(Path.GetTempPath(), "helpcenter-test");
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "plain.txt"), "plain text, no markup");
		File.WriteAllText(Path.Combine(folder, "netrixHelp.xml"), "<Help><Base Name='Name'><Topic Name='Plain' DescUrl='/plain.txt'>The topic's own text</Topic></Base></Help>");
		Start(folder);
		Select(this.tree.Nodes[0].Nodes[0]);
		Assert.Equal("The topic's own text", this.editor.InnerHtml);
	}

	[Fact]
	public void CodeAsksForATopicWhenNoneIsSelected()
	{
		Start(Private.Bin);
		// The root is selected directly, without calling the select handler, before the menu item
		// is clicked.
		this.tree.SelectedNode = this.tree.Nodes[0];
		using (Dialogs dialogs = new Dialogs(null))
		{
			Private.Get<MenuItem>(this.form, "csharpMenuItem").PerformClick();
			Assert.Equal(new object[] { "Please select an element in the treeview." }, dialogs.Messages.ToArray());
		}
	}
}

/*
 * A Windows Forms help browser that reads a help index XML file from the executable's folder,
 * shows its topics as a tree, and displays the selected topic in an embedded HtmlEditor. At load,
 * the XML document is parsed once and kept in a field; each toolbar view switch re-queries it with
 * XPath and rebuilds the tree under a fresh root node. Selecting a node loads a page by URL or a
 * generated welcome page. When the editor finishes loading, it restyles the body and returns focus
 * to the tree. The Run button and the two menu items start files named by attributes on the
 * selected topic's XmlNode.
 */
using Talvalix.Genesis.NetRix;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Netrix.HelpCenter
{
  	public class HelpCenterForm : Form
  	{
        private  Panel leftPanel;
        private Panel mainPanel;
        private TreeView treeView;
        private Panel toolPanel;
        private ToolBar toolBar;
        private ToolBarButton taskToolBarButton;
        private ToolBarButton nameToolBarButton;
        private ToolBarButton runToolBarButton;
        private ContextMenu openSourceContextMenu;
        private MenuItem csharpMenuItem;
        private MenuItem vbMenuItem;
        private ToolBarButton openSourceToolBarButton;
        private Splitter splitter;
        /// <summary>
        /// Owns imageList1 and is disposed with the form; the other controls are released through
        /// the form's Controls collection.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
		public HelpCenterForm()
		{
			this.InitializeComponent();
            // GetDirectoryName returns the folder with no trailing separator, and attribute paths
            // are appended to it as-is, so relative values need a leading separator: a folder of
            // C:\App plus \help\a.htm gives C:\App\help\a.htm.
            this.path = Path.GetDirectoryName(Application.ExecutablePath);
		}
		
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Docked controls are laid out in reverse order of addition, so toolPanel (Top) is placed
		/// first, then leftPanel (Left) and the splitter, and mainPanel fills what remains. Tree
		/// nodes and toolbar buttons share imageList1, so the image indices here and in LoadTree
		/// point into the same strip.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HelpCenterForm));
            this.leftPanel = new System.Windows.Forms.Panel();
            this.treeView = new System.Windows.Forms.TreeView();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.htmlEditor1 = new Talvalix.Genesis.NetRix.HtmlEditor();
            this.splitter = new System.Windows.Forms.Splitter();
            this.toolPanel = new System.Windows.Forms.Panel();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.taskToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.nameToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.runToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.openSourceToolBarButton = new System.Windows.Forms.ToolBarButton();
            this.openSourceContextMenu = new System.Windows.Forms.ContextMenu();
            this.csharpMenuItem = new System.Windows.Forms.MenuItem();
            this.vbMenuItem = new System.Windows.Forms.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.leftPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.toolPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = System.Drawing.Color.Transparent;
            this.leftPanel.Controls.Add(this.treeView);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.DockPadding.All = 1;
            this.leftPanel.Location = new System.Drawing.Point(0, 30);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(232, 552);
            this.leftPanel.TabIndex = 0;
            // 
            // treeView
            // 
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.FullRowSelect = true;
            this.treeView.ImageList = this.imageList1;
            this.treeView.Location = new System.Drawing.Point(1, 1);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(230, 550);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // mainPanel
            // 
            this.mainPanel.BackColor = System.Drawing.Color.Transparent;
            this.mainPanel.Controls.Add(this.htmlEditor1);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.DockPadding.All = 1;
            this.mainPanel.Location = new System.Drawing.Point(235, 30);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(461, 552);
            this.mainPanel.TabIndex = 1;
            // 
            // htmlEditor1
            // 
            this.htmlEditor1.AdvancedMove = false;
            this.htmlEditor1.AtomicSelection = false;
            this.htmlEditor1.BordersVisible = false;
            this.htmlEditor1.DesignModeEnabled = false;
            this.htmlEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlEditor1.FlatScrollBars = true;
            this.htmlEditor1.GlyphVariant = Talvalix.Genesis.NetRix.WebEditing.Glyphs.GlyphVariant.Shadow;
            this.htmlEditor1.IsFileBasedDocument = true;
            this.htmlEditor1.LiveResize = false;
            this.htmlEditor1.Location = new System.Drawing.Point(1, 1);
            this.htmlEditor1.Name = "htmlEditor1";
            this.htmlEditor1.Size = new System.Drawing.Size(459, 550);
            this.htmlEditor1.TabIndex = 0;
            // 
            // splitter
            // 
            this.splitter.Location = new System.Drawing.Point(232, 30);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(3, 552);
            this.splitter.TabIndex = 2;
            this.splitter.TabStop = false;
            // 
            // toolPanel
            // 
            this.toolPanel.BackColor = System.Drawing.Color.Khaki;
            this.toolPanel.Controls.Add(this.toolBar);
            this.toolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolPanel.Location = new System.Drawing.Point(0, 0);
            this.toolPanel.Name = "toolPanel";
            this.toolPanel.Size = new System.Drawing.Size(696, 30);
            this.toolPanel.TabIndex = 4;
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.AutoSize = false;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.taskToolBarButton,
            this.nameToolBarButton,
            this.runToolBarButton,
            this.openSourceToolBarButton});
            this.toolBar.ButtonSize = new System.Drawing.Size(60, 32);
            this.toolBar.Divider = false;
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar.DropDownArrows = true;
            this.toolBar.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolBar.ImageList = this.imageList1;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(696, 30);
            this.toolBar.TabIndex = 3;
            this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.Wrappable = false;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // taskToolBarButton
            // 
            this.taskToolBarButton.ImageIndex = 1;
            this.taskToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.taskToolBarButton.Text = "&Task";
            this.taskToolBarButton.ToolTipText = "Task";
            // 
            // nameToolBarButton
            // 
            this.nameToolBarButton.ImageIndex = 3;
            this.nameToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.nameToolBarButton.Text = "&Name";
            this.nameToolBarButton.ToolTipText = "Name";
            // 
            // runToolBarButton
            // 
            this.runToolBarButton.ImageIndex = 4;
            this.runToolBarButton.Text = "&Run";
            this.runToolBarButton.ToolTipText = "Run";
            // 
            // openSourceToolBarButton
            // 
            this.openSourceToolBarButton.DropDownMenu = this.openSourceContextMenu;
            this.openSourceToolBarButton.ImageIndex = 2;
            this.openSourceToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.openSourceToolBarButton.Text = "&Code";
            this.openSourceToolBarButton.ToolTipText = "Code";
            // 
            // openSourceContextMenu
            // 
            this.openSourceContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.csharpMenuItem,
            this.vbMenuItem});
            // 
            // csharpMenuItem
            // 
            this.csharpMenuItem.Index = 0;
            this.csharpMenuItem.Text = "Show &C# Project in VS.NET";
            this.csharpMenuItem.Click += new System.EventHandler(this.csharpMenuItem_Click);
            // 
            // vbMenuItem
            // 
            this.vbMenuItem.Index = 1;
            this.vbMenuItem.Text = "Show V&B.NET Project in VS.NET";
            this.vbMenuItem.Click += new System.EventHandler(this.vbMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // HelpCenterForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(696, 582);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.toolPanel);
            this.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HelpCenterForm";
            this.Text = "NetRix Help Center";
            this.Load += new System.EventHandler(this.HelpCenterForm_Load);
            this.leftPanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.toolPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Windows Forms requires a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			// Blocks until the form closes; the form's Load event then drives the first tree
			// build.
			Application.Run(new HelpCenterForm());
		}

        /// <summary>
        /// Text nodes are skipped. Every other child must carry a Name attribute. The XmlNode is
        /// kept in Tag so that the later handlers can read its attributes.
        /// </summary>
        private void LoadTree(XmlNodeList xmlNodeList, TreeNode parentNode)
        {
            TreeNode actNode;
            foreach (XmlNode xmlNode in xmlNodeList)
            { 
                actNode = new TreeNode();
                // XmlNode.Name is "#text" for text nodes. A TreeNode is still created for them but
                // never added.
                if (!xmlNode.Name.Equals("#text"))
                {
                    actNode.Text = xmlNode.Attributes["Name"].Value;
                    actNode.Tag = xmlNode;
                    if (xmlNode.Attributes["DescUrl"] != null && xmlNode.Attributes["DescUrl"].Value.StartsWith("http://")) 
                    {
                        actNode.ImageIndex = 4;
                    }
                    else
                    {
                        actNode.ImageIndex = 0;
                    }
                    parentNode.Nodes.Add(actNode);
                    if (xmlNode.HasChildNodes)
                    {
                        // Recursion depth follows the XML nesting, so each element's children
                        // appear beneath its tree node.
                        this.LoadTree(xmlNode.ChildNodes, actNode);
                    }
                }
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Any failure while loading a page is ignored, so selecting a node never shows an
            // error.
            try
            {
                if (e.Node.Tag != null) // load HTML or text
                {
                    XmlNode xmlNode = (XmlNode)e.Node.Tag;
                    // A missing DescUrl becomes an empty string, so the check below sends the node
                    // to the welcome page.
                    string descUrl = xmlNode.Attributes["DescUrl"] == null ? "" : xmlNode.Attributes["DescUrl"].Value;
                    if (descUrl != null && !descUrl.Equals(""))
                    {
                        if (descUrl.StartsWith("http://"))
                        {
                            this.htmlEditor1.LoadUrl(descUrl);
                        }
                        else
                        {
                            // Local pages resolve against the executable folder, for example a
                            // DescUrl of \docs\x.htm loads from that folder's docs subfolder.
                            this.htmlEditor1.LoadUrl(path + descUrl);
                        }
                    }
                    else  // load welcome page...
                    {
                        this.htmlEditor1.LoadHtml("<center style=\"margin-top:100px;font-family:Verdana;font-size:24pt\">" + e.Node.Text + "</center><p/><p/>" +
                            "<center>Please select a subnode...</center>");
                    }
                }
                else // load welcome page...
                {
                    this.htmlEditor1.LoadHtml("<center style=\"margin-top:100px;font-family:Verdana;font-size:24pt\">" + e.Node.Text + "</center><p/><p/>" +
                        "<center>Please select a subnode...</center>");
                }
            }
            catch (Exception)
            {
            }
        }

        private void HelpCenterForm_Load(object sender, EventArgs e)
        {
            xmlDocument = new XmlDocument();
            // External references in the help file are not fetched while it loads.
            xmlDocument.XmlResolver = null;
            // Load is not wrapped in a try block, so a missing or malformed help file raises out
            // of the Load handler.
            xmlDocument.Load(Path.Combine(path, "netrixHelp.xml"));
            // The Name view is the starting view, matching the pushed state set next.
            this.LoadTreeByTagName("//Base[@Name='Name']", "Name");
            // The Task and Name buttons act as a pair of radio buttons.
            taskToolBarButton.Pushed = false;
            nameToolBarButton.Pushed = true;
            // The handler is attached before the first LoadHtml call, so that the initial load
            // also raises it.
            this.htmlEditor1.ReadyStateComplete += new EventHandler(htmlEditor1_ReadyStateComplete);
            // An empty document is loaded only to trigger ReadyStateComplete once, which applies
            // the body style and focuses the tree.
            this.htmlEditor1.LoadHtml("");
        }

        /// <summary>
        /// Rebuilds the tree from scratch under one root whose Tag is null, so selecting that root
        /// shows the welcome page. If no element matches the XPath, only the root is shown.
        /// </summary>
        private void LoadTreeByTagName(string xpath, string sortedBy)
        {
            treeView.Nodes.Clear();
            // The root node is kept in treeNode and has no Tag, which is how the other handlers
            // tell it apart from topics.
            treeNode = treeView.Nodes.Add("NetRix Help Center (by " + sortedBy + ")");
            treeNode.BackColor = Color.Khaki;
            // SelectSingleNode returns only the first matching Base element; any later matches are
            // ignored.
            XmlNode actNode = xmlDocument.SelectSingleNode(xpath);
            if (actNode != null)
            {
                this.LoadTree(actNode.ChildNodes, treeNode);
            }
        }

        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Selection events are detached while the tree is rebuilt, so that clearing and
            // refilling the tree does not load a topic page over the overview page loaded below.
            treeView.AfterSelect -= new TreeViewEventHandler(treeView_AfterSelect);
            // Buttons are matched by ToolTipText, so renaming a tooltip breaks its case. The Code
            // button has no case; its actions come from the drop-down menu items.
            switch (e.Button.ToolTipText)
            {
                case "Task":
                    LoadTreeByTagName("//Base[@Name='Task']", "Task");
                    taskToolBarButton.Pushed = true;
                    nameToolBarButton.Pushed = false;
                    htmlEditor1.LoadHtml("<center style=\"margin-top:100px;font-family:Verdana;font-size:24pt\">Help Center</center><p/><p/>" +
                          "<center>Please select a subnode to see examples...<p/><p/>(Sorted by Tasks)</center>");
                    break;
                case "Name":
                    LoadTreeByTagName("//Base[@Name='Name']", "Name");
                    taskToolBarButton.Pushed = false;
                    nameToolBarButton.Pushed = true;
                    htmlEditor1.LoadHtml("<center style=\"margin-top:100px;font-family:Verdana;font-size:24pt\">Help Center</center><p/><p/>" +
                     "<center>Please select a subnode to see examples...<p/><p/>(Sorted by Name)</center>");
                    break;
                case "Run":
                    {
                        try
                        {
                            // On the root, the Tag is null and nothing starts. If no node is
                            // selected, reading Tag throws, and the catch below reports that.
                            XmlNode xmlNode = (XmlNode)treeView.SelectedNode.Tag;
                            if (xmlNode != null && xmlNode.Attributes["ExeUrl"] != null)
                            {
                                string exeFile = xmlNode.Attributes["ExeUrl"].Value;
                                // Process.Start with a file path opens it through the shell's file
                                // association.
                                Process.Start(path + exeFile);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("An exception occured starting the VS.NET project:\n" + ex.Message, "Error");
                        }
                        break;
                    }
            }
            // Reattaching here, after the switch, keeps exactly one subscription after every
            // click. Removal works with a new delegate because delegates compare equal by target
            // and method.
            treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
        }
        private void htmlEditor1_ReadyStateComplete(object sender, EventArgs e)
        {
            // If the editor comes back with no HTML, the inner text of the selected topic is shown
            // instead.
            if (htmlEditor1.InnerHtml == null && treeView.SelectedNode.Tag != null) // content from file
            {
                htmlEditor1.InnerHtml = 
                    ((XmlNode)treeView.SelectedNode.Tag).InnerText;
            }
            // Runs after every completed load, so any page, whether remote, local or generated,
            // gets the same body font.
            htmlEditor1.GetBodyElement().SetStyle("font-family:Verdana; font-size:10pt");
            // Focus returns to the tree after each load, so keyboard navigation continues there.
            treeView.Focus();
        }

        private void csharpMenuItem_Click(object sender, EventArgs e)
        {
            // The root node has no XmlNode tag and is treated as no selection. A topic that has no
            // CSSrcUrl does nothing.
            if (this.treeView.SelectedNode != null && this.treeView.SelectedNode.Tag is XmlNode)
            {
                XmlNode xmlNode = (XmlNode)this.treeView.SelectedNode.Tag;
                if (xmlNode.Attributes["CSSrcUrl"] != null)
                {
                    string csSrcFile = xmlNode.Attributes["CSSrcUrl"].Value;
                    try
                    {
                        // The path is built the same way as DescUrl, by plain concatenation onto
                        // the executable folder.
                        Process.Start(path + csSrcFile);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("An exception occured starting the VS.NET project:\n" + ex.Message, "Error");
                    }
                }
            }
            else
            {
                MessageBox.Show("Please select an element in the treeview.", "Select Node");
            }
        }

        private void vbMenuItem_Click(object sender, EventArgs e)
        {
            // Same rule as the C# item, but for VBSrcUrl.
            if (this.treeView.SelectedNode != null && this.treeView.SelectedNode.Tag is XmlNode)
            {
                XmlNode xmlNode = (XmlNode)this.treeView.SelectedNode.Tag;
                if (xmlNode.Attributes["VBSrcUrl"] != null)
                {
                    string vbSrcFile = xmlNode.Attributes["VBSrcUrl"].Value;
                    try
                    {
                        Process.Start(path + vbSrcFile);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("An exception occured starting the VS.NET project:\n" + ex.Message, "Error");
                    }
                }
            }
            else
            {
                MessageBox.Show("Please select an element in the treeview.", "Select Node");
            }
        }
        /// <summary>
        /// Parsed once in HelpCenterForm_Load and reused by every LoadTreeByTagName call. The
        /// TreeNode Tags point into this document.
        /// </summary>
        private XmlDocument xmlDocument;
        private ImageList imageList1;
        private HtmlEditor htmlEditor1;
        
        /// <summary>
        /// Root of the current tree; it is replaced on each rebuild.
        /// </summary>
        private TreeNode treeNode;
        /// <summary>
        /// Executable folder, set in the constructor before Load runs, and used as the base for
        /// every relative attribute path.
        /// </summary>
        private string path;
    }
}

/*
 * Hosts an HTML editor under a formatting toolbar and a menu. Toolbar clicks are sent by each
 * button's Tag string to the editor's formatting calls. Three editor events each clear the five
 * toggle buttons, then press them again from the tags on one element and its ancestors. The File
 * menu opens a file through a dialog whose FileOk handler loads it, shows the formatted source, or
 * closes the form, which Main runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Talvalix.Genesis.NetRix;
using Talvalix.Genesis.NetRix.Events;
using Talvalix.Genesis.NetRix.WebEditing;
using Talvalix.Genesis.NetRix.WebEditing.Elements;

namespace Talvalix.Samples
{
	/// <summary>
	/// Sample window in which the toolbar applies formatting in the editor, and the editor's events
	/// keep the toggle buttons in step with the formatting at the cursor.
	/// </summary>
	public class FToolBar : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolBar toolBarFormatting;
		/// <summary>
		/// The five buttons from B to Sub use the ToggleButton style, so their Pushed state changes
		/// both on a click and in the three editor handlers; the three alignment buttons are plain
		/// push buttons.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButtonB;
		private System.Windows.Forms.ToolBarButton toolBarButtonI;
		private System.Windows.Forms.ToolBarButton toolBarButtonU;
		private System.Windows.Forms.ToolBarButton toolBarButtonSup;
		private System.Windows.Forms.ToolBarButton toolBarButtonSub;
		private System.Windows.Forms.ToolBarButton toolBarButtonLeft;
		private System.Windows.Forms.ToolBarButton toolBarButtonCenter;
		private System.Windows.Forms.ToolBarButton toolBarButtonRight;
		/// <summary>
		/// The editor is the only place the handlers read formatting from; it fills the area below
		/// the toolbar.
		/// </summary>
		private HtmlEditor htmlEditor1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.MenuItem mnu_showsrc;
		private System.ComponentModel.IContainer components;

		public FToolBar()
		{
			// Builds every control and wires every event handler; until it returns, all the fields
			// are null.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					// components owns imageList1. The editor and toolbar are in Controls, and
					// base.Dispose releases them.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void toolBarFormatting_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Each Tag set in InitializeComponent must match one of these strings. A button whose
			// Tag matches none of them does nothing.
			switch((string)e.Button.Tag)
			{
				// These cases toggle, so a second click on the same button calls the same toggle
				// again.
				case "B":
					htmlEditor1.TextFormatting.ToggleBold();
					break;
				case "U":
					htmlEditor1.TextFormatting.ToggleUnderline();
					break;
				case "I":
					htmlEditor1.TextFormatting.ToggleItalics();
					break;
				case "sup":
					htmlEditor1.TextFormatting.ToggleSuperscript();
					break;
				case "sub":
					htmlEditor1.TextFormatting.ToggleSubscript();
					break;
				case "left":
					// Alignment is set, not toggled, so clicking Left twice still leaves the text
					// aligned left.
					htmlEditor1.TextFormatting.SetAlignment(Alignment.Left);
					break;
				case "center":
					htmlEditor1.TextFormatting.SetAlignment(Alignment.Center);
					break;
				case "right":
					htmlEditor1.TextFormatting.SetAlignment(Alignment.Right);
					break;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FToolBar));
			this.toolBarFormatting = new System.Windows.Forms.ToolBar();
			this.toolBarButtonB = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonI = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonU = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSup = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSub = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonLeft = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCenter = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRight = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.htmlEditor1 = new Talvalix.Genesis.NetRix.HtmlEditor();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnu_showsrc = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// toolBarFormatting
			// 
			this.toolBarFormatting.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								 this.toolBarButtonB,
																								 this.toolBarButtonI,
																								 this.toolBarButtonU,
																								 this.toolBarButtonSup,
																								 this.toolBarButtonSub,
																								 this.toolBarButtonLeft,
																								 this.toolBarButtonCenter,
																								 this.toolBarButtonRight});
			this.toolBarFormatting.DropDownArrows = true;
			this.toolBarFormatting.ImageList = this.imageList1;
			this.toolBarFormatting.Location = new System.Drawing.Point(0, 0);
			this.toolBarFormatting.Name = "toolBarFormatting";
			this.toolBarFormatting.ShowToolTips = true;
			this.toolBarFormatting.Size = new System.Drawing.Size(528, 28);
			this.toolBarFormatting.TabIndex = 26;
			this.toolBarFormatting.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarFormatting_ButtonClick);
			// 
			// toolBarButtonB
			// 
			this.toolBarButtonB.ImageIndex = 0;
			this.toolBarButtonB.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonB.Tag = "B";
			this.toolBarButtonB.ToolTipText = "Bold";
			// 
			// toolBarButtonI
			// 
			this.toolBarButtonI.ImageIndex = 1;
			this.toolBarButtonI.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonI.Tag = "I";
			this.toolBarButtonI.ToolTipText = "Italic";
			// 
			// toolBarButtonU
			// 
			this.toolBarButtonU.ImageIndex = 2;
			this.toolBarButtonU.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonU.Tag = "U";
			this.toolBarButtonU.ToolTipText = "Underline";
			// 
			// toolBarButtonSup
			// 
			this.toolBarButtonSup.ImageIndex = 3;
			this.toolBarButtonSup.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonSup.Tag = "sup";
			this.toolBarButtonSup.ToolTipText = "Decrease font, SUPER";
			// 
			// toolBarButtonSub
			// 
			this.toolBarButtonSub.ImageIndex = 4;
			this.toolBarButtonSub.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonSub.Tag = "sub";
			this.toolBarButtonSub.ToolTipText = "Increase font, SUB";
			// 
			// toolBarButtonLeft
			// 
			this.toolBarButtonLeft.ImageIndex = 6;
			this.toolBarButtonLeft.Tag = "left";
			this.toolBarButtonLeft.ToolTipText = "Align left";
			// 
			// toolBarButtonCenter
			// 
			this.toolBarButtonCenter.ImageIndex = 5;
			this.toolBarButtonCenter.Tag = "center";
			this.toolBarButtonCenter.ToolTipText = "Align Center";
			// 
			// toolBarButtonRight
			// 
			this.toolBarButtonRight.ImageIndex = 7;
			this.toolBarButtonRight.Tag = "right";
			this.toolBarButtonRight.ToolTipText = "Align Right";
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// htmlEditor1
			// 
			this.htmlEditor1.AdvancedMove = false;
			this.htmlEditor1.AtomicSelection = false;
			this.htmlEditor1.AutoScroll = true;
			this.htmlEditor1.Border3d = true;
			this.htmlEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.htmlEditor1.GlyphVariant = Talvalix.Genesis.NetRix.WebEditing.Glyphs.GlyphVariant.Default;
			this.htmlEditor1.IsFileBasedDocument = true;
			this.htmlEditor1.LiveResize = false;
			this.htmlEditor1.Location = new System.Drawing.Point(0, 28);
			this.htmlEditor1.Name = "htmlEditor1";
			this.htmlEditor1.Size = new System.Drawing.Size(528, 377);
			this.htmlEditor1.TabIndex = 27;
			this.htmlEditor1.HtmlElementChanged += new Talvalix.Genesis.NetRix.Events.HtmlElementChangedHandler(this.htmlEditor1_HtmlElementChanged);
			this.htmlEditor1.UpdateUI += new Talvalix.Genesis.NetRix.Events.UpdateUIHandler(this.htmlEditor1_UpdateUI);
			this.htmlEditor1.HtmlKeyOperation += new Talvalix.Genesis.NetRix.Events.HtmlKeyEventHandler(this.htmlEditor1_HtmlKeyOperation);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.mnu_showsrc,
																					  this.menuItem3});
			this.menuItem1.Text = "File";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "Open";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// mnu_showsrc
			// 
			this.mnu_showsrc.Index = 1;
			this.mnu_showsrc.Text = "ShowSource";
			this.mnu_showsrc.Click += new System.EventHandler(this.mnu_showsrc_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.Text = "Exit";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "About";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
			// 
			// FToolBar
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 405);
			this.Controls.Add(this.htmlEditor1);
			this.Controls.Add(this.toolBarFormatting);
			this.Menu = this.mainMenu1;
			this.Name = "FToolBar";
			this.Text = "Toolbar";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Main is marked STAThread, so the form and its editor run on a single-threaded
			// apartment thread.
			Application.Run(new FToolBar());
		}

		private void htmlEditor1_HtmlElementChanged(object sender, HtmlElementChangedEventArgs e)
		{
			// The walk here starts from the element the event reports, not from the document's
			// active element.
			IElement curElement = e.CurrentElement;

			// Clearing first keeps a button from staying pressed after its tag is gone from the
			// new element's chain.
			toolBarButtonB.Pushed = false;
			toolBarButtonI.Pushed = false;
			toolBarButtonU.Pushed = false;
			toolBarButtonSub.Pushed = false;
			toolBarButtonSup.Pushed = false;

			ElementCollection ec = htmlEditor1.Selection.GetParentHierarchy(curElement);
			ec.Insert(0, curElement);
			foreach(IElement el in ec)
			{
				switch(el.TagName)
				{
					// STRONG shares the Bold button with B, and EM shares Italic with I. The case
					// labels are uppercase and a string switch is case-sensitive, so a tag name in
					// other casing presses no button.
					case "STRONG":
					case "B":
						toolBarButtonB.Pushed = true;
						break;
					case "EM":
					case "I":
						toolBarButtonI.Pushed = true;
						break;
					case "U":
						toolBarButtonU.Pushed = true;
						break;
					case "SUP":
						toolBarButtonSup.Pushed = true;
						break;
					case "SUB":
						toolBarButtonSub.Pushed = true;
						break;

				}
			}
		}

		private void htmlEditor1_UpdateUI(object sender, System.EventArgs e)
		{
			IElement curElement = htmlEditor1.Document.ActiveElement;

			// All toggles are cleared before the walk, so a format that no longer applies at the
			// new position shows as released. The alignment buttons are not toggles and are never
			// pressed here.
			toolBarButtonB.Pushed = false;
			toolBarButtonI.Pushed = false;
			toolBarButtonU.Pushed = false;
			toolBarButtonSub.Pushed = false;
			toolBarButtonSup.Pushed = false;

			ElementCollection ec = htmlEditor1.Selection.GetParentHierarchy(curElement);
			// The active element goes first so that its own tag counts as well as its ancestors'.
			// Every element is checked, so a tag found at any level presses its button.
			ec.Insert(0, curElement);
			foreach(IElement el in ec)
			{
				switch(el.TagName)
				{
					case "STRONG":
					case "B":
						toolBarButtonB.Pushed = true;
						break;
					case "EM":
					case "I":
						toolBarButtonI.Pushed = true;
						break;
					case "U":
						toolBarButtonU.Pushed = true;
						break;
					case "SUP":
						toolBarButtonSup.Pushed = true;
						break;
					case "SUB":
						toolBarButtonSub.Pushed = true;
						break;

				}
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// The About window is shown modally and disposed right after ShowDialog returns. A
			// form shown with ShowDialog is not disposed when it closes.
			AboutDll.Fabout f = new AboutDll.Fabout();
			f.ShowDialog();		
			f.Dispose();
		}

		private void htmlEditor1_HtmlKeyOperation(object sender, Talvalix.Genesis.NetRix.Events.HtmlKeyEventArgs e)
		{
			// This handler walks from the element under the pointer.
			IElement curElement = e.ElementUnderPointer;

			toolBarButtonB.Pushed = false;
			toolBarButtonI.Pushed = false;
			toolBarButtonU.Pushed = false;
			toolBarButtonSub.Pushed = false;
			toolBarButtonSup.Pushed = false;

			ElementCollection ec = htmlEditor1.Selection.GetParentHierarchy(curElement);
			// Same walk as in UpdateUI, but it starts from the element under the pointer instead
			// of the document's active element.
			ec.Insert(0, curElement);
			foreach(IElement el in ec)
			{
				switch(el.TagName)
				{
					case "STRONG":
					case "B":
						toolBarButtonB.Pushed = true;
						break;
					case "EM":
					case "I":
						toolBarButtonI.Pushed = true;
						break;
					case "U":
						toolBarButtonU.Pushed = true;
						break;
					case "SUP":
						toolBarButtonSup.Pushed = true;
						break;
					case "SUB":
						toolBarButtonSub.Pushed = true;
						break;

				}
			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// This is the form passed to Application.Run, so closing it ends the application.
			this.Close();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			openFileDialog1.ShowDialog();
		}

		/// <summary>
		/// FileOk fires only when the user confirms a file, so cancelling the dialog loads nothing.
		/// This is why the result of ShowDialog in menuItem4_Click is not checked.
		/// </summary>
		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// LoadUrl gets the full local path the user picked. The editor is set up as file based
			// in InitializeComponent.
			htmlEditor1.LoadUrl(openFileDialog1.FileName);
		}

		/// <summary>
		/// Each click reads the editor's current HTML, so edits made since the last click appear in
		/// the shown source.
		/// </summary>
		private void mnu_showsrc_Click(object sender, System.EventArgs e)
		{
			// A new default HtmlFormatterOptions is made on each click.
			Formatting.Show(htmlEditor1.GetFormattedHtml(new Talvalix.Genesis.NetRix.WebEditing.Formatting.HtmlFormatterOptions()));					
		}

	}
}

/*
 * Runs a Windows Forms window that hosts an HTML editor below a formatting toolbar, with File and
 * About menus. Toolbar clicks are routed by each button's Tag string to text-formatting or
 * alignment calls on the editor. When the editor reports a new current element, that element and
 * its parents are scanned to set the pushed state of the Bold, Italic and Underline buttons. The
 * menus show the editor's formatted HTML, open an about dialog, or close the form, which ends the
 * message loop started in Main.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using System.Windows.Forms;


using AboutDll;

using Talvalix.Genesis.NetRix;
using Talvalix.Genesis.NetRix.Events;
using System.IO;


namespace Talvalix.Samples
{
	public class FEditing : System.Windows.Forms.Form
	{
		/// <summary>
		/// Buttons on this toolbar are told apart only by their Tag strings, so a Tag change here
		/// must match a case in toolBarFormatting_ButtonClick.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBarFormatting;
		private System.Windows.Forms.ToolBarButton toolBarButtonB;
		private System.Windows.Forms.ToolBarButton toolBarButtonI;
		private System.Windows.Forms.ToolBarButton toolBarButtonU;
		private System.Windows.Forms.ToolBarButton toolBarButtonSup;
		private System.Windows.Forms.ToolBarButton toolBarButtonSub;
		private System.Windows.Forms.ToolBarButton toolBarButtonLeft;
		private System.Windows.Forms.ToolBarButton toolBarButtonCenter;
		private System.Windows.Forms.ToolBarButton toolBarButtonRight;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Docked to fill, so it takes the client area left below the toolbar.
		/// </summary>
		private HtmlEditor htmlEditor1;
		private System.Windows.Forms.MenuItem mnu_showsrc;
		private System.Windows.Forms.MenuItem mnu_exit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public FEditing()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose call, not when the
			// finalizer runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Dispatches on the clicked button's Tag. A null Tag or a Tag with no matching case does
		/// nothing, and a non-string Tag would throw at the cast.
		/// </summary>
		private void toolBarFormatting_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			#region Editing Formatting
		/* Code-snippet: The following code snippet explains how to use document formatting capabilities
                 of the HTML editor component */
			switch((string)e.Button.Tag)
			{
				case "B":
					htmlEditor1.TextFormatting.ToggleBold();
					break;
				case "U":
					htmlEditor1.TextFormatting.ToggleUnderline();
					break;
				case "I":
					htmlEditor1.TextFormatting.ToggleItalics();
					break;
				case "sub":
					htmlEditor1.TextFormatting.ToggleSuperscript();
					break;
				case "sup":
					htmlEditor1.TextFormatting.ToggleSubscript();
					break;
				case "left":
					// The alignment buttons are plain push buttons, so each click sets the
					// alignment rather than toggling it.
					htmlEditor1.TextFormatting.SetAlignment(Alignment.Left);
					break;
				case "center":
					htmlEditor1.TextFormatting.SetAlignment(Alignment.Center);
					break;
				case "right":
					htmlEditor1.TextFormatting.SetAlignment(Alignment.Right);
					break;
			}
		/* Code-snippet: end of this Code-snippet */
			#endregion
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FEditing));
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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.htmlEditor1 = new Talvalix.Genesis.NetRix.HtmlEditor();
			this.mnu_showsrc = new System.Windows.Forms.MenuItem();
			this.mnu_exit = new System.Windows.Forms.MenuItem();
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
			this.toolBarButtonB.PartialPush = true;
			this.toolBarButtonB.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonB.Tag = "B";
			this.toolBarButtonB.ToolTipText = "Bold";
			// 
			// toolBarButtonI
			// 
			this.toolBarButtonI.ImageIndex = 1;
			this.toolBarButtonI.PartialPush = true;
			this.toolBarButtonI.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonI.Tag = "I";
			this.toolBarButtonI.ToolTipText = "Italic";
			// 
			// toolBarButtonU
			// 
			this.toolBarButtonU.ImageIndex = 2;
			this.toolBarButtonU.PartialPush = true;
			this.toolBarButtonU.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonU.Tag = "U";
			this.toolBarButtonU.ToolTipText = "Underline";
			// 
			// toolBarButtonSup
			// 
			this.toolBarButtonSup.ImageIndex = 3;
			this.toolBarButtonSup.Tag = "sup";
			this.toolBarButtonSup.ToolTipText = "Decrease font, SUB";
			// 
			// toolBarButtonSub
			// 
			this.toolBarButtonSub.ImageIndex = 4;
			this.toolBarButtonSub.Tag = "sub";
			this.toolBarButtonSub.ToolTipText = "Increase font, SUPER";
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
																					  this.mnu_showsrc,
																					  this.mnu_exit});
			this.menuItem1.Text = "File";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "About";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// htmlEditor1
			// 
			this.htmlEditor1.AdvancedMove = false;
			this.htmlEditor1.AtomicSelection = false;
			this.htmlEditor1.Border3d = true;
			this.htmlEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.htmlEditor1.GlyphVariant = Talvalix.Genesis.NetRix.WebEditing.Glyphs.GlyphVariant.Normal;
			this.htmlEditor1.IsFileBasedDocument = true;
			this.htmlEditor1.LiveResize = false;
			this.htmlEditor1.Location = new System.Drawing.Point(0, 28);
			this.htmlEditor1.Name = "htmlEditor1";
			this.htmlEditor1.Size = new System.Drawing.Size(528, 377);
			this.htmlEditor1.TabIndex = 27;
			this.htmlEditor1.HtmlElementChanged += new Talvalix.Genesis.NetRix.Events.HtmlElementChangedHandler(this.htmlEditor1_HtmlElementChanged);
			// 
			// mnu_showsrc
			// 
			this.mnu_showsrc.Index = 0;
			this.mnu_showsrc.Text = "ShowSource";
			this.mnu_showsrc.Click += new System.EventHandler(this.mnu_showsrc_Click);
			// 
			// mnu_exit
			// 
			this.mnu_exit.Index = 1;
			this.mnu_exit.Text = "Exit";
			this.mnu_exit.Click += new System.EventHandler(this.mnu_exit_Click);
			// 
			// FEditing
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 405);
			this.Controls.Add(this.htmlEditor1);
			this.Controls.Add(this.toolBarFormatting);
			this.Menu = this.mainMenu1;
			this.Name = "FEditing";
			this.Text = "Editing";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Blocks until this form closes, then Main returns and the process can exit.
			Application.Run(new FEditing());
		}

		#region HtmlEditorControl Events
/* Code-snippet: The following code snippet snippet describes the triggering of element changed event. 
                 This event is useful to find the element at which mouse is clicked or to handle, the 
                 triggering of code based on specific element touch. */
		private void htmlEditor1_HtmlElementChanged(object sender, Talvalix.Genesis.NetRix.Events.HtmlElementChangedEventArgs e)
		{
			Talvalix.Genesis.NetRix.WebEditing.Elements.IElement element = e.CurrentElement;
			// Clears the three buttons first, so a button ends up pushed only if some element in
			// the scanned chain matches.
			toolBarButtonB.Pushed = false;
			toolBarButtonI.Pushed = false;			
			toolBarButtonU.Pushed = false;
			
			Talvalix.Genesis.NetRix.WebEditing.Elements.ElementCollection elementHierarchyList = 
								htmlEditor1.Selection.GetParentHierarchy(element);
			// Puts the current element in front of its parents so it is checked too. For example,
			// with the caret in a B inside a P, the list starts [B, P, ...] and Bold ends up
			// pushed.
			elementHierarchyList.Insert(0, element);
			foreach(Talvalix.Genesis.NetRix.WebEditing.Elements.IElement ele in elementHierarchyList)
			{
				// Tag names are matched case-sensitively against upper-case names, with STRONG
				// sharing the Bold button and EM sharing the Italic button.
				switch(ele.TagName)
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
				}
			}
		}
/* Code-snippet: end of this Code-Snippet */
		#endregion

/* Code-snippet: The following code snippet explains how to use About box dll for providing Help -> About feature */
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed
			// explicitly once the modal call returns.
			Fabout aboutBox1=new Fabout();
			aboutBox1.ShowDialog();
			aboutBox1.Dispose();
		}
/* Code-snippet: end of this Code-snippet */

		#region Menu

/* Code-snippet: The following code snippet snippet describes to show the HTML formatted code. */
		private void mnu_showsrc_Click(object sender, System.EventArgs e)
		{
			// Builds the HTML from a newly constructed HtmlFormatterOptions with no properties set
			// and passes it to Formatting.Show.
			Formatting.Show(htmlEditor1.GetFormattedHtml(
													new Talvalix.Genesis.NetRix.WebEditing.Formatting.HtmlFormatterOptions()));
		}
/* Code-snippet: end of this Code-Snippet */

/* Code-snippet: The following Code snippet explains how to exit the editor application */
		private void mnu_exit_Click(object sender, System.EventArgs e)
		{
			// Closing the main form ends the Application.Run loop in Main.
			Close();
		}
/* Code-snippet: end of this Code-Snippet */
		#endregion

	}
}

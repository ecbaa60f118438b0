/*
 * Hosts an HTML editor below a toolbar of table commands and a File menu. Toolbar clicks are
 * dispatched by each button's Tag string to the editor's document or table formatter. The editor's
 * table activation events turn its table designer on with this sample's drawing settings and off
 * again. The menu shows the formatted source or closes the form, and the About button opens a
 * modal about box.
 */
namespace Talvalix.Samples
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Talvalix.Genesis.NetRix;

	
	public class FTables1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each button carries a Tag string that toolBarFormatting_ButtonClick switches on.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBarFormatting;
		private System.Windows.Forms.ToolBarButton toolBarButtonTable;
		private System.Windows.Forms.ToolBarButton toolBarButtonTInsertCol;
		private System.Windows.Forms.ToolBarButton toolBarButtonTInsertRow;
		private System.Windows.Forms.ToolBarButton toolBarButtonTDelCol;
		private System.Windows.Forms.ToolBarButton toolBarButtonTDelRow;
		private System.Windows.Forms.ToolBarButton toolBarButtonTMerge;
		private System.Windows.Forms.ToolBarButton toolBarButtonTMDown;
		private System.Windows.Forms.ToolBarButton toolBarButtonTMLeft;
		private System.Windows.Forms.ToolBarButton toolBarButtonTMRight;
		private System.Windows.Forms.ToolBarButton toolBarButtonTMUp;
		/// <summary>
		/// Holds the 16x16 toolbar images loaded from the form's resources; the buttons' ImageIndex
		/// values point into it, so reordering the images changes the icons.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ToolBarButton toolBarButtonAbout;
		/// <summary>
		/// Fills the area below the toolbar and is the target of every command on this form.
		/// </summary>
		private Talvalix.Genesis.NetRix.HtmlEditor htmlEditor1;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// This File menu item shows the editor's formatted HTML source.
		/// </summary>
		private System.Windows.Forms.MenuItem mnu_showsrc;
	
		
		private System.ComponentModel.IContainer components;

		public FTables1()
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
			if( disposing )
			{
				// The image list was created with this container, so disposing it also releases
				// the toolbar images.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FTables1));
			this.toolBarFormatting = new System.Windows.Forms.ToolBar();
			this.toolBarButtonTable = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTInsertCol = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTInsertRow = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTDelCol = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTDelRow = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTMerge = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTMDown = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTMLeft = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTMRight = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonTMUp = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAbout = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnu_showsrc = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.htmlEditor1 = new Talvalix.Genesis.NetRix.HtmlEditor();
			this.SuspendLayout();
			// 
			// toolBarFormatting
			// 
			this.toolBarFormatting.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
				this.toolBarButtonTable, this.toolBarButtonTInsertCol, this.toolBarButtonTInsertRow,
				this.toolBarButtonTDelCol, this.toolBarButtonTDelRow, this.toolBarButtonTMerge,
				this.toolBarButtonTMDown, this.toolBarButtonTMLeft, this.toolBarButtonTMRight,
				this.toolBarButtonTMUp, this.toolBarButtonAbout}
            );
				
			this.toolBarFormatting.DropDownArrows = true;
			this.toolBarFormatting.ImageList = this.imageList1;
			this.toolBarFormatting.Location = new System.Drawing.Point(0, 0);
			this.toolBarFormatting.Name = "toolBarFormatting";
			this.toolBarFormatting.ShowToolTips = true;
			this.toolBarFormatting.Size = new System.Drawing.Size(520, 28);
			this.toolBarFormatting.TabIndex = 26;
			this.toolBarFormatting.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarFormatting_ButtonClick);
			// 
			// toolBarButtonTable
			// 
			this.toolBarButtonTable.ImageIndex = 0;
			this.toolBarButtonTable.Tag = "table";
			this.toolBarButtonTable.ToolTipText = "Creates a table, 3x3 cells";
			// 
			// toolBarButtonTInsertCol
			// 
			this.toolBarButtonTInsertCol.ImageIndex = 3;
			this.toolBarButtonTInsertCol.Tag = "insertcol";
			this.toolBarButtonTInsertCol.ToolTipText = "Insert a column if caret is inside a table.";

			// 
			// toolBarButtonTInsertRow
			// 
			this.toolBarButtonTInsertRow.ImageIndex = 4;
			this.toolBarButtonTInsertRow.Tag = "insertrow";
			this.toolBarButtonTInsertRow.ToolTipText = "Insert a row  if caret is inside a table.";
			// 
			// toolBarButtonTDelCol
			// 
			this.toolBarButtonTDelCol.ImageIndex = 1;
			this.toolBarButtonTDelCol.Tag = "deletecol";
			this.toolBarButtonTDelCol.ToolTipText = "Delete a column  if caret is inside a table.";
			// 
			// toolBarButtonTDelRow
			// 
			this.toolBarButtonTDelRow.ImageIndex = 2;
			this.toolBarButtonTDelRow.Tag = "deleterow";
			this.toolBarButtonTDelRow.ToolTipText = "Delete a row  if caret is inside a table.";
			// 
			// toolBarButtonTMerge
			// 
			this.toolBarButtonTMerge.ImageIndex = 5;
			this.toolBarButtonTMerge.Tag = "merge";
            this.toolBarButtonTMerge.ToolTipText = "Merge selected cells ";
			// 
			// toolBarButtonTMDown
			// 
			this.toolBarButtonTMDown.ImageIndex = 6;
			this.toolBarButtonTMDown.Tag = "mergedown";
			this.toolBarButtonTMDown.ToolTipText = "Merge current cell with the next cell down";
			// 
			// toolBarButtonTMLeft
			// 
			this.toolBarButtonTMLeft.ImageIndex = 7;
			this.toolBarButtonTMLeft.Tag = "mergeleft";
			this.toolBarButtonTMLeft.ToolTipText = "Merge current cell with the previous cell ";
			// 
			// toolBarButtonTMRight
			// 
			this.toolBarButtonTMRight.ImageIndex = 8;
			this.toolBarButtonTMRight.Tag = "mergeright";
			this.toolBarButtonTMRight.ToolTipText = "Merge current cell with the next cell";
			// 
			// toolBarButtonTMUp
			// 
			this.toolBarButtonTMUp.ImageIndex = 9;
			this.toolBarButtonTMUp.Tag = "mergeup";
			this.toolBarButtonTMUp.ToolTipText = "Merge current cell with the cell up";
			// 
			// toolBarButtonAbout
			// 
			this.toolBarButtonAbout.ImageIndex = 11;
			this.toolBarButtonAbout.Tag = "About";
			this.toolBarButtonAbout.ToolTipText = "About";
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
																					   this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.mnu_showsrc,
																					   this.menuItem2});
			this.menuItem1.Text = "File";
			// 
			// mnu_showsrc
			// 
			this.mnu_showsrc.Index = 0;
			this.mnu_showsrc.Text = "ShowSource";
			this.mnu_showsrc.Click += new System.EventHandler(this.mnu_showsrc_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "Exit";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// htmlEditor1
			// 
			this.htmlEditor1.AdvancedMove = false;
			this.htmlEditor1.AtomicSelection = false;
			this.htmlEditor1.Border3d = true;
			this.htmlEditor1.Dock =  System.Windows.Forms.DockStyle.Fill;
			this.htmlEditor1.GlyphVariant =  Talvalix.Genesis.NetRix.WebEditing.Glyphs.GlyphVariant.Invisible;
			this.htmlEditor1.IsFileBasedDocument = true;
			this.htmlEditor1.LiveResize = false;
			this.htmlEditor1.Location = new System.Drawing.Point(0, 28);
			this.htmlEditor1.Name = "htmlEditor1";
			this.htmlEditor1.Size = new System.Drawing.Size(520, 417);
			this.htmlEditor1.TabIndex = 27;
			this.htmlEditor1.TableBecomesActive += new Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableEventHandler(this.htmlEditor1_TableBecomesActive);
			this.htmlEditor1.TableBecomesInactive += new Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableEventHandler(this.htmlEditor1_TableBecomesInactive);
			// 
			// FTables1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 445);
			this.Controls.Add(this.htmlEditor1);
			this.Controls.Add(this.toolBarFormatting);
			this.Menu = mainMenu1;
			this.Name = "FTables1";
            this.Text = "Tables1";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop until this form closes.
			Application.Run(new FTables1());
		}

		/// <summary>
		/// One handler serves every toolbar button, so a new button needs a Tag and a matching case
		/// here.
		/// </summary>
		private void toolBarFormatting_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			
            // Each button's Tag string must match a case label exactly, including the capital in
            // "About"; an unmatched or null Tag does nothing.
            switch(((string)e.Button.Tag))
			{
	
				// Tabellenfunktionen
				case("table"):
				{
					// Builds the 3x3 table that the button tooltip promises.
					htmlEditor1.Document.InsertTable(3, 3, "Table", 0);
					// Each case ends with break because C# allows no fall-through out of a
					// non-empty case.
					break;
				}
				case("insertcol"):
				{
					// The table commands act on the table holding the caret or selection, as the
					// button tooltips describe.
					htmlEditor1.TableFormatter.InsertTableColumn();
					break;
				}
				case("insertrow"):
				{
					htmlEditor1.TableFormatter.InsertTableRow();
					break;
				}
				case("deletecol"):
				{
					htmlEditor1.TableFormatter.DeleteTableColumn();
					break;
				}
				case("deleterow"):
				{
					htmlEditor1.TableFormatter.DeleteTableRow();
					break;
				}
				case("merge"):
				{
					htmlEditor1.TableFormatter.MergeCells();
					break;
				}
				case("mergedown"):
				{
					htmlEditor1.TableFormatter.MergeDown();
					break;
				}
				case("mergeup"):
				{
					htmlEditor1.TableFormatter.MergeUp();
					break;
				}
				case("mergeleft"):
				{
					htmlEditor1.TableFormatter.MergeLeft();
					break;
				}
				case("mergeright"):
				{
					htmlEditor1.TableFormatter.MergeRight();
					break;
				}
				case("About"):
				{
					AboutDll.Fabout f = new AboutDll.Fabout();
					// The about box is modal and blocks this window until it closes.
					f.ShowDialog();
					// Dispose is needed after ShowDialog returns, because closing a form shown
					// modally does not dispose it.
					f.Dispose();
					break;
				}
			}
		}		
		private void htmlEditor1_TableBecomesActive(Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableEventArgs sender)
		{
			// A fresh set of designer properties is built on each activation and must be fully set
			// before ActivateTableDesigner is called.
			Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableDesignerProperties tdp=
				new Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableDesignerProperties();
			tdp.SliderAddMode=false;
			tdp.ProcessTABKey=true;
			tdp.SliderLine=new Pen(Color.Red,2);
			// With cell selection on, selected cells get a blue border over a light blue fill.
			tdp.WithCellSelection=true;
			tdp.CellSelectionBorderColor=Color.Blue;
			tdp.CellSelectionColor=Color.LightBlue;
			tdp.FastResizeMode = true;
			htmlEditor1.ActivateTableDesigner(tdp);
		
		}

		private void htmlEditor1_TableBecomesInactive(Talvalix.Genesis.NetRix.WebEditing.Behaviors.TableDesigner.TableEventArgs sender)
		{
			// Turns the designer off again once the caret leaves the table.
			htmlEditor1.DeactivateTableDesigner();
		}

		/// <summary>
		/// Shows the same about box modally and disposes it afterwards, as the toolbar's About case
		/// does.
		/// </summary>
		private void mnu_About_Click(object sender, System.EventArgs e)
		{
			AboutDll.Fabout f = new AboutDll.Fabout();
			f.ShowDialog();
			f.Dispose();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Closing the main form ends Application.Run in Main, and with it the program.
			Close();
		}

		private void mnu_showsrc_Click(object sender, EventArgs e)
		{
			// A new options object is created for every request.
			Talvalix.Genesis.NetRix.WebEditing.Formatting.HtmlFormatterOptions opt =
				new Talvalix.Genesis.NetRix.WebEditing.Formatting.HtmlFormatterOptions();
			// Default formatter options are used, so the shown source has the editor's standard
			// layout.
			Talvalix.Samples.Formatting.Show(htmlEditor1.GetFormattedHtml(opt));

		}
	}
}

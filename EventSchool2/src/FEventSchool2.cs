/*
 * Builds a window that loads a typed address into an HtmlEditor and logs that editor's events as
 * they fire. InitializeComponent creates and docks the controls and wires each handler. The Load
 * and Resize handlers then size the panels, the editor and both lists as fixed percentages of
 * their containers. Load, navigation and resource events are appended to listBox1. Click, mouse
 * down, enter, hover, leave, key press and key up are inserted at the top of listBox2, while key
 * down and mouse up are appended to richTextBox1 with a colour for each kind.
 */
namespace EventSchool2
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;

	/// <summary>
	/// Test form that logs editor events: load, navigation and resource events go to listBox1 in
	/// arrival order, while mouse and key events go to listBox2 and richTextBox1.
	/// </summary>
	public class FEventSchool2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Splitter splitter1;
		private Talvalix.Genesis.NetRix.HtmlEditor htmlEditor1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ListBox listBox2;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.ComponentModel.Container components = null;

		public FEventSchool2()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// Managed components are released only when disposing is true; on the finalizer path
			// they are left alone and only the base class runs.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Layout is suspended on every container before properties are set and resumed at the end,
		/// so docking is worked out once rather than after each assignment. Docking runs in the
		/// reverse of the order the controls were added, so inside panel3 panel2 claims the right
		/// edge first, then htmlEditor1 the top and panel4 the bottom.
		/// </summary>
		private void InitializeComponent()
		{
			listBox1= new System.Windows.Forms.ListBox();
			splitter1= new System.Windows.Forms.Splitter();
			htmlEditor1= new Talvalix.Genesis.NetRix.HtmlEditor();
			panel1= new System.Windows.Forms.Panel();
			button1= new System.Windows.Forms.Button();
			textBox1= new System.Windows.Forms.TextBox();
			mainMenu1= new System.Windows.Forms.MainMenu();
			menuItem2= new System.Windows.Forms.MenuItem();
			menuItem3= new System.Windows.Forms.MenuItem();
			menuItem1= new System.Windows.Forms.MenuItem();
			listBox2= new System.Windows.Forms.ListBox();
			richTextBox1= new System.Windows.Forms.RichTextBox();
			panel2= new System.Windows.Forms.Panel();
			panel3= new System.Windows.Forms.Panel();
			panel4= new System.Windows.Forms.Panel();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			panel3.SuspendLayout();
			panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			listBox1.AllowDrop = true;
			listBox1.Dock= System.Windows.Forms.DockStyle.Right;
			listBox1.Location= new System.Drawing.Point(120, 0);
			listBox1.Name= "listBox1";
			listBox1.ScrollAlwaysVisible = true;
			listBox1.Size= new System.Drawing.Size(128, 394);
			listBox1.TabIndex= 1;
			// 
			// splitter1
			// 
			splitter1.Dock= System.Windows.Forms.DockStyle.Right;
			splitter1.Location= new System.Drawing.Point(597, 32);
			splitter1.Name= "splitter1";
			splitter1.Size= new System.Drawing.Size(3, 397);
			splitter1.TabIndex= 2;
			splitter1.TabStop = false;
			// 
			// htmlEditor1
			// 
			htmlEditor1.AdvancedMove = false;
			htmlEditor1.AtomicSelection = false;
			htmlEditor1.Border3d = true;
			htmlEditor1.DesignModeEnabled = false;
			htmlEditor1.Dock= System.Windows.Forms.DockStyle.Top;
			htmlEditor1.GlyphVariant= Talvalix.Genesis.NetRix.WebEditing.Glyphs.GlyphVariant.Default;
			htmlEditor1.IsFileBasedDocument = true;
			htmlEditor1.LiveResize = false;
			htmlEditor1.Location= new System.Drawing.Point(0, 0);
			htmlEditor1.Name= "htmlEditor1";
			htmlEditor1.Size= new System.Drawing.Size(349, 280);
			htmlEditor1.TabIndex= 3;
			htmlEditor1.MouseDown+= new System.Windows.Forms.MouseEventHandler(this.htmlEditor1_MouseDown);
			htmlEditor1.KeyDown+= new System.Windows.Forms.KeyEventHandler(this.htmlEditor1_KeyDown);
			htmlEditor1.KeyPress+= new System.Windows.Forms.KeyPressEventHandler(this.htmlEditor1_KeyPress);
			htmlEditor1.BeforeResourceLoad+= new Talvalix.Genesis.NetRix.Events.BeforeResourceLoadEventHandler(this.htmlEditor1_BeforeResourceLoad);
			htmlEditor1.MouseEnter+= new System.EventHandler(this.htmlEditor1_MouseEnter);
			htmlEditor1.BeforeNavigate+= new Talvalix.Genesis.NetRix.Events.BeforeNavigateEventHandler(this.htmlEditor1_BeforeNavigate);
			htmlEditor1.ReadyStateComplete+= new System.EventHandler(this.htmlEditor1_ReadyStateComplete);
			htmlEditor1.MouseUp+= new System.Windows.Forms.MouseEventHandler(this.htmlEditor1_MouseUp);
			htmlEditor1.HtmlKeyOperation+= new Talvalix.Genesis.NetRix.Events.HtmlKeyEventHandler(this.htmlEditor1_HtmlKeyOperation);
			htmlEditor1.MouseHover+= new System.EventHandler(this.htmlEditor1_MouseHover);
			htmlEditor1.HtmlMouseOperation+= new Talvalix.Genesis.NetRix.Events.HtmlMouseEventHandler(this.htmlEditor1_HtmlMouseOperation);
			htmlEditor1.HtmlElementChanged+= new Talvalix.Genesis.NetRix.Events.HtmlElementChangedHandler(this.htmlEditor1_HtmlElementChanged);
			htmlEditor1.BeforeLoad+= new Talvalix.Genesis.NetRix.Events.BeforeLoadEventHandler(this.htmlEditor1_BeforeLoad);
			htmlEditor1.MouseLeave+= new System.EventHandler(this.htmlEditor1_MouseLeave);
			htmlEditor1.Click+= new System.EventHandler(this.htmlEditor1_Click);
			htmlEditor1.AfterLoad+= new Talvalix.Genesis.NetRix.Events.AfterLoadEventHandler(this.htmlEditor1_AfterLoad);
			htmlEditor1.KeyUp+= new System.Windows.Forms.KeyEventHandler(this.htmlEditor1_KeyUp);
			// 
			// panel1
			// 
			panel1.Controls.Add(button1);
			panel1.Controls.Add(textBox1);
			panel1.Dock= System.Windows.Forms.DockStyle.Top;
			panel1.Location= new System.Drawing.Point(0, 0);
			panel1.Name= "panel1";
			panel1.Size= new System.Drawing.Size(600, 32);
			panel1.TabIndex= 4;
			// 
			// button1
			// 
			button1.Dock= System.Windows.Forms.DockStyle.Right;
			button1.Location= new System.Drawing.Point(525, 0);
			button1.Name= "button1";
			button1.Size= new System.Drawing.Size(75, 32);
			button1.TabIndex= 1;
			button1.Text= "Go";
			button1.Click+= new System.EventHandler(this.button1_Click);
			// 
			// textBox1
			// 
			textBox1.Location= new System.Drawing.Point(8, 6);
			textBox1.Name= "textBox1";
			textBox1.Size= new System.Drawing.Size(504, 20);
			textBox1.TabIndex= 0;
			textBox1.Text= "http://";
			textBox1.TextChanged+= new System.EventHandler(this.textBox1_TextChanged);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2,
																					  this.menuItem1});
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem3});
			this.menuItem2.Text = "File";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.Text = "Exit";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "About";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// listBox2
			// 
			listBox2.AllowDrop = true;
			listBox2.Dock= System.Windows.Forms.DockStyle.Left;
			listBox2.ForeColor = System.Drawing.Color.Red;
			listBox2.Location= new System.Drawing.Point(0, 0);
			listBox2.Name= "listBox2";
			listBox2.ScrollAlwaysVisible = true;
			listBox2.Size= new System.Drawing.Size(120, 394);
			listBox2.TabIndex= 5;
			// 
			// richTextBox1
			// 
			richTextBox1.AllowDrop = true;
			richTextBox1.Dock= System.Windows.Forms.DockStyle.Fill;
			richTextBox1.Location= new System.Drawing.Point(0, 0);
			richTextBox1.Name= "richTextBox1";
			richTextBox1.Size= new System.Drawing.Size(349, 120);
			richTextBox1.TabIndex= 6;
			richTextBox1.Text= "";
			// 
			// panel2
			// 
			panel2.Controls.Add(listBox2);
			panel2.Controls.Add(listBox1);
			panel2.Dock= System.Windows.Forms.DockStyle.Right;
			panel2.Location= new System.Drawing.Point(349, 0);
			panel2.Name= "panel2";
			panel2.Size= new System.Drawing.Size(248, 397);
			panel2.TabIndex= 7;
			panel2.Paint+= new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
			// 
			// panel3
			// 
			panel3.Controls.Add(panel4);
			panel3.Controls.Add(htmlEditor1);
			panel3.Controls.Add(panel2);
			panel3.Dock= System.Windows.Forms.DockStyle.Fill;
			panel3.Location= new System.Drawing.Point(0, 32);
			panel3.Name= "panel3";
			panel3.Size= new System.Drawing.Size(597, 397);
			panel3.TabIndex= 8;
			// 
			// panel4
			// 
			panel4.Controls.Add(richTextBox1);
			panel4.Dock= System.Windows.Forms.DockStyle.Bottom;
			panel4.Location= new System.Drawing.Point(0, 277);
			panel4.Name= "panel4";
			panel4.Size= new System.Drawing.Size(349, 120);
			panel4.TabIndex= 8;
			// 
			// FEventSchool2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 429);
			this.Controls.Add(panel3);
			this.Controls.Add(splitter1);
			this.Controls.Add(panel1);
			this.Menu = this.mainMenu1;
			this.Name = "FEventSchool2";
			this.Text = "EventSchool2";
			this.Resize += new System.EventHandler(this.FEventSchool2_Resize);
			this.Load += new System.EventHandler(this.FEventSchool2_Load);
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			panel3.ResumeLayout(false);
			panel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The Windows Forms UI thread needs a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Run shows the form and pumps messages until it closes, after which Main returns.
			Application.Run(new FEventSchool2());
		}

		private void htmlEditor1_AfterLoad(object sender, Talvalix.Genesis.NetRix.Events.LoadEventArgs e)
		{
			// A null Url or Encoding concatenates as an empty string, so the line is still added.
			listBox1.Items.Add("After load "+e.Url +" "+e.Encoding);
		}

		private void htmlEditor1_BeforeLoad(object sender, Talvalix.Genesis.NetRix.Events.LoadEventArgs e)
		{
			listBox1.Items.Add("Before load "+e.Url +" "+e.Encoding);
		}
	
		private void htmlEditor1_BeforeNavigate(object sender, Talvalix.Genesis.NetRix.Events.BeforeNavigateEventArgs e)
		{
			listBox1.Items.Add("Before navigate " + e.Url +" "+e.UrlEncoded);
		}

		private void htmlEditor1_BeforeResourceLoad(object sender, Talvalix.Genesis.NetRix.Events.BeforeResourceLoadEventArgs e)
		{
			listBox1.Items.Add("Before resource load " + e.Url +" "+e.UrlEncoded);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			if(! textBox1.Text.StartsWith("http://") && ! textBox1.Text.StartsWith("https://")) textBox1.Text = "http://" + textBox1.Text;
			// textBox1 keeps the prefixed text, so clicking again loads the same address without
			// adding a second prefix.
			htmlEditor1.LoadUrl(textBox1.Text);
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			AboutDll.Fabout aboutBox = new AboutDll.Fabout();
			// ShowDialog blocks until the box is closed. A form shown modally is hidden rather
			// than disposed when it closes, so Dispose is called explicitly afterwards.
			aboutBox.ShowDialog();
			aboutBox.Dispose();
			
		}

		private void htmlEditor1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Inserting at index 0 shows the newest event on top, the reverse of richTextBox1,
			// which appends.
			listBox2.Items.Insert(0, "\nKey Press");
		}

		private void htmlEditor1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// ForeColor recolours all text in the box, so the latest key or mouse event sets the
			// colour of the whole log.
			richTextBox1.ForeColor = System.Drawing.Color.Green;
			richTextBox1.AppendText("Key Down\n");
		}

		private void htmlEditor1_Click(object sender, System.EventArgs e)
		{
			listBox2.Items.Insert(0, "\nMouse Click");			
		}

		private void htmlEditor1_HtmlElementChanged(object sender, Talvalix.Genesis.NetRix.Events.HtmlElementChangedEventArgs e)
		{
		}

		private void htmlEditor1_HtmlKeyOperation(object sender, Talvalix.Genesis.NetRix.Events.HtmlKeyEventArgs e)
		{
		}

		private void htmlEditor1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			listBox2.Items.Insert(0, "\nMouse Down");			
		}

		private void htmlEditor1_MouseEnter(object sender, System.EventArgs e)
		{
			listBox2.Items.Insert(0, "\nMouse Enter");			
		}

		private void htmlEditor1_MouseHover(object sender, System.EventArgs e)
		{
			listBox2.Items.Insert(0, "\nMouse hover");			
		}

		private void htmlEditor1_MouseLeave(object sender, System.EventArgs e)
		{
			listBox2.Items.Insert(0, "\nMouse Leave");			
		}

		private void htmlEditor1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Blue marks mouse up, against green for key down in htmlEditor1_KeyDown.
			richTextBox1.ForeColor = Color.Blue;
			richTextBox1.AppendText("Mouse up\n");
		}

		private void htmlEditor1_KeyUp(object sender, KeyEventArgs e)
		{
			listBox2.Items.Insert(0, "\nKey UP");			
		}

		private void htmlEditor1_HtmlMouseOperation(object s, Talvalix.Genesis.NetRix.Events.HtmlMouseEventArgs e)
		{
		}

		private void FEventSchool2_Load(object sender, System.EventArgs e)
		{
			// Multiplying before dividing keeps the share; 60/100 alone would be 0 in integer
			// math. With panel3 597 wide, 597*60/100 = 358 and 597*40/100 = 238. Each result must
			// stay within 16 bits, or the conversion throws OverflowException.
			textBox1.Width = Convert.ToInt16(panel1.Width * 90/100);
			// ToUInt16 throws on negative values as well as on values above 65535, while the
			// ToInt16 calls beside it accept negatives down to -32768.
			panel4.Width = Convert.ToUInt16(panel3.Width * 60/100);
			panel4.Height = Convert.ToInt16(panel3.Height * 25/100);
			htmlEditor1.Width = Convert.ToInt16(panel3.Width * 60/100);
			htmlEditor1.Height = Convert.ToInt16(panel3.Height * 75/100);
			panel2.Width = Convert.ToInt16(panel3.Width * 40/100); 
			// Both lists take half of panel2, so a width of 238 gives 119 each.
			listBox1.Width = Convert.ToInt16(panel2.Width * 50/100);
			// Heights are copied rather than scaled, so both lists span panel2's full height.
			listBox1.Height = panel2.Height;
			listBox2.Width = Convert.ToInt16(panel2.Width * 50/100);
			listBox2.Height = panel2.Height;
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void htmlEditor1_ReadyStateComplete(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Repeats the sizing done at load. Keep both step lists identical, or the layout differs
		/// before and after the first resize.
		/// </summary>
		private void FEventSchool2_Resize(object sender, System.EventArgs e)
		{
			textBox1.Width = System.Convert.ToInt16(panel1.Width * 90/100);
			panel4.Width = System.Convert.ToUInt16(panel3.Width * 60/100);
			panel4.Height = System.Convert.ToInt16(panel3.Height * 25/100);
			htmlEditor1.Width = System.Convert.ToInt16(panel3.Width * 60/100);
			htmlEditor1.Height = System.Convert.ToInt16(panel3.Height * 75/100);
			panel2.Width = System.Convert.ToInt16(panel3.Width * 40/100); 
			listBox1.Width = System.Convert.ToInt16(panel2.Width * 50/100);
			listBox1.Height = panel2.Height;
			listBox2.Width = System.Convert.ToInt16(panel2.Width * 50/100);
			listBox2.Height = panel2.Height;
		}

		private void panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Closing the main form ends the message loop started by Application.Run in Main.
			this.Close();
		}

	}
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talvalix.Genesis.LicenseManager
{
	/// <summary>
	/// Lets the user pick one edition when several were found. Each entry maps a Type to its stored
	/// license text.
	/// </summary>
	public class AssemblySelect : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ListBox listBoxAssemblies;
		private System.ComponentModel.Container components = null;

		private Hashtable assemblies;

		public AssemblySelect()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
		private void InitializeComponent() {
			this.buttonOk = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.listBoxAssemblies = new System.Windows.Forms.ListBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			this.buttonOk.Enabled = false;
			this.buttonOk.Location = new System.Drawing.Point(156, 136);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 0;
			this.buttonOk.Text = "&OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(280, 48);
			this.label1.TabIndex = 1;
			this.label1.Text = "Your system has multiple licenses installed. Please select one of the following a" +
				"ssemblies to run the license manager for:";
			// 
			// listBoxAssemblies
			// 
			this.listBoxAssemblies.Location = new System.Drawing.Point(8, 56);
			this.listBoxAssemblies.Name = "listBoxAssemblies";
			this.listBoxAssemblies.Size = new System.Drawing.Size(276, 69);
			this.listBoxAssemblies.TabIndex = 2;
			this.listBoxAssemblies.SelectedIndexChanged += new System.EventHandler(this.listBoxAssemblies_SelectedIndexChanged);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(70, 136);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "&Cancel";
			// 
			// AssemblySelect
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 166);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.listBoxAssemblies);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOk);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AssemblySelect";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Assembly Selection";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.AssemblySelect_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void AssemblySelect_Load(object sender, System.EventArgs e)
		{
			// Binding happens on Load, so Assemblies must be set before ShowDialog.
			// Key is the edition's Type and Value is its license string; they are named before
			// the list is bound, so that binding leaves the first entry selected.
			listBoxAssemblies.DisplayMember = "Key";
			listBoxAssemblies.ValueMember = "Value";
			// A list of the Hashtable's entries is bound, as binding takes a list only.
			listBoxAssemblies.DataSource = new ArrayList(assemblies);
		}

		private void buttonOk_Click(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.OK;
		}

		private void listBoxAssemblies_SelectedIndexChanged(object sender, System.EventArgs e) {
			// OK stays disabled until an entry is selected.
			if(listBoxAssemblies.SelectedIndex != -1)
				buttonOk.Enabled = true;
			else
				buttonOk.Enabled = false;
		}

		public Hashtable Assemblies {
			set {
				assemblies = value;
			}
		}

		/// <summary>
		/// Returns the selected edition's Type, or null when nothing is selected.
		/// </summary>
		public Type Assembly {
			get {
				if (listBoxAssemblies.SelectedIndex != -1) {
					return ((DictionaryEntry) listBoxAssemblies.SelectedItem).Key as Type;
				}
				return null;
			}
		}
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Talvalix.Samples
{
	/// <summary>
	/// Shows a source text, read-only in a monospaced font. Shared by the samples.
	/// </summary>
	public class Formatting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxSource;
		private System.ComponentModel.Container components = null;

		public Formatting()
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
		private void InitializeComponent()
		{
			this.textBoxSource = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBoxSource
			// 
			this.textBoxSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxSource.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
			this.textBoxSource.Multiline = true;
			this.textBoxSource.Name = "textBoxSource";
			this.textBoxSource.ReadOnly = true;
			this.textBoxSource.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxSource.TabIndex = 0;
			this.textBoxSource.WordWrap = false;
			// 
			// Formatting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 400);
			this.Controls.Add(this.textBoxSource);
			this.Name = "Formatting";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Source";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Shows the source text until the window is closed.
		/// </summary>
		public static void Show(string source)
		{
			Formatting window = new Formatting();
			window.textBoxSource.Text = source.Replace("\n", Environment.NewLine);
			window.ShowDialog();
		}
	}
}

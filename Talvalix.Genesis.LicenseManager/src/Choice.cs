/*
 * Presents the license actions for one edition as radio buttons and turns the checked one into a
 * ReturnType when OK is pressed. Before showing the dialog, the caller fills AssemblyName, the
 * hint and the trial label, and switches options off through the write-only Enable properties.
 * After the dialog closes, the caller reads ReturnValue and, for the serial choice, SerialNumber.
 * Cancel closes through its own DialogResult and never touches the stored choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Talvalix.Genesis.LicenseManager
{
	/// <summary>
	/// Offers what can be done with the license of the chosen edition: remove it, purchase one,
	/// enter a serial number or request a trial. OK returns the checked choice, Cancel quit.
	/// </summary>
	public class Choice : System.Windows.Forms.Form
	{
		public enum ReturnType { remove, purchase, quit, purchaseCode, trial };

		public System.Windows.Forms.Label AssemblyName;
		private System.Windows.Forms.Label labelHint;
		public System.Windows.Forms.RadioButton radioButtonRemove;
		public System.Windows.Forms.RadioButton radioButtonPurchase;
		private System.Windows.Forms.RadioButton radioButtonSerial;
		private System.Windows.Forms.TextBox textBoxSerial;
		private System.Windows.Forms.RadioButton radioButtonTrial;
		public System.Windows.Forms.Label labelTrialDays;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This starts as quit, so Cancel, closing the window, or OK with nothing checked all
		/// report quit.
		/// </summary>
		private ReturnType returnValue = ReturnType.quit;

		public Choice()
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
			this.AssemblyName = new System.Windows.Forms.Label();
			this.labelHint = new System.Windows.Forms.Label();
			this.radioButtonRemove = new System.Windows.Forms.RadioButton();
			this.radioButtonPurchase = new System.Windows.Forms.RadioButton();
			this.radioButtonSerial = new System.Windows.Forms.RadioButton();
			this.textBoxSerial = new System.Windows.Forms.TextBox();
			this.radioButtonTrial = new System.Windows.Forms.RadioButton();
			this.labelTrialDays = new System.Windows.Forms.Label();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// AssemblyName
			// 
			this.AssemblyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.AssemblyName.Location = new System.Drawing.Point(8, 8);
			this.AssemblyName.Name = "AssemblyName";
			this.AssemblyName.Size = new System.Drawing.Size(384, 32);
			this.AssemblyName.TabIndex = 0;
			// 
			// labelHint
			// 
			this.labelHint.Location = new System.Drawing.Point(8, 44);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(384, 44);
			this.labelHint.TabIndex = 1;
			// 
			// radioButtonRemove
			// 
			this.radioButtonRemove.Location = new System.Drawing.Point(16, 92);
			this.radioButtonRemove.Name = "radioButtonRemove";
			this.radioButtonRemove.Size = new System.Drawing.Size(376, 20);
			this.radioButtonRemove.TabIndex = 2;
			this.radioButtonRemove.Text = "&Remove the license from this machine";
			// 
			// radioButtonPurchase
			// 
			this.radioButtonPurchase.Location = new System.Drawing.Point(16, 116);
			this.radioButtonPurchase.Name = "radioButtonPurchase";
			this.radioButtonPurchase.Size = new System.Drawing.Size(376, 20);
			this.radioButtonPurchase.TabIndex = 3;
			this.radioButtonPurchase.Text = "&Purchase the component now";
			// 
			// radioButtonSerial
			// 
			this.radioButtonSerial.Location = new System.Drawing.Point(16, 140);
			this.radioButtonSerial.Name = "radioButtonSerial";
			this.radioButtonSerial.Size = new System.Drawing.Size(376, 20);
			this.radioButtonSerial.TabIndex = 4;
			this.radioButtonSerial.Text = "&Enter an existing serial number:";
			// 
			// textBoxSerial
			// 
			this.textBoxSerial.Location = new System.Drawing.Point(36, 164);
			this.textBoxSerial.Name = "textBoxSerial";
			this.textBoxSerial.Size = new System.Drawing.Size(356, 20);
			this.textBoxSerial.TabIndex = 5;
			this.textBoxSerial.Text = "";
			// 
			// radioButtonTrial
			// 
			this.radioButtonTrial.Location = new System.Drawing.Point(16, 192);
			this.radioButtonTrial.Name = "radioButtonTrial";
			this.radioButtonTrial.Size = new System.Drawing.Size(180, 20);
			this.radioButtonTrial.TabIndex = 6;
			this.radioButtonTrial.Text = "Request a free &trial key";
			// 
			// labelTrialDays
			// 
			this.labelTrialDays.Location = new System.Drawing.Point(200, 195);
			this.labelTrialDays.Name = "labelTrialDays";
			this.labelTrialDays.Size = new System.Drawing.Size(192, 20);
			this.labelTrialDays.TabIndex = 7;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(236, 228);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 8;
			this.buttonOk.Text = "&OK";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(317, 228);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "&Cancel";
			// 
			// Choice
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(400, 262);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.labelTrialDays);
			this.Controls.Add(this.radioButtonTrial);
			this.Controls.Add(this.textBoxSerial);
			this.Controls.Add(this.radioButtonSerial);
			this.Controls.Add(this.radioButtonPurchase);
			this.Controls.Add(this.radioButtonRemove);
			this.Controls.Add(this.labelHint);
			this.Controls.Add(this.AssemblyName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Choice";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "License Manager";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The buttons are tested in tab order and the first checked one wins; if none is checked,
		/// returnValue stays as it was. Setting DialogResult is what closes the modal dialog, since
		/// this button has no DialogResult of its own.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e) {
			if (radioButtonRemove.Checked)
				returnValue = ReturnType.remove;
			else if (radioButtonPurchase.Checked)
				returnValue = ReturnType.purchase;
			else if (radioButtonSerial.Checked)
				returnValue = ReturnType.purchaseCode;
			else if (radioButtonTrial.Checked)
				returnValue = ReturnType.trial;
			this.DialogResult = DialogResult.OK;
		}

		public void SetHint(string hint) {
			labelHint.Text = hint;
		}

		public string SerialNumber {
			get {
				return textBoxSerial.Text;
			}
			set {
				textBoxSerial.Text = value;
			}
		}

		public bool EnableRemove {
			set {
				radioButtonRemove.Enabled = value;
			}
		}

		public bool EnablePurchase {
			set {
				radioButtonPurchase.Enabled = value;
			}
		}

		public bool EnableTry {
			set {
				radioButtonTrial.Enabled = value;
			}
		}

		/// <summary>
		/// The notice about a trial license, shown in place of the hint.
		/// </summary>
		public string TryNotice {
			// This writes the same label as SetHint, so whichever of the two is set last is the
			// text shown.
			set {
				labelHint.Text = value;
			}
		}

		/// <summary>
		/// The choice made; quit unless OK was pressed with a choice checked.
		/// </summary>
		public ReturnType ReturnValue {
			get {
				return returnValue;
			}
		}
	}
}

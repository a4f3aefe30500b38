/*
 * Shows a fixed-size About dialog, centred on its parent, with the product name and version on two
 * lines; its OK button returns DialogResult.OK and answers the Enter key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElectionParser
{
	/// <summary>
	/// The About dialog: the product's name and version.
	/// </summary>
	public class FormAbout : Form
	{
		#region Designer Fields

		private System.Windows.Forms.Label labelProduct;
		private System.Windows.Forms.Button btnOK;

		#endregion

		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public FormAbout()
		{
			this.InitializeComponent();
			// This runs after InitializeComponent because that method creates labelProduct.
			this.labelProduct.Text = Application.ProductName + Environment.NewLine + "Version " + Application.ProductVersion;
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelProduct = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProduct
			// 
			this.labelProduct.Location = new System.Drawing.Point(12, 12);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(260, 40);
			this.labelProduct.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(197, 60);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// FormAbout
			// 
			this.AcceptButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(284, 97);
			this.Controls.Add(this.labelProduct);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}

		#endregion
	}
}

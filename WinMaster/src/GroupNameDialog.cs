/*
 * Shows a modal prompt for a group name, prefilled with a suggested name and limited to 40
 * characters. The constructor runs InitializeComponent first and then replaces the default texts
 * with DatabaseManager strings. OK and Cancel each set DialogResult and close the form, and
 * callers read NewGroupName after an OK result.
 */
using System;
using System.Text;
using System.Windows.Forms;
using WMDatabase;

namespace WinMaster
{
	public class GroupNameDialog : Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.TextBox txtBxGroupName;
		private System.Windows.Forms.Label lblGrpMessage;
		private System.ComponentModel.Container components = null;

		public GroupNameDialog(string suggestedName)
		{
			try
			{
				InitializeComponent();

				txtBxGroupName.Text = suggestedName;
				txtBxGroupName.MaxLength = 40;

				// Source language files
				this.Text = DatabaseManager.GetString("dlg_netsearch_create_group_title");
				this.lblGrpMessage.Text = DatabaseManager.GetString("dlg_netsearch_create_group_mssg");
				this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
				this.btnOk.Text = DatabaseManager.GetString("dlg_ok");
			}
			catch
			{
				// If a string lookup throws, the half-built form is disposed before the exception
				// is rethrown, so the caller never receives a form it would have to dispose.
				this.Dispose(true);
				throw;
			}
		}

		public string NewGroupName
		{
			get
			{
				// The value is trimmed, so "  Pumps " gives "Pumps" and an all-space entry gives
				// an empty string.
				return txtBxGroupName.Text.Trim();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.txtBxGroupName = new System.Windows.Forms.TextBox();
			this.lblGrpMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(274, 61);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(178, 61);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(90, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "&Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// txtBxGroupName
			// 
			this.txtBxGroupName.Location = new System.Drawing.Point(15, 35);
			this.txtBxGroupName.Name = "txtBxGroupName";
			this.txtBxGroupName.Size = new System.Drawing.Size(349, 20);
			this.txtBxGroupName.TabIndex = 0;
			// 
			// lblGrpMessage
			// 
			this.lblGrpMessage.AutoSize = true;
			this.lblGrpMessage.Location = new System.Drawing.Point(12, 13);
			this.lblGrpMessage.Name = "lblGrpMessage";
			this.lblGrpMessage.Size = new System.Drawing.Size(159, 13);
			this.lblGrpMessage.TabIndex = 2;
			this.lblGrpMessage.Text = "Enter a name for the new group:";
			// 
			// GroupNameDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(376, 96);
			this.Controls.Add(this.lblGrpMessage);
			this.Controls.Add(this.txtBxGroupName);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GroupNameDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create Group";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}
}

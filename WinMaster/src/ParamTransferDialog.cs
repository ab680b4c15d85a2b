/*
 * Shows the progress of one parameter transfer with a starter, in a fixed-size modal window. It is
 * worded for upload or download and names the starter address. The caller pushes percentages
 * through Progress, and its Cancel button ends the dialog with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WinMaster
{
	/// <summary>
	/// Dialog for monitoring parameter upload and download progress 
	/// </summary>
	public class ParamTransferDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grpBxResults;
		private System.Windows.Forms.ProgressBar progBarPercent;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblPercent;
		private System.Windows.Forms.Label lblMessage;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// UploadingParams picks the upload or download set of localized strings. The address is
		/// appended to the message, so 20 gives "... 20".
		/// </summary>
		public ParamTransferDialog(bool UploadingParams, int address)
		{
			try
			{
                InitializeComponent();

			    if (UploadingParams == true)
			    {
				    this.Text = DatabaseManager.GetString("dlg_param_upload_title");
				    this.lblMessage.Text = DatabaseManager.GetString("dlg_param_upload_message") + " " + address;
				    grpBxResults.Text = DatabaseManager.GetString("dlg_param_upload_hdr");
			    }
			    else
			    {
				    this.Text = DatabaseManager.GetString("dlg_param_download_title");
				    this.lblMessage.Text = DatabaseManager.GetString("dlg_param_download_message") + " " + address;
				    grpBxResults.Text = DatabaseManager.GetString("dlg_param_download_hdr");
			    }

			    this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");

			    this.lblPercent.Text = "0%";
			    this.progBarPercent.Value = 0;
			}
			catch
			{
				// Disposes the half-built form before rethrowing, so a failed string lookup leaves
				// no live controls behind.
				Dispose(true);
				throw;
			}
		}

		public int Progress
		{
			set
			{
				// The progress bar keeps its default 0 to 100 range, so values outside it make
				// ProgressBar throw.
				this.progBarPercent.Value = value;
				this.lblPercent.Text = value + "%";
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.grpBxResults = new System.Windows.Forms.GroupBox();
			this.lblPercent = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.progBarPercent = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpBxResults.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpBxResults
			// 
			this.grpBxResults.Controls.Add(this.lblPercent);
			this.grpBxResults.Controls.Add(this.lblMessage);
			this.grpBxResults.Controls.Add(this.progBarPercent);
			this.grpBxResults.Location = new System.Drawing.Point(12, 12);
			this.grpBxResults.Name = "grpBxResults";
			this.grpBxResults.Size = new System.Drawing.Size(459, 96);
			this.grpBxResults.TabIndex = 0;
			this.grpBxResults.TabStop = false;
			this.grpBxResults.Text = "Progress";
			// 
			// lblPercent
			// 
			this.lblPercent.AutoSize = true;
			this.lblPercent.Location = new System.Drawing.Point(224, 41);
			this.lblPercent.Name = "lblPercent";
			this.lblPercent.Size = new System.Drawing.Size(27, 13);
			this.lblPercent.TabIndex = 2;
			this.lblPercent.Text = "50%";
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(6, 16);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(447, 13);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "Downloading parameters from starter at address: 20";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progBarPercent
			// 
			this.progBarPercent.Location = new System.Drawing.Point(16, 59);
			this.progBarPercent.Name = "progBarPercent";
			this.progBarPercent.Size = new System.Drawing.Size(428, 23);
			this.progBarPercent.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(211, 117);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ParamTransferDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(483, 152);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpBxResults);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ParamTransferDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ParamTransfer";
			this.grpBxResults.ResumeLayout(false);
			this.grpBxResults.PerformLayout();
			this.ResumeLayout(false);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult makes ShowDialog return Cancel, which the caller checks to stop
			// the transfer.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}

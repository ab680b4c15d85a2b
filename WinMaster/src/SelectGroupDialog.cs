/*
 * Asks the user to pick one group from the names passed in and exposes the choice through
 * SelectedGroupName. The OK and Cancel buttons set DialogResult before closing, so the caller can
 * tell whether to use the selection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WinMaster
{
	/// <summary>
	/// Summary description for SelectGroupDialog.
	/// </summary>
	public class SelectGroupDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grpBxSelectGroup;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.ListBox listBoxGroups;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectGroupDialog (string[] groupNames)
		{
			InitializeComponent();

			// Display the list of groups in the windows.
			for (int i = 0; i < groupNames.Length; i++)
			{
				string groupName = groupNames[i];
				this.listBoxGroups.Items.Add(groupName);
			}
			// The first group is selected in advance so SelectedGroupName has an item to return.
			// An empty groupNames array makes this assignment throw ArgumentOutOfRangeException.
			this.listBoxGroups.SelectedIndex = 0;

			// Scale for language.
			this.Text = DatabaseManager.GetString("dlg_move_to_group_title");
			this.grpBxSelectGroup.Text = DatabaseManager.GetString("dlg_move_to_group_hdr");
			this.lblMessage.Text = DatabaseManager.GetString("dlg_move_to_group_mssg");
			this.btnOk.Text = DatabaseManager.GetString("dlg_ok");
			this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
		}

		public string SelectedGroupName
		{
			// Returns the text of the first selected entry. With the list box's default single
			// selection, this is the one highlighted group name.
			get { return this.listBoxGroups.SelectedItems[0].ToString(); }
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.grpBxSelectGroup = new System.Windows.Forms.GroupBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.listBoxGroups = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.grpBxSelectGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpBxSelectGroup
			// 
			this.grpBxSelectGroup.Controls.Add(this.lblMessage);
			this.grpBxSelectGroup.Controls.Add(this.listBoxGroups);
			this.grpBxSelectGroup.Location = new System.Drawing.Point(12, 12);
			this.grpBxSelectGroup.Name = "grpBxSelectGroup";
			this.grpBxSelectGroup.Size = new System.Drawing.Size(366, 230);
			this.grpBxSelectGroup.TabIndex = 0;
			this.grpBxSelectGroup.TabStop = false;
			this.grpBxSelectGroup.Text = "Select destination group";
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new System.Drawing.Point(6, 22);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(235, 13);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "Select the group you wish to move the starter to.";
			// 
			// listBoxGroups
			// 
			this.listBoxGroups.FormattingEnabled = true;
			this.listBoxGroups.Location = new System.Drawing.Point(9, 45);
			this.listBoxGroups.Name = "listBoxGroups";
			this.listBoxGroups.Size = new System.Drawing.Size(351, 173);
			this.listBoxGroups.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(288, 253);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(192, 253);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(90, 23);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "&Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// SelectGroupDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(390, 288);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpBxSelectGroup);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectGroupDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Group";
			this.grpBxSelectGroup.ResumeLayout(false);
			this.grpBxSelectGroup.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Cancel and OK differ only in the DialogResult they set before closing.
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

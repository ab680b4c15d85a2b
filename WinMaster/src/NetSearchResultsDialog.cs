/*
 * Shows a modal choice of the group that will receive newly found starters, with an option to
 * create a new group. The constructor localizes the texts, moves the auto-sized buttons to suit
 * their new widths, and fills the list from the given names, selecting the first one. The create
 * button opens GroupNameDialog and calls CreateGroupRequest, then adds and selects the name if
 * that returns true. OK closes the form only when a group is selected, so TargetGroupName can be
 * read after an OK result.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WMDatabase;

namespace WinMaster
{
	public class NetSearchResultsDialog : Form
	{
		public delegate bool NewGroupDelegate(string groupName);
		/// <summary>
		/// Must be assigned before the create-group button is clicked, because it is invoked
		/// without a null check.
		/// </summary>
		public NewGroupDelegate CreateGroupRequest;

		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox grpBxResults;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btnNewGroup;
		private System.Windows.Forms.ListBox listBoxGroups;
		private System.ComponentModel.Container components = null;

		public NetSearchResultsDialog(string[] groupNames, int numStarters)
		{
			try
			{

				InitializeComponent();

				// Source language files
				this.Text = DatabaseManager.GetString("dlg_netsearch_results_title");
				this.grpBxResults.Text = DatabaseManager.GetString("dlg_netsearch_results_hdr");
				// Exactly one starter uses a fixed message; any other count replaces [nn], for
				// example "3".
				if (numStarters == 1)
					lblMessage.Text = DatabaseManager.GetString("dlg_netsearch_results_mssg1");
				else
				{
					string theString = DatabaseManager.GetString("dlg_netsearch_results_mssg2");
					theString = theString.Replace("[nn]", numStarters.ToString());
					this.lblMessage.Text = theString;
				}
				this.btnNewGroup.Text = DatabaseManager.GetString("dlg_netsearch_results_create_grp_btn");
				// AutoSize can widen the button for the translated text. It is then moved so its
				// right edge sits 10 px inside the group box: at width 171 in a 433-wide box it
				// goes to X = 252.
				this.btnNewGroup.AutoSize = true;
                Point pt = btnNewGroup.Location;
				int delta = -10 - btnNewGroup.Width;
                Point pt2 = new Point(this.grpBxResults.Width + delta, pt.Y);
				this.btnNewGroup.Location = pt2;

				this.btnOk.Text = DatabaseManager.GetString("dlg_netsearch_results_add_grp_btn");
				this.btnOk.AutoSize = true;

                	pt = btnOk.Location;

				Point pt3 = btnCancel.Location;
				// OK is placed so that its right edge is 10 px left of Cancel: with Cancel at X
				// 355 and OK 337 wide, OK goes to X 8.
				delta = -10 - btnOk.Width;
                Point pt4 = new Point(pt3.X + delta, pt.Y);
				this.btnOk.Location = pt4;

				this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");

				this.fillGroupListBox(groupNames);
			}
			catch
			{
				this.Dispose(true);
				throw;
			}
		}

		public string TargetGroupName
		{
			get
			{
				// This throws if nothing is selected; btnOk_Click closes with OK only when an item
				// is selected.
				return this.listBoxGroups.SelectedItems[0].ToString();
			}
		}

        private void fillGroupListBox(string[] groupNames)
        {
			
      		int nCount = groupNames.Length;
        	// An empty array leaves the list empty with no selection, and OK then shows a warning
        	// asking for a new group.
        	if (nCount > 0)
            	{
                	for (int inx = 0; inx < nCount; inx++)
                	{
                    		string sName = groupNames[inx];
                    		this.listBoxGroups.Items.Add(sName);
                	}
                	this.listBoxGroups.SelectedIndex = 0;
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
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpBxResults = new System.Windows.Forms.GroupBox();
			this.listBoxGroups = new System.Windows.Forms.ListBox();
			this.btnNewGroup = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			this.grpBxResults.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(12, 263);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(337, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Add new starter(s) to &selected group";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(355, 263);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(90, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grpBxResults
			// 
			this.grpBxResults.Controls.Add(this.listBoxGroups);
			this.grpBxResults.Controls.Add(this.btnNewGroup);
			this.grpBxResults.Controls.Add(this.lblMessage);
			this.grpBxResults.Location = new System.Drawing.Point(12, 12);
			this.grpBxResults.Name = "grpBxResults";
			this.grpBxResults.Size = new System.Drawing.Size(433, 245);
			this.grpBxResults.TabIndex = 2;
			this.grpBxResults.TabStop = false;
			this.grpBxResults.Text = "Net Search Result Options";
			// 
			// listBoxGroups
			// 
			this.listBoxGroups.FormattingEnabled = true;
			this.listBoxGroups.Location = new System.Drawing.Point(12, 65);
			this.listBoxGroups.Name = "listBoxGroups";
			this.listBoxGroups.Size = new System.Drawing.Size(415, 134);
			this.listBoxGroups.TabIndex = 3;
			// 
			// btnNewGroup
			// 
			this.btnNewGroup.Location = new System.Drawing.Point(256, 216);
			this.btnNewGroup.Name = "btnNewGroup";
			this.btnNewGroup.Size = new System.Drawing.Size(171, 23);
			this.btnNewGroup.TabIndex = 2;
			this.btnNewGroup.Text = "Create &new group";
			this.btnNewGroup.UseVisualStyleBackColor = true;
			this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(9, 17);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(418, 45);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "x new starter(s) were found during the net search. Select a destination group for the new starter(s).";
			// 
			// NetSearchResultsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(457, 298);
			this.Controls.Add(this.grpBxResults);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NetSearchResultsDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Net Search Results";
			this.grpBxResults.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// With no groups the user is told to create one; with groups but no selection the user
			// is told to pick one, and the dialog stays open in both cases.
			if (listBoxGroups.Items.Count > 0)
			{
				if (listBoxGroups.SelectedItem != null)
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
				{
					WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_net_search_select_grp"));
				}
			}
			else
			{
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_net_search_create_grp"));
			}
		}

		private void btnNewGroup_Click(object sender, EventArgs e)
		{
			bool retVal = true;
			GroupNameDialog gnDialog = new GroupNameDialog(DatabaseManager.GetString("dlg_netsearch_results_new_starters"));
			if (gnDialog.ShowDialog() == DialogResult.OK)
			{
				// The name is added only when creation succeeds. This code does not check whether
				// the list already holds the same name.
				if(CreateGroupRequest(gnDialog.NewGroupName) == retVal)
				{
					this.listBoxGroups.Items.Add(gnDialog.NewGroupName);
					this.listBoxGroups.SelectedItem = gnDialog.NewGroupName;
				}

			}
		}
	}
}

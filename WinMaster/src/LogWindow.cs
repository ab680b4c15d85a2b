/*
 * Shows a log as read-only text in a multiline text box that fills the whole window. Callers
 * replace the full content through the write-only LogText property, which then scrolls to the end
 * so the newest lines are in view.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WinMaster
{
	/// <summary>
	/// Summary description for LogWindow.
	/// </summary>
	public class LogWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtBxLogDisplay;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LogWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Set after InitializeComponent so the application name and icon replace the title and
			// icon that the designer code assigns.
			this.Text = DatabaseManager.ApplicationName;
			this.Icon = DatabaseManager.ApplicationIcon;
		}

		public string LogText 
		{
			set 
			{
				this.txtBxLogDisplay.Text = value;
				// Putting the caret after the last character lets ScrollToCaret bring the end of
				// the text into view.
				this.txtBxLogDisplay.SelectionStart = this.txtBxLogDisplay.Text.Length;
				this.txtBxLogDisplay.ScrollToCaret ();
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogWindow));
			this.txtBxLogDisplay = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// txtBxLogDisplay
			// 
			this.txtBxLogDisplay.BackColor = System.Drawing.Color.White;
			this.txtBxLogDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtBxLogDisplay.Location = new System.Drawing.Point(0, 0);
			this.txtBxLogDisplay.Multiline = true;
			this.txtBxLogDisplay.Name = "txtBxLogDisplay";
			this.txtBxLogDisplay.ReadOnly = true;
			this.txtBxLogDisplay.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtBxLogDisplay.Size = new System.Drawing.Size(492, 366);
			this.txtBxLogDisplay.TabIndex = 0;
			// 
			// LogWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(492, 366);
			this.Controls.Add(this.txtBxLogDisplay);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LogWindow";
			this.Text = "WinMaster Log";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

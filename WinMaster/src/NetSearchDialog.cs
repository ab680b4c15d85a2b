/*
 * Shows the progress of a network scan and keeps count of the starters it finds. The constructor
 * replaces the designer's default texts with localized strings from DatabaseManager. The caller
 * then calls AddressSearched once per address, which updates the two counters and redraws the
 * labels and bar. Stop or Cancel sets DialogResult and closes the form, after which the caller
 * reads the two count properties. The counters are the only state shared between AddressSearched
 * and the properties.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
 
 
namespace WinMaster
{ 
	/// <summary>
	/// Progress dialog for a network scan over addresses 1 to 99. It counts new and already-known
	/// starters. Stop closes it with Abort and Cancel closes it with Cancel.
	/// </summary>
	public class NetSearchDialog : Form 
	{ 
		// Properties
		public int NewStarterCount 
		{ 
			// Returns how many AddressSearched calls reported a new starter. The count is reset
			// only by the constructor, so a reused instance keeps adding to it.
			get
			{
				return this.newStarterCnt;
			}  
		} 
 


		public int ExistingStarterCount
		{
			// Counts existing starters the same way, independently of the new-starter count, since
			// one address can add to both.
			get
			{
				return this.existingStarterCnt;
			}  
		} 
 

		// Methods
		public NetSearchDialog ()
		{ 
			// The form is disposed only if construction throws before constructed is set.
			bool constructed = false;
			try
			{
				this.InitializeComponent ();
				this.newStarterCnt = 0;
				this.existingStarterCnt = 0;
				this.Text = DatabaseManager.GetString ("dlg_netsearch_title");
				this.grpBxResults.Text = DatabaseManager.GetString ("dlg_netsearch_hdr");
				// Only the first line gets its localized text here. lblMessage2 and lblMessage3
				// keep their designer text until the first AddressSearched call.
				this.lblMessage.Text = DatabaseManager.GetString ("dlg_netsearch_mssg4");
				this.btnCancel.Text = DatabaseManager.GetString ("dlg_cancel");
				this.btnStop.Text = DatabaseManager.GetString ("dlg_netsearch_stop_btn");
				// The bar starts empty, so a dialog shown before any address is scanned shows no
				// progress.
				this.progBarSearch.Value = 0;
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose (true);
				}	
			}	
		}	
 

		/// <summary>
		/// Called once per scanned address. Each call can add to both counts, and the three
		/// localized lines are redrawn with "[nn]" replaced by the current value.
		/// </summary>
		public void AddressSearched (int address, [MarshalAs(UnmanagedType.U1)] bool newStarterFound, [MarshalAs(UnmanagedType.U1)] bool existingStarterFound)
		{
			if (newStarterFound == true)
			{
				this.newStarterCnt = this.newStarterCnt + 1;
			} 
			if (existingStarterFound == true)
			{
				this.existingStarterCnt = this.existingStarterCnt + 1;
			} 
			// The first line shows the address just scanned, while the other two show the running
			// totals, each in place of "[nn]".
			this.lblMessage.Text = DatabaseManager.GetString ("dlg_netsearch_mssg1").Replace ("[nn]", address.ToString ());
			this.lblMessage2.Text = DatabaseManager.GetString ("dlg_netsearch_mssg2").Replace ("[nn]", this.newStarterCnt.ToString ());
			this.lblMessage3.Text = DatabaseManager.GetString ("dlg_netsearch_mssg3").Replace ("[nn]", this.existingStarterCnt.ToString ());
			// Scales the address to a percentage of 99. Address 99 gives 100 and address 50 gives
			// 50. An address above 99 would exceed the bar's default maximum of 100, and
			// ProgressBar then throws.
			this.progBarSearch.Value = ((address * 100) / 99);
		} 
 

		/// <summary>
		/// Disposes the designer's component container only when one exists; otherwise it does
		/// nothing.
		/// </summary>
		private void DisposeComponents ()
		{
			Container container = this.components;
			if (container != null)
			{
				container.Dispose ();
			}
		}


		[DebuggerNonUserCode()]
		protected override void Dispose ([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// The finally block makes sure the base form is released even if disposing the
				// components throws.
				try
				{
					this.DisposeComponents ();
				}
				finally
				{
					base.Dispose (true);
				}
			}	
			else
			{
				base.Dispose (false);
			}
		} 
 


		[DebuggerStepThrough()]
		private void InitializeComponent ()
		{
			this.btnCancel = new Button ();
			this.progBarSearch = new ProgressBar ();
			this.lblMessage = new Label ();
			this.grpBxResults = new GroupBox ();
			this.lblMessage3 = new Label ();
			this.lblMessage2 = new Label ();
			this.btnStop = new Button ();
			// Layout is suspended while the controls are set up and resumed at the end, so
			// positions are computed once rather than after each change.
			this.grpBxResults.SuspendLayout ();
			this.SuspendLayout ();
			// Stop sits left of Cancel at the same height, and both buttons are 90 by 23.
			this.btnCancel.Location = new Point (190, 127);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size (90, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler (this.btnCancel_Click);
			this.progBarSearch.Location = new Point (18, 74);
			this.progBarSearch.Name = "progBarSearch";
			this.progBarSearch.Size = new Size (320, 23);
			this.progBarSearch.TabIndex = 1;
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new Point (15, 20);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size (136, 13);
			this.lblMessage.TabIndex = 2;
			this.lblMessage.Text = "Searching - address x of 99";
			// The three labels and the progress bar belong to the group box, so their locations
			// are relative to it and not to the form.
			this.grpBxResults.Controls.Add (this.lblMessage3);
			this.grpBxResults.Controls.Add (this.lblMessage2);
			this.grpBxResults.Controls.Add (this.lblMessage);
			this.grpBxResults.Controls.Add (this.progBarSearch);
			this.grpBxResults.Location = new Point (9, 9);
			this.grpBxResults.Name = "grpBxResults";
			this.grpBxResults.Size = new Size (354, 112);
			this.grpBxResults.TabIndex = 3;
			this.grpBxResults.TabStop = false;
			this.grpBxResults.Text = "Search results";
			this.lblMessage3.AutoSize = true;
			this.lblMessage3.Location = new Point (66, 52);
			this.lblMessage3.Name = "lblMessage3";
			this.lblMessage3.Size = new Size (124, 13);
			this.lblMessage3.TabIndex = 4;
			this.lblMessage3.Text = "- 0 existing starters found";
			this.lblMessage2.AutoSize = true;
			this.lblMessage2.Location = new Point (66, 36);
			this.lblMessage2.Name = "lblMessage2";
			this.lblMessage2.Size = new Size (109, 13);
			this.lblMessage2.TabIndex = 3;
			this.lblMessage2.Text = "- 0 new starters found";
			this.btnStop.Location = new Point (94, 127);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new Size (90, 23);
			this.btnStop.TabIndex = 4;
			this.btnStop.Text = "&Stop";
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new EventHandler (this.btnStop_Click);
			this.AutoScaleDimensions = new SizeF (6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size (373, 162);
			base.Controls.Add (this.btnStop);
			base.Controls.Add (this.btnCancel);
			base.Controls.Add (this.grpBxResults);
			// A fixed dialog border with no maximize box keeps the layout at its designed size.
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.Name = "NetSearchDialog";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Net Search";
			this.grpBxResults.ResumeLayout (false);
			this.grpBxResults.PerformLayout ();
			this.ResumeLayout (false);
		} 
 

		private void btnCancel_Click (object sender, EventArgs e)
		{
			// When the form is shown with ShowDialog, Close hides it without disposing it, so the
			// caller can still read the counts afterwards.
			this.DialogResult = DialogResult.Cancel;
			this.Close ();
		} 
 

		private void btnStop_Click (object sender, EventArgs e)
		{
			// Abort lets the caller tell a stopped scan from a cancelled one.
			this.DialogResult = DialogResult.Abort;
			this.Close ();
		} 
 


		private Label lblMessage2; 
		private Label lblMessage3; 
		/// <summary>
		/// Incremented only in AddressSearched; read through NewStarterCount.
		/// </summary>
		private int newStarterCnt; 
		private Button btnStop; 
		/// <summary>
		/// Incremented only in AddressSearched; read through ExistingStarterCount.
		/// </summary>
		private int existingStarterCnt; 
		private Button btnCancel; 
		private ProgressBar progBarSearch; 
		private Label lblMessage; 
		private GroupBox grpBxResults; 
		private Container components; 
	}
} 

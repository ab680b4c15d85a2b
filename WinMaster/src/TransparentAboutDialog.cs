/*
 * Shows an about box whose look comes from a distributor record: a borderless form sized to its
 * splash image, with version, build and optional web link labels. The form draws its own
 * background. On the first paint it copies the screen area beneath it into a bitmap, then paints
 * that copy and the splash image on top. Where the image is transparent, the desktop seems to show
 * through. Clicking the link opens its address, and a scheme is added when it is missing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using WMDatabase;

namespace WinMaster
{
	/// <summary>
	/// About box drawn over a captured image of the screen beneath it.
	/// </summary>
	public class TransparentAboutDialog : System.Windows.Forms.Form
	{
		private DistributorRecord distributor;
		/// <summary>
		/// Stays false until the first OnPaint has taken the screen copy. After that the stored
		/// copy is reused.
		/// </summary>
		private bool screenCapture; 
		/// <summary>
		/// Holds the captured screen pixels and matches the client area in size, with 32-bit ARGB
		/// pixels.
		/// </summary>
		private System.Drawing.Bitmap bmpForm;
		private System.Drawing.Image BackImage;

		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblBuildNumber;
		private System.Windows.Forms.Label lblBuild;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.LinkLabel LinkWeb;
	
		public TransparentAboutDialog(DistributorRecord dr)
		{
			try
			{
				// Kept for ShowAssemblyInfo, which reads the application version string from it.
				distributor = dr;

				// Set style for transparency.
				this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
				this.AllowTransparency = false;
				this.ShowInTaskbar = false;
			
				// Set size, background image and place OK button
				try
				{ 
					BackImage = dr.SplashImage; 
				}
				catch(System.Exception ex)
				{
					MessageBox.Show(ex.Message);
				}

				this.BackgroundImage = BackImage;
				// Sizing the form to the splash image makes the image cover the whole client area.
				// The fixed control positions below are coordinates on that image.
				this.Size = new Size(BackImage.Width, BackImage.Height);
				this.btnOK = new System.Windows.Forms.Button();
				this.Controls.Add(this.btnOK);
				btnOK.Text = "OK";
				btnOK.Size = new Size(90,23);
				btnOK.Location = new Point(248, 266);
				btnOK.Click += new System.EventHandler(btnOK_Click);

				this.lblVersion = new System.Windows.Forms.Label();
				// Transparent label backgrounds let the painted image show around the text.
				lblVersion.BackColor = System.Drawing.Color.Transparent;
				this.Controls.Add(this.lblVersion);
				this.lblVersion.Location = new System.Drawing.Point(194, 194);
				this.lblVersion.AutoSize = true;

				this.lblBuildNumber = new System.Windows.Forms.Label();
				lblBuildNumber.BackColor = System.Drawing.Color.Transparent;
				this.Controls.Add(this.lblBuildNumber);
				this.lblBuildNumber.Location = new System.Drawing.Point(194, 216);
				this.lblBuildNumber.AutoSize = true;

				this.lblBuild = new System.Windows.Forms.Label();
				lblBuild.BackColor = System.Drawing.Color.Transparent;
				this.Controls.Add(this.lblBuild);
				this.lblBuild.Location = new System.Drawing.Point(194, 238);
				this.lblBuild.AutoSize = true;

				// Must run after the three labels exist, since it writes their Text.
				ShowAssemblyInfo();

                // The link is added only when the record has a non-empty web address. Its font
                // size, colours and position all come from the record.
                if (dr.Web.Length > 0)
                {
                    LinkWeb = new LinkLabel();
                    LinkWeb.BackColor = System.Drawing.Color.White;
                    float fontSize = dr.FontSizeLinkAboutDlg;
                    LinkWeb.Font = new Font("Microsoft Sans Serif", fontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    LinkWeb.AutoSize = true;
                    LinkWeb.Text = dr.Web;
                    LinkWeb.BackColor = dr.DialogLinkBackColour;
                    LinkWeb.LinkColor = dr.DialogLinkTextColour;
                    LinkWeb.Location = dr.WebLocationAboutDlg;
                    LinkWeb.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelWeb_LinkClicked);
                    this.Controls.Add(LinkWeb);
                }

				// Create a bitmap for capturing the image on screen displayed
				try
				{ bmpForm = new System.Drawing.Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb); }
				catch(System.Exception ex)
				{ MessageBox.Show(ex.Message); }
			
				// Set last, so the first OnPaint after the form appears performs the capture.
				screenCapture = false; // First time through we need a screen capture
			}
			catch
			{
				Dispose(true);
				throw;
			}
		}

		// Put a transparent overlay to capture the image below it.
		protected override void OnPaint(PaintEventArgs e)
		{
			// The capture happens once, so later repaints show the screen as it was at the first
			// paint, not what lies beneath now.
			if (screenCapture == false)
			{
				screenCapture = true;
				Graphics g = Graphics.FromImage(bmpForm);
				g.CopyFromScreen(this.RectangleToScreen(this.ClientRectangle).X,this.Location.Y,0,0,this.Size);
			}

			// Captured screen first, then the splash image over it, so transparent pixels in the
			// image reveal the copy.
			e.Graphics.DrawImage(bmpForm,0,0);

			// Prepare relative to the non transparent background
			if (BackImage != null)
			{
				// Draw background (done on top of transparent form )
				e.Graphics.DrawImage(BackImage, 0, 0, BackImage.Width, BackImage.Height);
			}
		}
		
		/// <summary>
		/// Left empty so that no back colour or BackgroundImage is filled in before OnPaint. All
		/// drawing happens in OnPaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		private void ShowAssemblyInfo()
		{
			Version ver = Assembly.GetExecutingAssembly().GetName().Version;
			// The build date is the assembly file's last write time, so copying or touching the
			// file changes what is shown.
			DateTime buildAge = System.IO.File.GetLastWriteTime(System.Reflection.Assembly.GetExecutingAssembly().Location);

			this.lblVersion.Text = DatabaseManager.ApplicationName + " " + distributor.ApplicationVersionString;
			this.lblBuildNumber.Text = DatabaseManager.GetString("dlg_about_buld_rev") + " " + ver.Revision;
			this.lblBuild.Text = DatabaseManager.GetString("dlg_about_date_time") + " " + buildAge;
		}

        private void linkLabelWeb_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            string strWeb = LinkWeb.Text;
            // TopMost is cleared before launching so this form does not stay above the page that
            // opens.
            TopMost = false;

            if (strWeb.StartsWith("http://") == false && strWeb.StartsWith("https://") == false)
                strWeb = "http://" + strWeb;

            if (strWeb.StartsWith("http://") || strWeb.StartsWith("https://"))
                Process.Start(strWeb);
        }
	}
}

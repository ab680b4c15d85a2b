/*
 * Builds a starter summary inside a panel supplied by the caller, adding a picture box and four
 * labels at fixed positions and painting a one-pixel border on that panel. SetStarterInfo stores
 * the image and record and calls LoadText, which fills the name, model, localized address and
 * motor connection labels. ClearPanel blanks the image and text but keeps the stored record, so a
 * later LoadText shows that starter again.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace WinMaster.UI
{
    public class StarterInfoPanel
    {
        Panel infoPanel;
        PictureBox pictBxStarterImage;

        /// <summary>
        /// Null until SetStarterInfo is called; while it is null LoadText does nothing, leaving the
        /// labels as they were.
        /// </summary>
        StarterRecord selectedStarter;

        Label lblStarterName;
        Label lblModel;
        Label lblAddress;
        Label lblMtrConnection;

        public StarterInfoPanel(Panel panel)
        {
            infoPanel = panel;
            // The border handler is attached to the caller's panel, so it runs whenever that panel
            // repaints.
            infoPanel.Paint += new PaintEventHandler(infoPanel_Paint);

            pictBxStarterImage = new PictureBox();
            infoPanel.Controls.Add(pictBxStarterImage);
            pictBxStarterImage.Width = 80;
            pictBxStarterImage.Height = 110;
            // The image box occupies the left column; the three detail labels start at x 90, just
            // to its right.
            pictBxStarterImage.Location = new Point(5, 25);

            lblStarterName = new Label();
            infoPanel.Controls.Add(lblStarterName);
            lblStarterName.Height = 23;
            // Spans the panel width measured now, leaving 2 pixels on each side; e.g. a 200-pixel
            // panel gives a 196-pixel label at x 2. The label does not follow later resizes.
            lblStarterName.Width = panel.Width - 4;
            lblStarterName.Location = new Point(2, 6);
            lblStarterName.BorderStyle = BorderStyle.None;
            lblStarterName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lblStarterName.ForeColor = Color.Black;
            lblStarterName.Font = new Font(lblStarterName.Font.Name, 10, FontStyle.Bold);

            lblModel = new Label();
            infoPanel.Controls.Add(lblModel);
            lblModel.Height = 23;
            lblModel.Width = 108;
            lblModel.Location = new Point(90, 36);
            lblModel.BorderStyle = BorderStyle.None;
            lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblModel.ForeColor = Color.Black;

            lblAddress = new Label();
            infoPanel.Controls.Add(lblAddress);
            lblAddress.Height = 23;
            lblAddress.Width = 108;
            lblAddress.Location = new Point(90, 56);
            lblAddress.BorderStyle = BorderStyle.None;
            lblAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblAddress.ForeColor = Color.Black;

            lblMtrConnection = new Label();
            infoPanel.Controls.Add(lblMtrConnection);
            lblMtrConnection.Height = 23;
            lblMtrConnection.Width = 112;
            lblMtrConnection.Location = new Point(90, 76);
            lblMtrConnection.BorderStyle = BorderStyle.None;
            lblMtrConnection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblMtrConnection.ForeColor = Color.Black;
        }

        public void SetStarterInfo(Image starterImage, StarterRecord starter)
        {
            pictBxStarterImage.Image = starterImage;
            this.selectedStarter = starter;

            LoadText();
        }

        public void ClearPanel()
        {
            this.pictBxStarterImage.Image = null;
            this.lblStarterName.Text = "";
            this.lblModel.Text = "";
            this.lblAddress.Text = "";
            this.lblMtrConnection.Text = "";
        }

        public void LoadText()
        {
            StarterRecord starter = this.selectedStarter;
          
            if (starter != null)
            {
                this.lblStarterName.Text = starter.StarterName;
                this.lblModel.Text = this.selectedStarter.Model.ModelName;

                int address = this.selectedStarter.StarterAddress;
                // The address text is the localized prefix, a space, then the number, e.g. the
                // prefix then " 4" for address 4.
                this.lblAddress.Text = DatabaseManager.GetString("starter_panel_address") + " " + address.ToString();

                // A six-wire starter is described as an inside-delta connection, any other as
                // in-line.
                if (this.selectedStarter.SixWireEnabled == true)
                {
                    this.lblMtrConnection.Text = DatabaseManager.GetString("global_inside_delta_con");
                }
                else
                {
                    this.lblMtrConnection.Text = DatabaseManager.GetString("global_inline_con");
                }
            }
        }

        private void infoPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen pen = new Pen(SystemColors.InactiveCaption, 1);

            // Width and height are reduced by one because DrawRectangle's outline covers one pixel
            // beyond the given size, which would fall outside the panel.
            g.DrawRectangle(pen, 0, 0, infoPanel.Width - 1, infoPanel.Height - 1);
        }

    }
}

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace WinMaster
{
    /// <summary>
    /// Class used for creating dialogue window for configuring network settings.
    /// </summary>
    public class NetworkSettingsDialog : Form
    {
        /// <summary>
        /// Kept so that a combo index maps back to the integer rate.
        /// </summary>
        private int[] baudRateList;     //Supported Baud rates
        private Button btnOk;           //Ok button
        private Button btnCancel;       //Cancel button


        /// <summary>
        /// NetworkSettingsDialog class constructor. Configures network settings dialogue window 
        /// </summary>
        /// <param name="serialPorts">Supported serial ports</param>
        /// <param name="baudRates">Supported baud rates</param>
        /// <param name="protocols">Supported protocols</param>
        public NetworkSettingsDialog(string[] serialPorts, int[] baudRates, List<string> protocols)
        {
            InitializeComponent();

            // serialPorts may be null, but baudRates and protocols must not be.
            if (serialPorts != null)
            {
                comboBoxPort.Items.AddRange(serialPorts);
            }
            baudRateList = baudRates;

            //Add the supported baud rates to the selection list
            int i = 0;
            // Items are added in array order, so a combo index equals the index into baudRateList.
            // SelectedBaudRate relies on this.
            if (0 < baudRates.Length)
            {
                do
                {
                    int currentBaudRate = baudRates[i];
                    comboBoxBaud.Items.Add(currentBaudRate.ToString());
                    i = i + 1;
                } while (i < baudRates.Length);
            }

            foreach (string proto in protocols)
            {
                comboBoxProtocol.Items.Add(proto);
            }

            // The item order must match the numeric values of WMComms.ParitySetting, because
            // SelectedParity casts the index directly and SetInitialParity uses the same indices 0
            // to 3.
            comboBoxParity.Items.Add("No Parity");
            comboBoxParity.Items.Add("Even");
            comboBoxParity.Items.Add("Odd");
            comboBoxParity.Items.Add("10 Bit");

            LoadText();
        }

        /// <summary>
        /// Method used to set the serial port setting on the gui.
        /// </summary>
        /// <param name="port">Serial port name</param>
        public void SetInitialPort(string port)
        {
            int i = 0;

            // A port that is not listed leaves the selection unchanged. If the name appears twice,
            // the last match wins.
            if (port != null)
            {
                foreach (Object serialPortItem in comboBoxPort.Items)
                {
                    if (serialPortItem.ToString() == port)
                    {
                        comboBoxPort.SelectedIndex = i;
                    }
                    i = i + 1;
                }
            }
        }

        /// <summary>
        /// Method used to set the serial port baud rate setting on the gui.
        /// </summary>
        /// <param name="baudRate">Serial port baud rate</param>
        public void SetInitialBaudRate(string baudRate)
        {
            int i = 0;

            foreach (Object baudRateItem in comboBoxBaud.Items)
            {
                // Matching compares text, so the string must be formatted exactly as int.ToString
                // formats it.
                if (baudRateItem.ToString() == baudRate)
                {
                    comboBoxBaud.SelectedIndex = i;
                }
                i = i + 1;
            }
        }

        /// <summary>
        /// Method used to set the serial port protocol settings on the GUI.
        /// </summary>
        /// <param name="protocol">Serial port protocol</param>
        public void SetInitialProtocol(string protocol)
        {
            int i = 0;

            foreach (Object protocolItem in comboBoxProtocol.Items)
            {
                if (protocolItem.ToString() == protocol)
                {
                    comboBoxProtocol.SelectedIndex = i;
                }
                i = i + 1;
            }

            // This literal must match the protocol entry exactly, as in the SelectedIndexChanged
            // handler.
            if (protocol == "AP Binary or AP ASCII")
            {
                comboBoxParity.Enabled = false;
            }
        }

        public void SetInitialParity(WMComms.ParitySetting parity)
        {
            switch (parity)
            {
                case WMComms.ParitySetting.None:
                    {
                        this.comboBoxParity.SelectedIndex = 0;  //No parity
                        break;
                    }
                case WMComms.ParitySetting.Even:
                    {
                        this.comboBoxParity.SelectedIndex = 1;
                        break;
                    }
                case WMComms.ParitySetting.Odd:
                    {
                        this.comboBoxParity.SelectedIndex = 2;
                        break;
                    }
                case WMComms.ParitySetting.TenBit:
                    {
                        this.comboBoxParity.SelectedIndex = 3;
                        break;
                    }
            }
        }

        /// <summary>
        /// Property used to retrieve the serial port name that has been seleccted on the GUI.
        /// </summary>
        /// <returns>Name of serial port selected</returns>
        public string SelectedPort
        {
            get
            {
                string port = null;
                if (comboBoxPort.SelectedIndex >= 0)
                {
                    port = comboBoxPort.Items[comboBoxPort.SelectedIndex].ToString();
                }
                return port;
            }
        }

        /// <summary>
        /// Property used to retrive the baud rate selected for the configuration GUI.
        /// </summary>
        /// <returns>Baud rate selected</returns>
        public int SelectedBaudRate
        {
            get
            {
                // 0 means no rate is selected.
                int baudRate = 0;

                if (comboBoxBaud.SelectedIndex >= 0)
                {
                    baudRate = baudRateList[comboBoxBaud.SelectedIndex];
                }

                return baudRate;
            }
        }

        /// <summary>
        /// Property used to retrieve the currently selected serial port protocol.
        /// </summary>
        /// <returns>Current protocol</returns>
        public String SelectedProtocol
        {
            get 
            {
                String protocol = null;

                if (comboBoxProtocol.SelectedIndex >= 0)
                {
                    protocol = comboBoxProtocol.Items[comboBoxProtocol.SelectedIndex].ToString();
                }

                return protocol; 
            }
        }

        public WMComms.ParitySetting SelectedParity
        {
            get
            {
                // With nothing selected, the index -1 is cast to a value that ParitySetting may
                // not define.
                return (WMComms.ParitySetting)this.comboBoxParity.SelectedIndex;
            }

        }
        

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpBxSettings = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.comboBoxProtocol = new System.Windows.Forms.ComboBox();
            this.comboBoxBaud = new System.Windows.Forms.ComboBox();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.lblSerialPort = new System.Windows.Forms.Label();
            this.grpBxSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(140, 192);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "&Apply";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(236, 192);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpBxSettings
            // 
            this.grpBxSettings.Controls.Add(this.label1);
            this.grpBxSettings.Controls.Add(this.comboBoxParity);
            this.grpBxSettings.Controls.Add(this.comboBoxProtocol);
            this.grpBxSettings.Controls.Add(this.comboBoxBaud);
            this.grpBxSettings.Controls.Add(this.comboBoxPort);
            this.grpBxSettings.Controls.Add(this.lblProtocol);
            this.grpBxSettings.Controls.Add(this.lblBaudRate);
            this.grpBxSettings.Controls.Add(this.lblSerialPort);
            this.grpBxSettings.Location = new System.Drawing.Point(12, 12);
            this.grpBxSettings.Name = "grpBxSettings";
            this.grpBxSettings.Size = new System.Drawing.Size(314, 162);
            this.grpBxSettings.TabIndex = 2;
            this.grpBxSettings.TabStop = false;
            this.grpBxSettings.Text = "Settings";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(117, 130);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Parity:";
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.FormattingEnabled = true;
            this.comboBoxParity.Location = new System.Drawing.Point(159, 127);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(140, 21);
            this.comboBoxParity.TabIndex = 6;
            // 
            // comboBoxProtocol
            // 
            this.comboBoxProtocol.FormattingEnabled = true;
            this.comboBoxProtocol.Location = new System.Drawing.Point(159, 93);
            this.comboBoxProtocol.Name = "comboBoxProtocol";
            this.comboBoxProtocol.Size = new System.Drawing.Size(140, 21);
            this.comboBoxProtocol.TabIndex = 5;
            this.comboBoxProtocol.SelectedIndexChanged += new System.EventHandler(this.comboBoxProtocol_SelectedIndexChanged);
            // 
            // comboBoxBaud
            // 
            this.comboBoxBaud.FormattingEnabled = true;
            this.comboBoxBaud.Location = new System.Drawing.Point(159, 58);
            this.comboBoxBaud.Name = "comboBoxBaud";
            this.comboBoxBaud.Size = new System.Drawing.Size(140, 21);
            this.comboBoxBaud.TabIndex = 4;
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(159, 23);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(140, 21);
            this.comboBoxPort.TabIndex = 3;
            // 
            // lblProtocol
            // 
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Location = new System.Drawing.Point(104, 96);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Size = new System.Drawing.Size(49, 13);
            this.lblProtocol.TabIndex = 2;
            this.lblProtocol.Text = "Protocol:";
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(95, 61);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(61, 13);
            this.lblBaudRate.TabIndex = 1;
            this.lblBaudRate.Text = "Baud Rate:";
            // 
            // lblSerialPort
            // 
            this.lblSerialPort.AutoSize = true;
            this.lblSerialPort.Location = new System.Drawing.Point(98, 26);
            this.lblSerialPort.Name = "lblSerialPort";
            this.lblSerialPort.Size = new System.Drawing.Size(58, 13);
            this.lblSerialPort.TabIndex = 0;
            this.lblSerialPort.Text = "Serial Port:";
            // 
            // NetworkSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(338, 224);
            this.Controls.Add(this.grpBxSettings);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NetworkSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network Settings";
            this.grpBxSettings.ResumeLayout(false);
            this.grpBxSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Event handler for Cancel button click
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Event handler for Apply button click
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // DialogResult is set before Close so that ShowDialog returns it.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Configures the GUI based of protocol chosen, some protocols do not work with certain baud rates
        /// </summary>
        private void comboBoxProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            //AP Binary and ASCII use the first baud rate and no parity selection, so disable these options if AP is selected
            if (this.comboBoxProtocol.Items[this.comboBoxProtocol.SelectedIndex].ToString() == "AP Binary or AP ASCII")
            {
                this.comboBoxParity.Enabled = false;
                // Requires at least one baud rate; an empty list makes this assignment throw.
                this.comboBoxBaud.SelectedIndex = 0;
                this.comboBoxBaud.Enabled = false;
            }
            else
            {
                this.comboBoxParity.Enabled = true;
                this.comboBoxBaud.Enabled = true;
            }
        }

        /// <summary>
        /// Method used to load text for the current language culture and position the labels beside their combo boxes
        /// </summary>
        private void LoadText()
        {
            this.Text = DatabaseManager.GetString("dlg_net_settings_title");
            this.grpBxSettings.Text = DatabaseManager.GetString("dlg_net_settings_header");

            //Serial Port
            this.lblSerialPort.Text = DatabaseManager.GetString("dlg_net_settings_serial_port");

            //Set minimum X coordinate relative to the width of the label required for Serial port
            this.lblSerialPort.Location =
                new Point(this.comboBoxPort.Location.X - 6 - this.lblSerialPort.Width, this.lblSerialPort.Location.Y);


            //Baud Rate
            this.lblBaudRate.Text = DatabaseManager.GetString("dlg_net_settings_baud_rate");

            //Set minimum X coordinate relative to the width of the label required for Baud Rate
            this.lblBaudRate.Location =
                new Point(this.comboBoxBaud.Location.X - 6 - this.lblBaudRate.Width, this.lblBaudRate.Location.Y);


            //Protocol
            this.lblProtocol.Text = DatabaseManager.GetString("dlg_net_settings_protocol");

            //Set minimum X coordinate relative to the width of the label required for Protocol
            this.lblProtocol.Location =
                new Point(this.comboBoxProtocol.Location.X - 6 - this.lblProtocol.Width, this.lblProtocol.Location.Y);


            //Parity
            this.label1.Text = DatabaseManager.GetString("dlg_net_settings_parity");
            // Each label is right-aligned 6 pixels left of its combo, using the AutoSize width
            // after the text is set. For example, a combo at x 159 and a label 58 wide put the
            // label at x 95.
            this.label1.Location =
                new Point(this.comboBoxParity.Location.X - 6 - this.label1.Width, this.label1.Location.Y);

            //Buttons
            this.btnOk.Text = DatabaseManager.GetString("dlg_apply");
            this.btnCancel.Text = DatabaseManager.GetString("dlg_cancel");
        }
        #region Variables

        private GroupBox grpBxSettings;
        private Label lblProtocol;
        private Label lblBaudRate;
        private Label lblSerialPort;
        private ComboBox comboBoxProtocol;
        private ComboBox comboBoxBaud;
        private ComboBox comboBoxPort;
        private System.ComponentModel.Container components = null;

        #endregion

        #region Other Methods

        /// <summary>
        /// components stays null in this form; the disposing branch just guards it before base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    // Base form disposal
                    base.Dispose(disposing);
                }
            }
            else
            {
                // Base form disposal
                base.Dispose(disposing);
            }

        }

        private Label label1;
        private ComboBox comboBoxParity;

        #endregion
    }

}

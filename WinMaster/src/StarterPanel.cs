/*
 * Builds and drives an on-screen starter front panel from a StarterPanelRecord: background,
 * optional logo, a gradient display of text labels, picture buttons, LEDs and their captions, all
 * laid out in the constructor in a fixed order. SetStarter fills the identity labels, and
 * SetStarterState or SetExtendedStarterState turn a StarterStatus into LED settings and a
 * localised caption, skipping repeats of the last state. Every command button passes through
 * CheckControlAccess, which under MonitorOnly shows a locked caption for a second and otherwise
 * raises PanelCommandHandler with the command and the starter's address. The fields
 * lastDisplayedState, timeoutMessageActive and lastDisplayStateText are shared by the state
 * methods, the access check and the timer tick so that a caption arriving during the locked
 * message is restored afterwards. The lock button toggles StarterSecurity, whose event then swaps
 * the lock image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using WMComms;
using WMDatabase;
using WinMaster.Security;

namespace WinMaster
{
	/// <summary>
	/// Update a starter panel.
	/// </summary>
	public class StarterPanel : FlickerFreePanel
	{
		/// <summary>
		/// Parameterless notification signature used by the button-press delegate fields below.
		/// </summary>
		public delegate void ButtonPressNotify();
		/// <summary>
		/// Signature raised by the command button handlers, carrying which command was pressed and
		/// the address of the starter shown by this panel.
		/// </summary>
		public delegate void PanelCommandDelegate(PanelCommands command, int address);

		// Events
		public PanelCommandDelegate PanelCommandHandler;
		public ButtonPressNotify StartPressed;
		public ButtonPressNotify StopPressed;
		public ButtonPressNotify ResetPressed;
		public ButtonPressNotify QStopPressed;
		public ButtonPressNotify TripPressed;

		// Private members
		private Timer messageTimeoutTmr;
		/// <summary>
		/// Caption to put back into lblState when the locked message times out; while that message
		/// is up, new state captions are parked here instead of being shown.
		/// </summary>
		private string lastDisplayStateText;
		/// <summary>
		/// True from a refused click until MessageTimeout_Tick runs; while set, state captions must
		/// not overwrite lblState.
		/// </summary>
		private bool timeoutMessageActive;
		private StarterPanelRecord starterPanelRecord;
		/// <summary>
		/// Starter currently shown, set by SetStarter; it is null until then, and LoadText and the
		/// click handlers read it.
		/// </summary>
		private StarterRecord starterRcrd;
		private StarterSecurity starterSecurity;
		private System.Windows.Forms.Panel panelDisplayBackground;
		/// <summary>
		/// Last state passed to SetStarterState, used to skip repeated states; the constructor
		/// starts it at Offline.
		/// </summary>
		private StarterStatus lastDisplayedState;

		// LED's
		private LEDControl PowerLED;
		/// <summary>
		/// Each LED field is only assigned when the panel record has that LED with both images, and
		/// the LED properties below dereference these fields directly, so the record has to supply
		/// every LED that the state methods switch.
		/// </summary>
		private LEDControl RestartDelayLED;
		private LEDControl StartingLED;
		private LEDControl RunLED;
		private LEDControl StoppingLED;
		private LEDControl TrippedLED;
		
        // Labels
		private System.Windows.Forms.Label lblLEDPower;
		private System.Windows.Forms.Label lblLEDRestartDelay;
		private System.Windows.Forms.Label lblLEDStarting;
		private System.Windows.Forms.Label lblLEDRunning;
		private System.Windows.Forms.Label lblLEDStopping;
		private System.Windows.Forms.Label lblLEDTripped;

		// Labels
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblGroup;
		private System.Windows.Forms.Label lblGroupText;
		private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label lblAddressText;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.Label lblProtocolText;
		private System.Windows.Forms.Label lblModel;
		private System.Windows.Forms.Label lblModelText;
		private System.Windows.Forms.Label lblMtrConnection;
		private System.Windows.Forms.Label lblMtrConnectionText;
		private System.Windows.Forms.Label lblCommsVersion;
		private System.Windows.Forms.Label lblCommsVersTxt;
		private System.Windows.Forms.Label lblState;
		private System.Windows.Forms.Label lblTemp;
		private System.Windows.Forms.Label lblTempText;
		private System.Windows.Forms.Label lblUnits;
		private System.Windows.Forms.Label lblReading;
		private System.Windows.Forms.Label panelMenuLabel;
		private System.Windows.Forms.Label lblWarning;
		private System.Windows.Forms.Label lblPhaseRotation;
		private System.Windows.Forms.ToolStripMenuItem invertDisplayMenuItem;
		private System.Windows.Forms.Panel ParentPanel;

		// Buttons
		private PictureButton lockUnlockButton;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public StarterPanel(StarterPanelRecord spr, StarterSecurity security) : base()
		{
			// Any failure while building disposes the partly built panel and rethrows the same
			// exception.
			try
			{
				starterPanelRecord = spr;
				starterSecurity = security;
				// Subscribing here lets the lock button image follow access-level changes made
				// anywhere through StarterSecurity.
				starterSecurity.StarterSecurityEvent +=new WinMaster.Security.StarterSecurity.StarterSecurityEventHandler(OnStarterSecurityUpdate);

				// Kept hidden while child controls are created and positioned, then shown once the
				// layout is complete.
				Visible = false;

				// Initialise form
				BackColor = Color.Transparent;
				Dock = DockStyle.Fill;
				Location = new Point(0, 0);
				Size = new Size(620, 470);

				// Setup panel
				LoadPanelBackground();
				ShowLogo();
				BuildDisplay();		// build display first to get colour scheme;
				// Buttons have to exist before ShowAccessLevel runs at the end of the constructor,
				// because it sets images on lockUnlockButton.
				BuildButtons();
				BuildLEDs();
				BuildLEDLabels();

				ResumeLayout();

				Visible = true;

				messageTimeoutTmr = null;
				timeoutMessageActive = false;

				// Because this starts at Offline, a first SetStarterState(Offline) call changes
				// nothing: the LEDs keep their built state and only lastDisplayStateText is
				// refreshed.
				lastDisplayedState = StarterStatus.Offline;

				// Shows the lock or unlock image for the access level in force at creation; this
				// uses lockUnlockButton, so the record's LockedButton entry is needed for these
				// access levels.
				ShowAccessLevel(starterSecurity.AccessLevel);
			}
			catch
			{
				// Dispose(true) releases the controls already added before the original exception
				// propagates.
				Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Load/reload captions, etc...
		/// </summary>
		public void LoadText()
		{
			// load motor connection
			if (starterRcrd != null)
			{
				// Skipped before SetStarter has been called, so the connection label then keeps
				// its empty text.
				if (starterRcrd.SixWireEnabled)
				{
					MotorConnection = DatabaseManager.GetString("global_inside_delta_con");
				}
				else
				{
					MotorConnection = DatabaseManager.GetString("global_inline_con");
				}
			}

			// load display labels
			lblGroupText.Text = DatabaseManager.GetString("starter_panel_group");
			// Values sit just right of their AutoSize captions: X = caption X + caption width, so
			// a caption at X 2 that is 48 wide puts lblGroup at 50, whatever the length of the
			// translated text.
			lblGroup.Location = new Point(lblGroupText.Width + lblGroupText.Location.X, lblGroup.Location.Y);

			lblAddressText.Text = DatabaseManager.GetString("starter_panel_address");
			// Captions on the right half are right-aligned against their value instead: X = value
			// X - caption width, so a value at 340 and a caption 60 wide place the caption at 280.
			lblAddressText.Location = new Point(lblAddress.Location.X - lblAddressText.Width, lblAddressText.Location.Y);

			lblProtocolText.Text = DatabaseManager.GetString("starter_panel_protocol");
			lblProtocolText.Location = new Point(lblProtocol.Location.X - lblProtocolText.Width, lblProtocolText.Location.Y);

			lblModelText.Text = DatabaseManager.GetString("starter_panel_model");
			lblModel.Location = new Point(lblModelText.Width + lblModelText.Location.X, lblModel.Location.Y);

			lblMtrConnectionText.Text = DatabaseManager.GetString("starter_panel_connection");
			lblMtrConnection.Location = new Point(lblMtrConnectionText.Width + lblMtrConnectionText.Location.X, lblMtrConnection.Location.Y);

			lblCommsVersTxt.Text = DatabaseManager.GetString("starter_panel_comms_version");
			lblCommsVersTxt.Location = new Point(lblCommsVersion.Location.X - lblCommsVersTxt.Width, lblCommsVersTxt.Location.Y);

			lblTempText.Text = DatabaseManager.GetString("starter_panel_temperature");
			lblTemp.Location = new Point(lblTempText.Width + lblTempText.Location.X, lblTemp.Location.Y);

			// load labels
			lblLEDPower.Text = DatabaseManager.GetString("starter_panel_power");
			lblLEDRestartDelay.Text = DatabaseManager.GetString("starter_state_restart_delay");
			lblLEDStarting.Text = DatabaseManager.GetString("starter_state_starting");
			lblLEDRunning.Text = DatabaseManager.GetString("starter_state_running");
			lblLEDStopping.Text = DatabaseManager.GetString("starter_state_stopping");
			lblLEDTripped.Text = DatabaseManager.GetString("starter_state_tripped");
			// Only the text is reloaded; the label's visibility is left as PanelMenuLabelVisible
			// last set it.
			panelMenuLabel.Text = DatabaseManager.GetString("starter_panel_rightclick_mssg");
		}

		/// <summary>
		/// Initialise panel with starter details.
		/// </summary>
		/// <param name="starter">Starter to show.</param>
		/// <param name="groupName">Group starter is part of.</param>
		public void SetStarter(StarterRecord starter, string groupName)
		{
			// Stored for LoadText and for the address that the click handlers send with each
			// command.
			starterRcrd = starter;
			Group = groupName;
			StarterName = starter.StarterName;
			Address = starter.StarterAddress.ToString();
			// Cleared so a version shown for a previous starter does not remain on screen.
			CommsVersion = "";

			if (starter.SixWireEnabled)
			{
				MotorConnection = DatabaseManager.GetString("global_inside_delta_con");
			}
			else
			{
				MotorConnection = DatabaseManager.GetString("global_inline_con");
			}

			// With no model on the record, lblModel keeps whatever text it already had.
			if (starter.Model != null)
			{
				Model = starter.Model.ModelName; 
			}
		}
		
		/// <summary>
		/// Update state LED's and caption.
		/// </summary>
		/// <param name="state">Current starter state.</param>
		public void SetStarterState(StarterStatus state)
		{
			// Repeated calls with the same state do no LED work; only the caption bookkeeping at
			// the end runs.
			if (lastDisplayedState != state)
			{
				// Starts as the offline caption, so any case that does not set its own text shows
				// the offline string.
				string sText = DatabaseManager.GetString("starter_state_offline");

				switch (state)
				{
					case StarterStatus.Offline:
						sText = DatabaseManager.GetString("starter_state_offline");
						PowerLEDOn = false;
						StartLEDFlashing = false;
						StartLEDOn = false;
						StoppingLEDFlashing = false;
						StoppingLEDOn = false;
						TrippedLEDOn = false;
						RestartDelayLEDOn = false;
						RestartDelayLEDFlashing = false;
						RunLEDOn = false;
						Temperature = "";
						Current = "";
						CommsVersion = "";
						break;

					// These states leave the LEDs untouched, but they still become
					// lastDisplayedState and the caption falls back to the offline text set above.
					case StarterStatus.Scanning:
					case StarterStatus.Unknown:
						// ignored
						break;

					case StarterStatus.Ready:
						if (lastDisplayedState != StarterStatus.Ready)
						{
							sText = DatabaseManager.GetString("starter_state_ready");
							PowerLEDOn = true;
							StartLEDFlashing = false;
							StartLEDOn = false;
							StoppingLEDFlashing = false;
							StoppingLEDOn = false;
							TrippedLEDOn = false;
							RestartDelayLEDOn = false;
							RestartDelayLEDFlashing = false;
							RunLEDOn = false;
						}
						break;

					// The trip LED is not changed here, so a trip indication stays lit into a new
					// start.
					case StarterStatus.Starting:
					case StarterStatus.QuickStarting:
						PowerLEDOn = true;
						sText = DatabaseManager.GetString("starter_state_starting");
						RestartDelayLEDOn = false;
						StartLEDFlashing = true;
						StoppingLEDFlashing = false;
						StoppingLEDOn = false;
						RunLEDOn = false;
						break;

					case StarterStatus.Running:
					case StarterStatus.JogForward:
					case StarterStatus.JogReverse:
						PowerLEDOn = true;
						// The three running-type states share the same LED pattern and differ only
						// in caption.
						if (state == StarterStatus.JogForward)
						{
							sText = DatabaseManager.GetString("starter_state_jog_forward");
						}
						else if (state == StarterStatus.JogReverse)
						{
							sText = DatabaseManager.GetString("starter_state_jog_reverse");
						}
						else
						{
							sText = DatabaseManager.GetString("starter_state_running");
						}
						
						StartLEDFlashing = false;
						StartLEDOn = false;
						RunLEDOn = true;
						RestartDelayLEDOn = false;
						RestartDelayLEDFlashing = false;
						break;

					// Only the stopping LED flashes; its steady-on state is left as it was.
					case StarterStatus.Stopping:
						PowerLEDOn = true;
						sText = DatabaseManager.GetString("starter_state_stopping");
						RestartDelayLEDOn = false;
						RestartDelayLEDFlashing = false;
						RunLEDOn = false;
						StoppingLEDFlashing = true;
						StartLEDFlashing = false;
						StartLEDOn = false;
						break;

					// The only case that turns the trip LED on steady and clears the stopping
					// LED's on state.
					case StarterStatus.Tripped:
						PowerLEDOn = true;
						sText = DatabaseManager.GetString("starter_state_tripped");
						StartLEDFlashing = false;
						StartLEDOn = false;
						RestartDelayLEDOn = false;
						RestartDelayLEDFlashing = false;
						TrippedLEDOn = true;
						StoppingLEDFlashing = false;
						StartLEDFlashing = false;
						RunLEDOn = false;
						StoppingLEDFlashing = false;
						StoppingLEDOn = false;
						break;

					// Only power and trip LEDs are set; the other LEDs keep whatever the previous
					// state left them showing.
					case StarterStatus.Programming:
						PowerLEDOn = true;
						TrippedLEDFlashing = false;
						TrippedLEDOn = false;
						sText = DatabaseManager.GetString("starter_state_programming");
						break;

                    case StarterStatus.RestartDelay:
                        sText = DatabaseManager.GetString("starter_state_restart_delay");
                        // Clearing the flag sends this caption straight to lblState and into
                        // lastDisplayStateText below, so a still-running locked-message timer
                        // later restores this same caption.
                        timeoutMessageActive = false;
                        PowerLEDOn = true;
						StartLEDFlashing = false;
						StartLEDOn = false;
						StoppingLEDFlashing = false;
						StoppingLEDOn = false;
						TrippedLEDOn = false;
						RestartDelayLEDFlashing = true;
						RunLEDOn = false;
                        break;
				}

				// Updated before the caption is written so SetExtendedStarterState and ShowWarning
				// see the new state.
				lastDisplayedState = state;
				
				// While the locked message occupies lblState, the new caption is stored for
				// MessageTimeout_Tick to restore rather than being shown now.
				if (!timeoutMessageActive)
				{
					StarterState = sText;
				}
				else
				{
					lastDisplayStateText = sText;
				}
			}
			// This runs whether or not the state changed, unless the locked message is showing,
			// so it holds the state caption as it stands now.
			if (!timeoutMessageActive)
			{
				lastDisplayStateText = StarterState;
			}
		}

		/// <summary>
		/// Adds warning text to the display and causes the trip LED to flash.
		/// </summary>
		/// <param name="warningText">Text of warning.</param>
		public void ShowWarning(string warningText)
		{
			// In the tripped state the trip LED is left steady on instead of flashing for a
			// warning.
			if (lastDisplayedState != StarterStatus.Tripped)
			{
				TrippedLEDFlashing = true;
			}

			// The warning text is prefixed with the localised warning word and a colon and space.
			lblWarning.Text = DatabaseManager.GetString("starter_warning") + ": " + warningText;
		}

		/// <summary>
		/// Clears warning text and stops flashing the trip LED.
		/// </summary>
		public void ClearWarning()
		{
			lblWarning.Text = "";
			// Stopping the flash does not by itself decide the LED's steady state, so a tripped
			// starter gets its steady trip LED put back.
			TrippedLEDFlashing = false;

			if (lastDisplayedState == StarterStatus.Tripped)
			{
				TrippedLEDOn = true;
			}
		}

		/// <summary>
		/// Update state LED's and caption along with extended state descriptions.
		/// </summary>
		/// <param name="state">Current starter state.</param>
		public void SetExtendedStarterState(StarterStatus state, string stateText)
		{
			// Normal states should be handled first
			if (!timeoutMessageActive)
			{
				// The whole update, including the state change, is dropped while the locked
				// message is showing, and lastDisplayedState is then left alone, so the next call
				// with that state is applied in full. A call with an unchanged state but new
				// stateText changes nothing; otherwise SetStarterState writes the base caption
				// first and stateText is appended as "caption - stateText".
				if (lastDisplayedState != state)
				{
					// work out correct state
					SetStarterState(state);

					// add extended state descriptions
					StarterState = StarterState + " - " + stateText;

					// remember latest state
					lastDisplayedState = state;
				}
			}
		}

		#region Properties
		/// <summary>
		/// Return starter being control by this panel.
		/// </summary>
		public StarterRecord ActiveStarter
		{
			// Null until SetStarter has been called.
			get
			{
				return starterRcrd;
			}
		}

		/// <summary>
		/// Write-only setters in this region push text straight into their display labels; nothing
		/// is cached.
		/// </summary>
		public string Current
		{
			set
			{
				lblReading.Text = value;
			}
		}

		public string StarterName
		{
			set
			{
				lblName.Text = value;
			}
		}

		public string Group
		{
			set
			{
				lblGroup.Text = value;
			}
		}

		public string Address
		{
			set
			{
				lblAddress.Text = value;
			}
		}

		public string Temperature
		{
			set
			{
				lblTemp.Text = value;
			}
		}

		public string StarterState
		{
			set
			{
				lblState.Text = value;
			}

			// Reads back lblState, which is how the current caption is saved before the locked
			// message replaces it.
			get
			{
				return lblState.Text;
			}
		}

		public string MotorConnection
		{
			set
			{
				lblMtrConnection.Text = value;
			}
		}

		public string Protocol
		{
			set
			{
				lblProtocol.Text = value;
			}
		}

		public string Model
		{
			set
			{
				lblModel.Text = value;
			}
		}

		public string CommsVersion
		{
			set
			{
				lblCommsVersion.Text = value;
			}
		}

		/// <summary>
		/// LED setters forward to the LEDControl fields and assume those controls exist.
		/// </summary>
		public bool PowerLEDOn
		{
			set
			{
				PowerLED.LEDOn = value;
			}
		}


		public bool RestartDelayLEDOn
		{
			set
			{
				RestartDelayLED.LEDOn = value;
			}
		}
		
		public bool RestartDelayLEDFlashing
		{
			set
			{
				RestartDelayLED.LEDFlashing = value;
			}
			[return:MarshalAs(UnmanagedType.U1)]
			get
			{
				return RestartDelayLED.LEDFlashing;
			}
		}


		public bool StartLEDOn
		{
			set
			{
				StartingLED.LEDOn = value;
			}
		}

		public bool StartLEDFlashing
		{
			set
			{
				StartingLED.LEDFlashing = value;
			}
			[return:MarshalAs(UnmanagedType.U1)]
			get
			{
				return StartingLED.LEDFlashing;
			}
		}

		public bool RunLEDOn
		{
			set
			{
				RunLED.LEDOn = value;
			}
		}

		public bool StoppingLEDOn
		{
			set
			{
				StoppingLED.LEDOn = value;
			}
		}

		public bool StoppingLEDFlashing
		{
			set
			{
				StoppingLED.LEDFlashing = value;
			}
		}

		public bool TrippedLEDOn
		{
			set
			{
				TrippedLED.LEDOn = value;
			}
		}

		public bool TrippedLEDFlashing
		{
			set
			{
				TrippedLED.LEDFlashing = value;
			}
		}

		/// <summary>
		/// The right-click hint is created hidden, so callers use this to show it.
		/// </summary>
		public bool PanelMenuLabelVisible
		{
			set
			{
				panelMenuLabel.Visible = value;
			}
		}
		#endregion


		/// <summary>
		/// Load background image for panel.
		/// </summary>
		private void LoadPanelBackground()
		{
			// Without a panel image the panel keeps its transparent background colour.
			if (starterPanelRecord.PanelImage != null)
			{
				BackgroundImage = starterPanelRecord.PanelImage;
			}
		}

		/// <summary>
		/// Display starter logo.
		/// </summary>
		private void ShowLogo()
		{
			// A logo is only added when the record has one with an active image; it gets its own
			// panel sized to that image at the record's position.
			if (starterPanelRecord.Logo != null)
			{
				if (starterPanelRecord.Logo.ActiveImage != null)
				{
					FlickerFreePanel logoPnl = new FlickerFreePanel();
					logoPnl.Size = starterPanelRecord.Logo.ActiveImage.Size;
					logoPnl.Location = starterPanelRecord.Logo.ImagePosition;
					logoPnl.BackgroundImage = starterPanelRecord.Logo.ActiveImage;
					Controls.Add(logoPnl);
				}
			}
		}

		/// <summary>
		/// Construct the displays grouped in one panel.
		/// </summary>
		private void BuildDisplay()
		{
			// labels
			lblName = new System.Windows.Forms.Label();
			lblName.BackColor = Color.Transparent;
			// The name uses the largest bold font on the display and spans its full 370 pixel
			// width, centred.
			lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 19F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblName.ForeColor = starterPanelRecord.DisplayTextColour;
			lblName.Location = new System.Drawing.Point(1, 1);
			lblName.Size = new System.Drawing.Size(370, 33);
			lblName.Text = "";
			lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			
			lblGroupText = new System.Windows.Forms.Label();
			lblGroupText.BackColor = Color.Transparent;
			lblGroupText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblGroupText.ForeColor = starterPanelRecord.DisplayTextColour;
			lblGroupText.Location = new System.Drawing.Point(2, 34);
			lblGroupText.AutoSize = true;
			// Caption labels get their localised text at build time; LoadText reloads the text and
			// recomputes the positions later.
			lblGroupText.Text = DatabaseManager.GetString("starter_panel_group");
			lblGroupText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblGroup = new System.Windows.Forms.Label();
			lblGroup.BackColor = Color.Transparent;
			lblGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblGroup.ForeColor = starterPanelRecord.DisplayTextColour;
			lblGroup.Location = new System.Drawing.Point(50, 34);
			lblGroup.AutoSize = true;
			lblGroup.Text = "";
			lblGroup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			lblAddressText = new System.Windows.Forms.Label();
			lblAddressText.BackColor = Color.Transparent;
			lblAddressText.Text = DatabaseManager.GetString("starter_panel_address");
			lblAddressText.AutoSize = true;
			lblAddressText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblAddressText.ForeColor = starterPanelRecord.DisplayTextColour;
			lblAddressText.Location = new System.Drawing.Point(280, 34);
			lblAddressText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblAddress = new System.Windows.Forms.Label();
			lblAddress.BackColor = Color.Transparent;
			lblAddress.Text = "";
			lblAddress.AutoSize = true;
			lblAddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblAddress.ForeColor = starterPanelRecord.DisplayTextColour;
			lblAddress.Location = new System.Drawing.Point(340, 34);
			lblAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblProtocolText = new System.Windows.Forms.Label();
			lblProtocolText.BackColor = Color.Transparent;
			lblProtocolText.Text = DatabaseManager.GetString("starter_panel_protocol");
			lblProtocolText.AutoSize = true;
			lblProtocolText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblProtocolText.ForeColor = starterPanelRecord.DisplayTextColour;
			lblProtocolText.Location = new System.Drawing.Point(186, 161);
			lblProtocolText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblProtocol = new System.Windows.Forms.Label();
			lblProtocol.BackColor = Color.Transparent;
			lblProtocol.Text = "";
			lblProtocol.AutoSize = true;
			lblProtocol.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblProtocol.ForeColor = starterPanelRecord.DisplayTextColour;
			lblProtocol.Location = new System.Drawing.Point(280, 161);
			lblProtocol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblModelText = new System.Windows.Forms.Label();
			lblModelText.BackColor = Color.Transparent;
			lblModelText.Text = DatabaseManager.GetString("starter_panel_model");
			lblModelText.AutoSize = true;
			lblModelText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblModelText.ForeColor = starterPanelRecord.DisplayTextColour;
			lblModelText.Location = new System.Drawing.Point(2, 161);
			lblModelText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblModel = new System.Windows.Forms.Label();
			lblModel.BackColor = Color.Transparent;
			lblModel.Text = "";
			lblModel.AutoSize = true;
			lblModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblModel.ForeColor = starterPanelRecord.DisplayTextColour;
			lblModel.Location = new System.Drawing.Point(50, 161);
			lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblMtrConnectionText = new System.Windows.Forms.Label();
			lblMtrConnectionText.BackColor = Color.Transparent;
			lblMtrConnectionText.Text = DatabaseManager.GetString("starter_panel_connection");
			lblMtrConnectionText.AutoSize = true;
			lblMtrConnectionText.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblMtrConnectionText.ForeColor = starterPanelRecord.DisplayTextColour;
			lblMtrConnectionText.Location = new System.Drawing.Point(2, 182);
			lblMtrConnectionText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			lblMtrConnection = new System.Windows.Forms.Label();
			lblMtrConnection.BackColor = Color.Transparent;
			lblMtrConnection.Text = "";
			lblMtrConnection.AutoSize = true;
			lblMtrConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblMtrConnection.ForeColor = starterPanelRecord.DisplayTextColour;
			lblMtrConnection.Location = new System.Drawing.Point(84, 182);
			lblMtrConnection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblCommsVersTxt = new System.Windows.Forms.Label();
			lblCommsVersTxt.BackColor = Color.Transparent;
			lblCommsVersTxt.Text = DatabaseManager.GetString("starter_panel_comms_version");
			lblCommsVersTxt.AutoSize = true;
			lblCommsVersTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblCommsVersTxt.ForeColor = starterPanelRecord.DisplayTextColour;
			lblCommsVersTxt.Location = new System.Drawing.Point(186, 182);
			lblCommsVersTxt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			
			lblCommsVersion = new System.Windows.Forms.Label();
			lblCommsVersion.BackColor = Color.Transparent;
			lblCommsVersion.Text = "";
			lblCommsVersion.AutoSize = true;
			lblCommsVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblCommsVersion.ForeColor = starterPanelRecord.DisplayTextColour;
			lblCommsVersion.Location = new System.Drawing.Point(340, 182);
			lblCommsVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			lblState = new System.Windows.Forms.Label();
			lblState.BackColor = Color.Transparent;
			lblState.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblState.ForeColor = starterPanelRecord.DisplayTextColour;
			lblState.Location = new System.Drawing.Point(2, 65);
			lblState.AutoSize = true;
			lblState.TabStop = false;
			lblState.Text = "";
			lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			lblTempText = new System.Windows.Forms.Label();
			lblTempText.BackColor = Color.Transparent;
			lblTempText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblTempText.ForeColor = starterPanelRecord.DisplayTextColour;
			lblTempText.Location = new System.Drawing.Point(2, 122);
			lblTempText.AutoSize = true;
			lblTempText.TabStop = false;
			lblTempText.Text = DatabaseManager.GetString("starter_panel_temperature");
			lblTempText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			lblTemp = new System.Windows.Forms.Label();
			lblTemp.BackColor = Color.Transparent;
			lblTemp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblTemp.ForeColor = starterPanelRecord.DisplayTextColour;
			lblTemp.Location = new System.Drawing.Point(104, 123);
			lblTemp.AutoSize = true;
			lblTemp.TabStop = false;
			lblTemp.Text = "";
			lblTemp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			lblWarning = new System.Windows.Forms.Label();
			lblWarning.BackColor = Color.Transparent;
			lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblWarning.ForeColor = starterPanelRecord.DisplayTextColour;
			lblWarning.Location = new System.Drawing.Point(2, 94);
			lblWarning.Name = "lblWarning";
			lblWarning.AutoSize = true;
			lblWarning.TabStop = false;
			lblWarning.Text = "";
			lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			lblReading = new System.Windows.Forms.Label();
			lblReading.BackColor = Color.Transparent;
			lblReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 32F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblReading.ForeColor = starterPanelRecord.DisplayTextColour;
			lblReading.Location = new System.Drawing.Point(202, 79);
			lblReading.Padding = new System.Windows.Forms.Padding(0);
			lblReading.Size = new System.Drawing.Size(145, 50);
			lblReading.TabStop = false;
			// The reading starts at "0.0" until the Current property is set, and the units label
			// is fixed to "A".
			lblReading.Text = "0.0";
			lblReading.Margin = new System.Windows.Forms.Padding(1);
			lblReading.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			
			lblUnits = new System.Windows.Forms.Label();
			lblUnits.BackColor = Color.Transparent;
			lblUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			lblUnits.ForeColor = starterPanelRecord.DisplayTextColour;
			lblUnits.Location = new System.Drawing.Point(338, 92);
			lblUnits.Padding = new System.Windows.Forms.Padding(0);
			lblUnits.Size = new System.Drawing.Size(30, 34);
			lblUnits.TabStop = false;
			lblUnits.Text = "A";
			lblUnits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			panelDisplayBackground = new System.Windows.Forms.Panel();
			// This colour is painted over by Display_Paint, which fills the same 370 by 210 area
			// with a gradient.
			panelDisplayBackground.BackColor = Color.YellowGreen;
			panelDisplayBackground.Controls.Add(lblName);
			panelDisplayBackground.Controls.Add(lblGroup);
			panelDisplayBackground.Controls.Add(lblGroupText);
			panelDisplayBackground.Controls.Add(lblAddress);
			panelDisplayBackground.Controls.Add(lblAddressText);
			panelDisplayBackground.Controls.Add(lblUnits);
			panelDisplayBackground.Controls.Add(this.lblState);
			panelDisplayBackground.Controls.Add(this.lblWarning);
			panelDisplayBackground.Controls.Add(lblReading);
			panelDisplayBackground.Controls.Add(this.lblTemp);
			panelDisplayBackground.Controls.Add(this.lblTempText);
			panelDisplayBackground.Controls.Add(this.lblModel);
			panelDisplayBackground.Controls.Add(this.lblModelText);
			panelDisplayBackground.Controls.Add(this.lblMtrConnection);
			panelDisplayBackground.Controls.Add(this.lblMtrConnectionText);
			panelDisplayBackground.Controls.Add(this.lblProtocol);
			panelDisplayBackground.Controls.Add(this.lblProtocolText);
			panelDisplayBackground.Controls.Add(this.lblCommsVersion);
			panelDisplayBackground.Controls.Add(this.lblCommsVersTxt);
			// The gradient and divider lines are drawn on each paint of the display panel, behind
			// its transparent labels.
			panelDisplayBackground.Paint += new PaintEventHandler(Display_Paint);
			panelDisplayBackground.Location = new System.Drawing.Point(9, 9);
			panelDisplayBackground.Size = new System.Drawing.Size(370, 210);
			panelDisplayBackground.TabStop = false;			

			// The position set a few lines above is replaced here, so the record's display
			// position decides where the display sits.
			panelDisplayBackground.Location = starterPanelRecord.DisplayPos;
			Controls.Add(panelDisplayBackground);
		}

		/// <summary>
		/// Construct panel buttons.
		/// </summary>
		private void BuildButtons()
		{
			// Each button is only built when the record contains it; the returned button is used
			// directly, so each present entry needs both images.
			if (starterPanelRecord.StartButton != null)
			{
				PictureButton starterStartButton = BuildButton(starterPanelRecord.StartButton);
				starterStartButton.Click += new EventHandler(Start_Click);
			}

			if (starterPanelRecord.StopButton != null)
			{
				PictureButton starterStopButton = BuildButton(starterPanelRecord.StopButton);
				starterStopButton.Click += new EventHandler(Stop_Click);
			}

			if (starterPanelRecord.ResetButton != null)
			{
				PictureButton starterResetButton = BuildButton(starterPanelRecord.ResetButton);
				starterResetButton.Click += new EventHandler(Reset_Click);
			}

			if (starterPanelRecord.QStopButton != null)
			{
				PictureButton starterQStopButton = BuildButton(starterPanelRecord.QStopButton);
				starterQStopButton.Click += new EventHandler(QStop_Click);
			}

			if (starterPanelRecord.TripButton != null)
			{
				PictureButton starterTripButton = BuildButton(starterPanelRecord.TripButton);
				starterTripButton.Click += new EventHandler(Trip_Click);
			}

			if (starterPanelRecord.LockedButton != null)
			{
				// Kept in a field, unlike the other buttons, so ShowAccessLevel can swap its lock
				// and unlock images later.
				lockUnlockButton = BuildButton(starterPanelRecord.LockedButton);
				lockUnlockButton.Click += new EventHandler(Lock_Click);
			}
		}

		/// <summary>
		/// Construct panel LED's.
		/// </summary>
		private void BuildLEDs()
		{
			if (starterPanelRecord.PowerLED != null)
			{
				PowerLED = BuildLED(starterPanelRecord.PowerLED);
			}

			if (starterPanelRecord.RestartDelayLED != null)
			{
				RestartDelayLED = BuildLED(starterPanelRecord.RestartDelayLED);
			}

			if (starterPanelRecord.StartingLED != null)
			{
				StartingLED = BuildLED(starterPanelRecord.StartingLED);
			}

			if (starterPanelRecord.RunningLED != null)
			{
				RunLED = BuildLED(starterPanelRecord.RunningLED);
			}

			if (starterPanelRecord.StoppingLED != null)
			{
				StoppingLED = BuildLED(starterPanelRecord.StoppingLED);
			}

			if (starterPanelRecord.TrippedLED != null)
			{
				TrippedLED = BuildLED(starterPanelRecord.TrippedLED);
				// The trip LED alone gets its own flash timing; the other LEDs keep LEDControl's
				// default.
				TrippedLED.SetFlashTimes(300, 700);
			}
		}
		
		/// <summary>
		/// Construct panel labels badged by the LED's.
		/// </summary>
		private void BuildLEDLabels()
		{
			// All LED captions and the menu hint share the record's label font and colour.
			Font font = starterPanelRecord.LabelFont;
			Color color = starterPanelRecord.LabelFontColour;

			// Power label
			Point loc = starterPanelRecord.PowerLEDLabelPos;
			lblLEDPower = new Label();
			BuildLEDLabel(lblLEDPower, DatabaseManager.GetString("starter_panel_power"), loc, font, color);

			// restart delay label
			color = starterPanelRecord.LabelFontColour;
			loc = starterPanelRecord.RestartDelayLEDLabelPos;
			lblLEDRestartDelay = new Label();
			BuildLEDLabel(lblLEDRestartDelay, DatabaseManager.GetString("starter_state_restart_delay"), loc, font, color);

			// start label
			color = starterPanelRecord.LabelFontColour;
			loc = starterPanelRecord.StartingLEDLabelPos;
			lblLEDStarting = new Label();
			BuildLEDLabel(lblLEDStarting, DatabaseManager.GetString("starter_state_starting"), loc, font, color);

			// running label
			color = starterPanelRecord.LabelFontColour;
			loc = starterPanelRecord.RunningLEDLabelPos;
			lblLEDRunning = new Label();
			BuildLEDLabel(lblLEDRunning, DatabaseManager.GetString("starter_state_running"), loc, font, color);

			// stop label
			color = starterPanelRecord.LabelFontColour;
			loc = starterPanelRecord.StoppingLEDLabelPos;
			lblLEDStopping = new Label();
			BuildLEDLabel(lblLEDStopping, DatabaseManager.GetString("starter_state_stopping"), loc, font, color);

			// trip Label
			color = starterPanelRecord.LabelFontColour;
			loc = starterPanelRecord.TrippedLEDLabelPos;
			lblLEDTripped = new Label();
			BuildLEDLabel(lblLEDTripped, DatabaseManager.GetString("starter_state_tripped"), loc, font, color);

			// Panel menu message
			loc = new Point(15, 440);

			// The hint is placed at a fixed position near the bottom of the panel rather than at a
			// record position.
			color = starterPanelRecord.LabelFontColour;
			panelMenuLabel = new Label();
			BuildLEDLabel(panelMenuLabel, DatabaseManager.GetString("starter_panel_rightclick_mssg"), loc, font, color);
			// Hidden until a caller sets PanelMenuLabelVisible.
			panelMenuLabel.Hide();
		}

		/// <summary>
		/// Returns true except under MonitorOnly, where it refuses the command, shows the locked
		/// caption on the display for one timer interval and also passes the same text to
		/// WinMasterMessage.ShowWarning.
		/// </summary>
		private bool CheckControlAccess()
		{
			bool result = true;
			if (starterSecurity.AccessLevel == StarterAccess.MonitorOnly)
			{
				result = false;

				// The caption is only saved on the first refusal; a second click during the
				// message would otherwise save the locked text itself as the caption to restore.
				if (!timeoutMessageActive)
				{
					lastDisplayStateText = StarterState;
				}
				timeoutMessageActive = true;
				StarterState = DatabaseManager.GetString("mb_starter_control_locked");
				// The timer is created once and its Tick handler attached once, so repeated
				// refusals do not add duplicate handlers.
				if (messageTimeoutTmr == null)
				{
					messageTimeoutTmr = new Timer();
					messageTimeoutTmr.Tick+=new EventHandler(MessageTimeout_Tick);
				}	

				// The interval is set in milliseconds, so the locked message stays for about one
				// second.
				messageTimeoutTmr.Interval = 1000;
				messageTimeoutTmr.Start();
				WinMasterMessage.ShowWarning(DatabaseManager.GetString("mb_starter_control_locked"));
			}
			return result;
		}

		private void Display_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// draw display background
			Rectangle backgndRect = new Rectangle(0, 0, 370, 210);
			// Vertical gradient from the record's top colour to its bottom colour over the same
			// fixed 370 by 210 size as the display panel.
			Brush backgndBrush = new LinearGradientBrush(backgndRect, starterPanelRecord.DisplayColourTop, starterPanelRecord.DisplayColourBottom, LinearGradientMode.Vertical);
			e.Graphics.FillRectangle(backgndBrush, backgndRect);

			// draw lines
			Pen drawPen = new Pen(starterPanelRecord.DisplayTextColour); 
			// The lines at y 58 and 152 separate the header rows (name, group, address) from the
			// middle rows (state, warning, reading, temperature) and those from the footer rows at
			// 161 and 182.
			e.Graphics.DrawLine(drawPen, 4, 58, 365, 58);
			e.Graphics.DrawLine(drawPen, 4, 152, 365, 152);
		}

		/// <summary>
		/// Build panel button.
		/// </summary>
		/// <param name="panelButton">Contains button details.</param>
		/// <returns>Button.</returns>
		private PictureButton BuildButton(PanelImageRecord panelButton)
		{
			// Returns null unless the record has both a default and an active image.
			PictureButton picBtn = null;
			if (panelButton.ActiveImage != null)
			{
				if (panelButton.DefaultImage != null)
				{
					picBtn = new PictureButton();
					// Setting Parent adds the button to this panel's controls; its size comes from
					// the default image.
					picBtn.Parent = this;
					picBtn.Bounds = new Rectangle(panelButton.ImagePosition.X, panelButton.ImagePosition.Y, panelButton.DefaultImage.Width, panelButton.DefaultImage.Height);
					picBtn.BackgroundImage = panelButton.DefaultImage;
					picBtn.PressedImage = panelButton.ActiveImage;
				}
			}
			return picBtn;
		}

		/// <summary>
		/// Build panel LED.
		/// </summary>
		/// <param name="panelLED">Contains LED details.</param>
		/// <returns>LED.</returns>
		private LEDControl BuildLED(PanelImageRecord panelLED)
		{
			// Like BuildButton, returns null unless both images exist; the LED starts not flashing
			// and is sized to its default image.
			LEDControl led = null;
			if (panelLED.ActiveImage != null)
			{
				if (panelLED.DefaultImage != null)
				{
					led = new LEDControl(panelLED.ActiveImage, panelLED.DefaultImage, panelLED.DefaultImage.Size);
					led.LEDFlashing = false;
					led.Location = panelLED.ImagePosition;
					Controls.Add(led);
				}
			}
			return led;
		}

		/// <summary>
		/// Builds a panel label.
		/// </summary>
		/// <param name="lbl">Label to format.</param>
		/// <param name="labelText">Text for lable.</param>
		/// <param name="location">Position of lable.</param>
		/// <param name="font">LEDs font.</param>
		/// <param name="color">Colour of text.</param>
		/// <returns>Formatted lable.</returns>
		private Label BuildLEDLabel(Label lbl, string labelText, Point location, Font font, Color color)
		{
			// The label is added to the panel before it is styled, and the same instance is
			// returned.
			Controls.Add(lbl);
			lbl.AutoSize = true;
			lbl.Font = font;
			lbl.ForeColor = color;
			lbl.BackColor = Color.Transparent;
			lbl.Location = location;
			lbl.AutoSize = true;
			lbl.TabStop = false;
			lbl.Text = labelText;
			return lbl;
		}

		private void MessageTimeout_Tick(object sender, EventArgs e)
		{
			// Stopped at once so the timer fires only once per refusal.
			messageTimeoutTmr.Stop();

			// Puts back the saved caption, which includes any state caption that arrived while the
			// locked message was showing.
			StarterState = lastDisplayStateText;

			timeoutMessageActive = false;
		}

		private void ShowAccessLevel(StarterAccess accessLevel)
		{
			// Access levels other than the three handled here leave the button image unchanged.
			if (accessLevel == StarterAccess.MonitorOnly)
			{
				// set lock button
				lockUnlockButton.BackgroundImage = starterPanelRecord.LockedButton.DefaultImage;
				lockUnlockButton.PressedImage = starterPanelRecord.LockedButton.ActiveImage;
				lockUnlockButton.Refresh();
			}
			else if ((accessLevel == StarterAccess.FullControl) || (accessLevel == StarterAccess.ControlOnce))
			{
				// set unlock button
				lockUnlockButton.BackgroundImage = starterPanelRecord.UnLockedButton.DefaultImage;
				lockUnlockButton.PressedImage = starterPanelRecord.UnLockedButton.ActiveImage;
				lockUnlockButton.Refresh();
			}
		}
		#region Button events
		private void Start_Click(object sender, EventArgs e)
		{
			// Commands go out only when access allows and a handler is attached; the address is
			// read from starterRcrd, so SetStarter must have been called before buttons are
			// clicked.
			if (CheckControlAccess())
			{
				if (PanelCommandHandler != null)
				{
					PanelCommandHandler(PanelCommands.Start, starterRcrd.StarterAddress);
				}
			}
		}

		private void Stop_Click(object sender, EventArgs e)
		{
			// Same gate and address source as Start_Click, sending the stop command.
			if (CheckControlAccess())
			{
				if (PanelCommandHandler != null)
				{
					PanelCommandHandler(PanelCommands.Stop, starterRcrd.StarterAddress);
				}
			}
		}

		private void Reset_Click(object sender, EventArgs e)
		{
			// Same gate and address source as Start_Click, sending the reset command.
			if (CheckControlAccess())
			{
				if (PanelCommandHandler != null)
				{
					PanelCommandHandler(PanelCommands.Reset, starterRcrd.StarterAddress);
				}
			}
		}

		private void QStop_Click(object sender, EventArgs e)
		{
			// Same gate and address source as Start_Click, sending the quick-stop command.
			if (CheckControlAccess())
			{
				if (PanelCommandHandler != null)
				{
					PanelCommandHandler(PanelCommands.QuickStop, starterRcrd.StarterAddress);
				}
			}
		}

		private void Trip_Click(object sender, EventArgs e)
		{
			// Same gate and address source as Start_Click, sending the trip command.
			if (CheckControlAccess())
			{
				if (PanelCommandHandler != null)
				{
					PanelCommandHandler(PanelCommands.Trip, starterRcrd.StarterAddress);
				}
			}
		}

		private void Lock_Click(object sender, EventArgs e)
		{
			// Toggles access: MonitorOnly asks to unlock and any other level locks; the button
			// image is not changed here but through the security event.
			if (starterSecurity.AccessLevel == StarterAccess.MonitorOnly)
			{
				starterSecurity.UnlockStarter();
			}
			else
			{
				starterSecurity.LockStarter();
			}
		}
		#endregion

		#region Starter security events
		private void OnStarterSecurityUpdate(object sender, StarterSecurityEventArgs e)
		{
			// Runs on StarterSecurityEvent, so every access change made through StarterSecurity
			// updates the lock button image.
			ShowAccessLevel(e.NewAccessLevel);
		}
		#endregion
	}
}

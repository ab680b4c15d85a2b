/*
 * Carries out an alarm's reaction when it fires: an always-on-top message window, an optional
 * flashing effect, a sound and an external process. It also tracks the alarm through the states
 * Off, Active and Dismissed. ActivateAlarm acts only from Off. Closing the window or pressing its
 * button calls DismissAlarm, which stops the flashing and the sound. ResetAlarm returns to Off and
 * tears down the window and the sound. The output settings are serialized, while the window,
 * label, timer and alarm name are rebuilt at run time.
 */
using System;
using System.Text;
using System.Diagnostics;
using WinMaster.Database;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace WinMaster.Alarms
{
    [Serializable()]
    public class AlarmOutput
    {
        private bool showWindow;
        private bool flashWindow;
        private bool playSound;
        private string soundFilePath;
        private bool loopSound;
        private bool runCommandLine;
        private string commandLineProcess;
        private string commandLineArguments;
        private string alarmMessage;
        private Color windowTextColour;
        private Color windowBackgroundColour;
        private Font windowFont;

        /// <summary>
        /// Off is the only state from which ActivateAlarm runs. Active is the only state
        /// DismissAlarm changes.
        /// </summary>
        private AlarmOutputState outputState;
        /// <summary>
        /// Set by TestAlarm so that dismissing a test goes straight back to Off instead of
        /// Dismissed.
        /// </summary>
        private bool testActive;
        private AlarmTriggerType triggerType;
        
        /// <summary>
        /// Because this field is not serialized, it is null after deserialization until
        /// ActivateAlarm runs. Both dismiss and reset check for null before logging.
        /// </summary>
        [NonSerialized()]
        private string alarmName;
        [NonSerialized()]
        private Label lblMessage;
        [NonSerialized()]
        private Form alarmWindow;
        [NonSerialized()]
        private Timer windowFlashTimer;

        public AlarmOutput(AlarmTriggerType alarmTriggerType)
        {
            outputState = AlarmOutputState.Off;
            alarmName = null;
            testActive = false;
            triggerType = alarmTriggerType;
        }

        public void ActivateAlarm(string pAlarmName)
        {
            // If the alarm is Active or Dismissed, the call does nothing, so a trigger that stays
            // true does not open extra windows or restart the sound.
            if (outputState == AlarmOutputState.Off)
            {
                if (showWindow == true)
                {
                    ShowAlarmWindow();
                }

                if (playSound == true)
                {
                    PlayAlarmSound();
                }

                if (runCommandLine == true)
                {
                    RunCommandLineApp();
                }

                // Update alarm status.
                alarmName = pAlarmName;
                StatusLog.LogStatus(alarmName + " " + DatabaseManager.GetString("log_alarm_activated"));
                outputState = AlarmOutputState.Active;
            }
        }

        public void TestAlarm(string pAlarmName)
        {
            // The flag stays set until a dismissal while Active clears it.
            testActive = true;
            ActivateAlarm(pAlarmName);
        }

        public void ResetAlarm()
        {
            // Reset alarm - turn off lights and sounds. 
            if (outputState != AlarmOutputState.Off)
            {
                // The state is set to Off before the window is closed below. The window's Closed
                // event then calls DismissAlarm, which finds the state Off and does nothing.
                outputState = AlarmOutputState.Off;

                if (alarmName != null)
                {
                    StatusLog.LogStatus(alarmName + " " + DatabaseManager.GetString("log_alarm_reset"));
                }
            }

            // Make sure alarm window is closed (it may have been closed, but reset can be called 
            // with out an output state change until sensors are reset.
            if (windowFlashTimer != null)
            {
                windowFlashTimer.Stop();
            }

            if (alarmWindow != null)
            {
                alarmWindow.Close();
            }

            if (playSound == true)
            {
                IntPtr Lv = new IntPtr(0);
                // Playing a null sound with the purge flag stops the sound started by
                // PlayAlarmSound, including a looping one.
                NativeMethods.PlaySound(null, Lv, PlaySoundFlags.SND_PURGE);
            }
        }

        public bool ShowWindow
        {
            get {return this.showWindow;}
            set {this.showWindow = value;}
        }
        
        public bool FlashWindow
        {
            get { return flashWindow; }
            set { this.flashWindow = value; }
        }

        public bool PlaySound
        {
            get { return this.playSound; }
            set { this.playSound = value; }
        }
        public string SoundFilePath
        {
            get { return this.soundFilePath; }
            set { this.soundFilePath = value; }
        }
        public bool LoopSound
        {
            get { return this.loopSound; }
            set { this.loopSound = value; }
        }
        
        public bool RunCommandLine
        {
            get { return this.runCommandLine; }
            set { this.runCommandLine = value; }
        }
        public string CommandLineProcess
        {
            get { return this.commandLineProcess; }
            set { this.commandLineProcess = value; }
        }
        public string CommandLineArguments
        {
            get { return this.commandLineArguments; }
            set { this.commandLineArguments = value; }
        }

        public string AlarmMessage
        {
            get { return this.alarmMessage; }
            set { this.alarmMessage = value; }
        }
        public Color WindowTextColour
        {
            get { return this.windowTextColour; }
            set { this.windowTextColour = value; }
        }
        public Color WindowBackgroundColour
        {
            get { return this.windowBackgroundColour; }
            set { this.windowBackgroundColour = value; }
        }
        public Font WindowFont
        {
            get { return this.windowFont; }
            set { this.windowFont = value; }
        }
        public AlarmOutputState OutputState
        {
            get { return outputState; }
        }

        private void ShowAlarmWindow()
        {

            // Create new alarm message window.
            alarmWindow = new Form();
            alarmWindow.StartPosition = FormStartPosition.CenterScreen;
            alarmWindow.MaximizeBox = false;
            alarmWindow.ShowInTaskbar = true;
            alarmWindow.ShowIcon = true;
            alarmWindow.FormBorderStyle = FormBorderStyle.FixedSingle;
            alarmWindow.Size = new Size(400, 200);
            // The background and text colours come from the serialized settings, and the flash
            // timer later swaps them.
            alarmWindow.BackColor = windowBackgroundColour;
            alarmWindow.Text = DatabaseManager.GetString("dlg_alarm_active_title");
            // Any close, whether by the user, the dismiss button or ResetAlarm, goes through
            // OnAlarmWindowClosed and so through DismissAlarm.
            alarmWindow.Closed += new EventHandler(OnAlarmWindowClosed);
            alarmWindow.Icon = MainForm.GetWinMasterIcon();
            alarmWindow.TopMost = true;  // Make sure it's in the top most window.

            // Create the label and set message.
            lblMessage = new Label();
            lblMessage.AutoSize = true;
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            lblMessage.BackColor = windowBackgroundColour;
            lblMessage.ForeColor = windowTextColour;
            lblMessage.Font = windowFont;
            lblMessage.Padding = new Padding(20);
            lblMessage.Text = alarmMessage;
            lblMessage.Refresh();

            // The width is set again after the label is added and the form refreshed, so the form
            // takes the label's auto-sized width as measured at that point.
            alarmWindow.Width = lblMessage.Width;
            alarmWindow.Controls.Add(lblMessage);
            alarmWindow.Refresh();

            alarmWindow.Width = lblMessage.Width;
            int selfWidth = lblMessage.Width / 2;
            int xDiv = alarmWindow.Width / 2 - selfWidth;
            // The height is still 200 from the Size set above. The label's top is therefore 200/2
            // - 60 = 40.
            int yDiv = alarmWindow.Height / 2 - 60;
            lblMessage.Location = new Point(xDiv, yDiv );

            // Create and position dismiss button.
            Button dismissBtn = new Button();
            dismissBtn.Size = new Size(100, 23);
            dismissBtn.Text = DatabaseManager.GetString("dlg_alarm_active_dismiss_btn");
            int xButtonDiv = alarmWindow.Width / 2 - dismissBtn.Width / 2;
            // With height 200 and a 23-pixel button, the button's top is 200 - 45 - 23 = 132. It
            // is centred horizontally by taking half its 100-pixel width off the form's centre.
            int yButtonDiv = alarmWindow.Height + (-45 - dismissBtn.Height);
            dismissBtn.Location = new Point(xButtonDiv, yButtonDiv);
            dismissBtn.UseVisualStyleBackColor = true;
            dismissBtn.Click += new EventHandler(OnDissmissBtnClick);
            alarmWindow.Controls.Add(dismissBtn);

            // Create the timer to flash the window.
            if (flashWindow == true)
            {
                windowFlashTimer = new Timer();
                // Each 700 ms tick swaps the colours, so a full flash cycle back to the original
                // colours takes 1400 ms.
                windowFlashTimer.Interval = 700;
                windowFlashTimer.Tick += new EventHandler(OnWindowFlashTimerTick);
                windowFlashTimer.Enabled = true;
                windowFlashTimer.Start();
            }

            // Display to user.
            alarmWindow.Show();

        }
        
        private void PlayAlarmSound()
        {
            // SND_ASYNC returns at once so the UI thread is not blocked. With SND_LOOP the sound
            // repeats until DismissAlarm or ResetAlarm purges it.
            if (loopSound == true)
            {
                IntPtr Lv = new IntPtr(0);
                NativeMethods.PlaySound(soundFilePath, Lv, PlaySoundFlags.SND_LOOP | PlaySoundFlags.SND_ASYNC);
                
            }
            else
            {
                IntPtr Lv = new IntPtr(0);
                NativeMethods.PlaySound(soundFilePath, Lv, PlaySoundFlags.SND_ASYNC);
            }
        }

        private void RunCommandLineApp()
        {
            try
            {
                // With no process set, neither branch runs and nothing is started. Null arguments
                // start the process without arguments.
                if (commandLineProcess != null && commandLineArguments == null)
                {
                    Process.Start(commandLineProcess);
                }
                else if (commandLineProcess != null && commandLineArguments != null)
                {
                    string cmndArgs = commandLineArguments;
                    Process.Start(commandLineProcess, cmndArgs);
                }
            }
            catch (Exception e)
            {
                StatusLog.LogStatus(DatabaseManager.GetString("log_cmnd_line_error") + " - " + e.Message);
            }
        }

        private void DismissAlarm()
        {
            if (outputState != AlarmOutputState.Off)
            {
                // Only a move out of Active changes the state and is logged. A second call, for
                // example the Closed event after the button click, only repeats the stop steps
                // below.
                if (outputState == AlarmOutputState.Active)
                {
                    // Change status to dismissed, turn light to off.
                    if (testActive ==  true)
                    {
                        // if this is a dismissed test, then don't complete the entire sequence.  Immediately turn 
                        // light and sound off.
                        testActive = false;
                        outputState = AlarmOutputState.Off;
                    }
                    else if (triggerType == AlarmTriggerType.NetworkError)
                    {
                        // If this is a network error alarm - just exit alarm.
                        outputState = AlarmOutputState.Off;
                    }
                    else
                    {
                        // Dismissed keeps ActivateAlarm from firing again until ResetAlarm sets
                        // the state back to Off.
                        outputState = AlarmOutputState.Dismissed;
                    }

                    if (alarmName != null)
                    {
                        StatusLog.LogStatus(alarmName + " " + DatabaseManager.GetString("log_alarm_dismissed"));
                    }
                }

                // Stop alarm activities.
                if (windowFlashTimer != null)
                {
                    windowFlashTimer.Stop();
                }

                if (playSound == true)
                {
                    IntPtr Lv = new IntPtr(0);
                    NativeMethods.PlaySound(null, Lv, PlaySoundFlags.SND_PURGE);
                }
            }
        }

        private void OnDissmissBtnClick(object sender, EventArgs e)
        {

            // The alarm is dismissed before the window closes. The close then raises Closed, whose
            // DismissAlarm call finds the state already changed and only stops the timer and sound
            // again.
            DismissAlarm();

            if (alarmWindow != null)
            {
                alarmWindow.Close();
            }

        }

        private void OnAlarmWindowClosed(object sender, EventArgs e)
        {
            DismissAlarm();
        }

        private void OnWindowFlashTimerTick(object sender, EventArgs e)
        {
            // Ticks can still arrive after the window is closed if the timer has not been stopped.
            // They are only ignored when no window has ever been created.
            if (alarmWindow != null)
            {
                Color labelBackgroundTemp = lblMessage.BackColor;
                Color labelTextTemp = lblMessage.ForeColor;

                lblMessage.BackColor = labelTextTemp;
                lblMessage.ForeColor = labelBackgroundTemp;

                // The window background follows the label's new background so the whole window
                // appears to flash.
                alarmWindow.BackColor = lblMessage.BackColor;
            }
        }

    }
}

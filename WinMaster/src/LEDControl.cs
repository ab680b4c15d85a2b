using System;
using System.Drawing;
using System.Windows.Forms;

namespace WinMaster
{
    /// <summary>
    /// Class used to implement LED controls.
    /// </summary>
    public class LEDControl : PictureBox
    {
        private bool LedFlashing;         //Flag indicates LED flashing is required
        private bool LedFlashState;       //Flag indicates current LED state during flashing
        private int LEDFlashOnTime;       //On time during LED flashing
        private int LEDFlashOffTime;      //Off time during LED flashing
        private Timer FlashTimer;         //System timer
        private Image LEDOnImage;         //Image of LED in on state
        private Image LEDOffImage;        //Image of LED in off state    

        /// <summary>
        /// Constructor for LEDControl class, all fields are set and the background image set to off
        /// </summary>
        /// <param name="imgLEDOn">Image of LED in on state</param>
        /// <param name="imgLEDOff">Image of LED in off state</param>
        /// <param name="LEDSize">Control size</param>
        public LEDControl(Image imgLEDOn, Image imgLEDOff, Size LEDSize)
        {
            // The images are held by reference and swapped in as BackgroundImage; this control
            // never disposes them.
            LEDOnImage = imgLEDOn;
            LEDOffImage = imgLEDOff;
            
            //Set size of control
            this.Size = LEDSize;

            //Set control double-buffered to reduce paint flicker
            this.DoubleBuffered = true;

            //Initial condition is LED off
            this.BackgroundImage = imgLEDOff;
            
            //Ensure LED not flashing
            LEDFlashing = false;

            //Set default flash times
            LEDFlashOnTime = 700; //Milliseconds
            // The default on and off times give a one-second flash cycle.
            LEDFlashOffTime = 300; //Milliseconds
            LedFlashState = false;
        }

        /// <summary>
        /// Function used to set flash timings for control
        /// </summary>
        /// <param name="FlashOnTime">Time in milliseconds to display on LED when flashing</param>
        /// <param name="FlashOffTime">Time in milliseconds to display off LED when flashing</param>
        public void SetFlashTimes(int FlashOnTime, int FlashOffTime)
        {
            // The timer picks up new times only when a tick next assigns Interval, so a running
            // flash keeps its current interval until then. Timer rejects an Interval below 1, so
            // both values must be positive before flashing starts.
            LEDFlashOnTime = FlashOnTime;
            LEDFlashOffTime = FlashOffTime;
        }

        /// <summary>
        /// LED control property used to indicate LED state. If false the Off Image is displayed, true displays On Image
        /// </summary>
        public bool LEDOn
        {
            set
            {
                if (value == true)
                {
                    // While flashing, the next timer tick replaces whatever image is set here.
                    this.BackgroundImage = LEDOnImage;
                }
                else
                {
                    this.BackgroundImage = LEDOffImage;
                }
            }
        }

        /// <summary>
        /// LED control property used to indicate LED flashing. If set to true the LED flashes continuously between the Off and On Image
        /// states.
        /// </summary>
        public bool LEDFlashing
        {
            set
            {
                // The timer is created on the first set, which the constructor triggers by
                // assigning false, so the Tick handler is attached only once.
                if (FlashTimer == null)
                {
                    FlashTimer = new Timer();
                    FlashTimer.Tick += new EventHandler(FlashTimerEvent);
                }

                if (value == true)
                {
                    // A repeated true is ignored so the flash cycle is not restarted. The first
                    // tick comes after the on time and switches the LED on.
                    if (LedFlashing == false)
                    {
                        //Setup for start of flashing
                        FlashTimer.Interval = LEDFlashOnTime;
                        FlashTimer.Enabled = true;
                        FlashTimer.Start();
                    }
                }
                else if (value == false)
                {
                    //Ensure turned off
                    LedFlashing = false;
                    // Stopping always shows the off image. LedFlashState is not reset, so the next
                    // start may begin in either phase.
                    FlashTimer.Stop();
                    this.BackgroundImage = LEDOffImage;
                }
                LedFlashing = value;
            }
            get
            {
                return LedFlashing;
            }
        }

        /// <summary>
        /// Method used to perform flashing image state changes during LED flashing.
        /// </summary>
        private void FlashTimerEvent(Object obj, EventArgs e)
        {
            // A tick that was already queued when flashing stopped changes nothing.
            if (LedFlashing == true)
            {
                if (LedFlashState == false)
                {
                    LedFlashState = true;
                    this.BackgroundImage = LEDOnImage;
                    // The interval set here is how long the image just shown stays up.
                    FlashTimer.Interval = LEDFlashOnTime;                   
                }
                else
                {
                    LedFlashState = false;
                    this.BackgroundImage = LEDOffImage;
                    FlashTimer.Interval = LEDFlashOffTime;
                }
            }
        }
    }
}

/*
 * Holds the settings for one alarm trigger: the trigger type given at construction, plus a product
 * code, a comms error kind and trip options that callers set through properties. The class only
 * stores these values and does not apply or check them.
 */
namespace WinMaster.Alarms
{
    using System;
    using WMComms;

    [Serializable]
    public class AlarmTrigger
    {
        /// <summary>
        /// Left at the enum's default value until the CommsErrorTrigger setter is called.
        /// </summary>
        private CommsErrorType commsErrorType;
        private int productCode;
        private AlarmTriggerType triggerType;
        /// <summary>
        /// The two trip flags can be set independently, and nothing here stops both from being true
        /// at once.
        /// </summary>
        private bool triggerOnAnyTrip;
        private bool triggerOnTripCode;
        /// <summary>
        /// Stays 0 unless set, and nothing here ties it to triggerOnTripCode being true.
        /// </summary>
        private int tripCode;

        /// <summary>
        /// Only the trigger type is set here, so the product code and trip code start at 0 and both
        /// flags start false.
        /// </summary>
        public AlarmTrigger(AlarmTriggerType pTriggerType)
        {
            this.triggerType = pTriggerType;
        }

        public CommsErrorType CommsErrorTrigger
        {
            get
            {
                return this.commsErrorType;
            }
            set
            {
                this.commsErrorType = value;
            }
        }

        public int ProductCode
        {
            get
            {
                return this.productCode;
            }
            set
            {
                this.productCode = value;
            }
        }

        public AlarmTriggerType TriggerType
        {
            get
            {
                return this.triggerType;
            }
            set
            {
                this.triggerType = value;
            }
        }

        public bool TriggerOnAnyTrip
        {
            get
            {
                return this.triggerOnAnyTrip;
            }
            set
            {
                this.triggerOnAnyTrip = value;
            }
        }

        public bool TriggerOnTripCode
        {
            get
            {
                return this.triggerOnTripCode;
            }
            set
            {
                this.triggerOnTripCode = value;
            }
        }

        public int TripCode
        {
            get
            {
                return this.tripCode;
            }
            set
            {
                this.tripCode = value;
            }
        }
    }
}

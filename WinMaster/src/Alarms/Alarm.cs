/*
 * Describes one named alarm: a trigger paired with an output, and a flag to turn it on or off. The
 * first constructor makes a global alarm. The second ties the alarm to one starter address and
 * sets Global to false. Both constructors start the alarm enabled.
 */
using System;

namespace WinMaster.Alarms
{
    [Serializable()]
    public class Alarm
    {
        private string name;
        private bool global;
        /// <summary>
        /// Only the address-taking constructor sets this. A global alarm keeps the int default of
        /// 0, so check Global before reading it.
        /// </summary>
        private int starterAddress;
        private AlarmTrigger trigger;
        private AlarmOutput output;
        private bool enabled;

        public Alarm(string pName, AlarmTrigger pTrigger, AlarmOutput pOutput)
        {
            name = pName;
            global = true;
            trigger = pTrigger;
            output = pOutput;
            enabled = true;
        }

        public Alarm(string pName, int pAddress, AlarmTrigger pTrigger, AlarmOutput pOutput)
        {
            name = pName;
            starterAddress = pAddress;
            global = false;
            trigger = pTrigger;
            output = pOutput;
            enabled = true;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public bool Global
        {
            get { return global; }
            set { global = value; }
        }
        public int StarterAddress
        {
            get { return starterAddress; }
            set { starterAddress = value; }
        }
        public AlarmTrigger Trigger
        {
            get { return trigger; }
            set { trigger = value; }
        }
        public AlarmOutput Output
        {
            get { return output; }
            set { output = value; }
        }
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value;}
        }
    }
}

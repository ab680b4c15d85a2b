/*
 * Holds the register indices as static integers, which the static constructor fills in once before
 * the class is first used. The indices form one contiguous block counted down from FLAGS at 20.
 * VERSION_INFO ends at 0, so the 21 registers cover indices 0 through 20.
 */
namespace WMComms.APBinary
{
    public static class Registers
    {
        public static int VERSION_INFO;
        public static int DEVICE_DETAILS;
        public static int CHANGED_PARAM_NUM;
        public static int CHANGED_PARAM_VALUE;
        public static int STATUS;
        public static int CURRENT;
        public static int CURRENT_PERC_FLC;
        public static int TEMPERATURE;
        public static int POWER;
        public static int POWER_FACTOR;
        public static int VOLTAGE;
        public static int PHASE_1_CURRENT;
        public static int PHASE_2_CURRENT;
        public static int PHASE_3_CURRENT;
        public static int PHASE_1_VOLTAGE;
        public static int PHASE_2_VOLTAGE;
        public static int PHASE_3_VOLTAGE;
        public static int PARAMETERS_REVISION;
        public static int DIGITAL_IO;
        public static int TRIP_WARNING_CODE;
        public static int FLAGS;

        /// <summary>
        /// Each field is set from the one assigned just before it, so the order of these statements
        /// matters. Moving a line above the field it subtracts from would read that field while it
        /// still holds its default of 0. Changing FLAGS shifts the whole block: with FLAGS at 20,
        /// CURRENT comes out as 5 and STATUS as 4.
        /// </summary>
        static Registers()
        {
            Registers.FLAGS = 20;
            Registers.TRIP_WARNING_CODE = (Registers.FLAGS - 1);
            Registers.DIGITAL_IO = (Registers.TRIP_WARNING_CODE - 1);
            Registers.PARAMETERS_REVISION = (Registers.DIGITAL_IO - 1);
            Registers.PHASE_3_VOLTAGE = (Registers.PARAMETERS_REVISION - 1);
            Registers.PHASE_2_VOLTAGE = (Registers.PHASE_3_VOLTAGE - 1);
            Registers.PHASE_1_VOLTAGE = (Registers.PHASE_2_VOLTAGE - 1);
            Registers.PHASE_3_CURRENT = (Registers.PHASE_1_VOLTAGE - 1);
            Registers.PHASE_2_CURRENT = (Registers.PHASE_3_CURRENT - 1);
            Registers.PHASE_1_CURRENT = (Registers.PHASE_2_CURRENT - 1);
            Registers.VOLTAGE = (Registers.PHASE_1_CURRENT - 1);
            Registers.POWER_FACTOR = (Registers.VOLTAGE - 1);
            Registers.POWER = (Registers.POWER_FACTOR - 1);
            Registers.TEMPERATURE = (Registers.POWER - 1);
            Registers.CURRENT_PERC_FLC = (Registers.TEMPERATURE - 1);
            Registers.CURRENT = (Registers.CURRENT_PERC_FLC - 1);
            Registers.STATUS = (Registers.CURRENT - 1);
            Registers.CHANGED_PARAM_VALUE = (Registers.STATUS - 1);
            Registers.CHANGED_PARAM_NUM = (Registers.CHANGED_PARAM_VALUE - 1);
            Registers.DEVICE_DETAILS = (Registers.CHANGED_PARAM_NUM - 1);
            Registers.VERSION_INFO = (Registers.DEVICE_DETAILS - 1);
        }
    }
}

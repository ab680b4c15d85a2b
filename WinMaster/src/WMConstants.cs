/*
 * Holds shared limits for groups, group items, name lengths and parameter sets, as mutable static
 * fields.
 */
namespace WinMaster
{
    public abstract class WMConstants
    {
        public static int MAX_GROUP_ITEMS = 0x63;
        public static int MAX_GROUP_NAME_LEN = 40;
        public static int MAX_GROUPS = 30;
        public static int MAX_STARTER_NAME_LEN = 40;
        public static int MAX_STARTER_PARAM_SETS = 20;
    }
}

/*
 * Builds the dotted OID strings a DVR is queried with: the standard sysName instance plus a
 * subtree under 1.3.6.1.4.1.36849.1.1. Per-disk and per-camera entries are formed at call time by
 * inserting the number. Static fields initialise in text order, so each base string must stay
 * above the fields built from it; moving DOT below a user would make it an empty string in that
 * concatenation.
 */
namespace SnmpLib
{
    public class DVRSnmpOidList
    {
        static string DOT                       = ".";
        static string INSTANCE_MARK             = DOT + "0";
        static string COMMON                    = "1.3.6.1";

        // 1.3.6.1.2.1.1.5.0
        static public string SYS_NAME           = COMMON + DOT + "2.1.1.5.0";
        // 1.3.6.1.4.1.36849
        static string VELNELOR_NODE              = "1.3.6.1.4.1.36849";
        static string SS_NODE                   = VELNELOR_NODE + DOT + "1";
        static string DVR_NODE                  = SS_NODE + DOT + "1";
        // 1.3.6.1.4.1.36849.1.1.1.0
        static public string MODEL_NAME         = DVR_NODE + DOT + "1" + INSTANCE_MARK;

        
        static string OTHER_STATUS_NODE         = DVR_NODE + DOT + "3.3";
        static public string RECORDING_STATUS   = OTHER_STATUS_NODE + DOT + "1" + INSTANCE_MARK;

        static string CAMERA_STATUS_NODE        = DVR_NODE + DOT + "3.2";
        static public string CAMERA_STATUS(int nCamNum)  { return CAMERA_STATUS_NODE + DOT + System.Convert.ToString(nCamNum) + INSTANCE_MARK; }

        static string HDD_STATUS_NODE           = DVR_NODE + DOT + "5";
        /// <summary>
        /// Disk n maps to DVR_NODE.5.n.k.0, with k from 1 to 4 for the four properties. For disk 2
        /// the status check is 1.3.6.1.4.1.36849.1.1.5.2.1.0.
        /// </summary>
        static public string HDD_STATUS_CHECK(int nHDDNum)  { return HDD_STATUS_NODE + DOT + System.Convert.ToString(nHDDNum) + DOT + "1" + INSTANCE_MARK; }
        static public string HDD_TOTAL_SIZE(int nHDDNum)    { return HDD_STATUS_NODE + DOT + System.Convert.ToString(nHDDNum) + DOT + "2" + INSTANCE_MARK; }
        static public string HDD_FULL_STATUS(int nHDDNum)   { return HDD_STATUS_NODE + DOT + System.Convert.ToString(nHDDNum) + DOT + "3" + INSTANCE_MARK; }
        static public string HDD_FAIL_STATUS(int nHDDNum)   { return HDD_STATUS_NODE + DOT + System.Convert.ToString(nHDDNum) + DOT + "4" + INSTANCE_MARK; }
    }
}

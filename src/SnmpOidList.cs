/*
 * Collects OID strings for general hosts: full OIDs for standard system objects, a group under
 * 1.3.6.1.4.1.2021 used for CPU, memory and disk, and interface byte counters for interface index
 * 1. Static fields initialise in text order, so COMMON, LINUX and NW_INTERFACE must stay above the
 * fields built from them.
 */
namespace SnmpLib
{
    public class SnmpOidList
    {
        static public string DOT                = ".";
        static public string COMMON             = "1.3.6.1";
        // 1.3.6.1.2.1.1.2.0
        static public string OBJECT_IDENTIFIER  = "1.3.6.1.2.1.1.2.0";
        // 1.3.6.1.2.1.1.4.0
        static public string SYSCONTACT         = "1.3.6.1.2.1.1.4.0";
        // 1.3.6.1.2.1.1.3.0
        static public string SYSUPTIME          = "1.3.6.1.2.1.1.3.0";

        // SYS:LINUX-GROUP
        // 1.3.6.1.4.1.2021
        static public string LINUX              = COMMON+DOT+"4.1.2021";
        // 1.3.6.1.4.1.2021.11.9.0
        static public string CPU_PER_USER       = LINUX+DOT+"11.9.0";
        // 1.3.6.1.4.1.2021.11.10.0
        static public string CPU_PER_SYS        = LINUX+DOT+"11.10.0";
        // 1.3.6.1.4.1.2021.11.11.0
        static public string CPU_PER_IDLE       = LINUX+DOT+"11.11.0";
        /// <summary>
        /// Scalar instances ending in .0, composed from LINUX when the class initialises.
        /// </summary>
        static public string RAM_TOTAL_KB       = LINUX+DOT+"4.5.0";
        static public string RAM_USED_KB        = LINUX+DOT+"4.6.0";
        static public string RAM_FREE_KB        = LINUX+DOT+"4.6.0";
        /// <summary>
        /// These end in .1, selecting instance 1 rather than the .0 scalar instance used above.
        /// </summary>
        static public string DISK_TOTAL_KB      = LINUX+DOT+"9.1.6.1";
        static public string DISK_FREE_KB       = LINUX+DOT+"9.1.7.1";
        static public string DISK_USED_KB       = LINUX+DOT+"9.1.8.1";

        // 1.3.6.1.2.1.2.2.1
        static public string NW_INTERFACE       = COMMON+DOT+"2.1.2.2.1";

        // 1.3.6.1.2.1.1.5.0
        static public string SYS_NAME           = COMMON+DOT+"2.1.1.5.0";
        // 1.3.6.1.2.1.1.6.0
        static public string SYS_LOCATION       = COMMON+DOT+"2.1.1.6.0";

        // 1.3.6.1.2.1.2.2.1.10.1
        static public string GET_BYTES_IN       = NW_INTERFACE+DOT+"10.1";
        // 1.3.6.1.2.1.2.2.1.16.1
        static public string GET_BYTES_OUT      = NW_INTERFACE+DOT+"16.1";



        /// <summary>
        /// These begin with a dot and carry no base, so they only form an OID once appended to some
        /// node. Passed alone, SNMP.get fails on the empty first component. The managers'
        /// arrOidType2 arrays hold them.
        /// </summary>
        static public string ModelName          = DOT+"1.0.0.0";
        static public string FW_VERSION         = DOT+"2.1.1.0";
        static public string DATE               = DOT+"2.1.2.0";
        static public string REBOOT             = DOT+"2.1.3.0";
        static public string FACTORY_RESET      = DOT+"2.1.4.0";
        static public string VIDEO_TYPE         = DOT+"2.2.1.0";
        static public string MAC                = DOT+"2.3.1.0";
        static public string IP                 = DOT+"2.3.2.0";
        static public string GATEWAY            = DOT+"2.3.3.0";
        static public string SUBNET_MASK        = DOT+"2.3.4.0";
    }
}

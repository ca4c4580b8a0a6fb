/*
 * Holds one NVR poll result: a model name, the SNMP version byte that answered, and four string
 * arrays sized to the disk count, slot zero for disk one.
 */
namespace SnmpLib
{
    public class NVRDeviceSnmpInfo
    {
        public string   sModelName;
        public string[] sHDDCheck;
        public string[] sHDDTotalSize;
        public string[] sHDDFullStatus;
        public string[] sHDDFailStatus;
        public byte     nVER;

        public NVRDeviceSnmpInfo(int nMaxHDD)
        {
            sHDDCheck       = new string[nMaxHDD];
            sHDDTotalSize   = new string[nMaxHDD];
            sHDDFullStatus  = new string[nMaxHDD];
            sHDDFailStatus  = new string[nMaxHDD];
        }
    }
}

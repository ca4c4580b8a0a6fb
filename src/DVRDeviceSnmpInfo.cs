/*
 * Holds one DVR poll result: a model name, the SNMP version byte that answered, and four string
 * arrays with one slot per disk, slot zero for disk one.
 */
namespace SnmpLib
{
    public class DVRDeviceSnmpInfo
    {
        public string   sModelName;
        public string[] sHDDCheck;
        public string[] sHDDTotalSize;
        public string[] sHDDFullStatus;
        public string[] sHDDFailStatus;
        public byte     nVER;

        public DVRDeviceSnmpInfo(int nMaxHDD)
        {
            sHDDCheck = new string[nMaxHDD];
            sHDDTotalSize = new string[nMaxHDD];
            sHDDFullStatus = new string[nMaxHDD];
            sHDDFailStatus = new string[nMaxHDD];
        }
    }
}

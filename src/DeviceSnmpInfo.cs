/*
 * Carries one general-host poll result filled by SnmpMan: percentages, a scaled outbound byte
 * value, raw disk sizes and the version byte, plus display formatters.
 */
namespace SnmpLib
{
    public class DeviceSnmpInfo
    {
        public string sModelName;
        public double nMemory;
        public double nBPS;
        public double nCPU;
        public double nHDD;
        public long nFreeSize;
        public long nTotalSize;
        public byte nVER;

        public string GetMemory()
        {
            return string.Format("{0:F2}", nMemory);
        }

        public string GetBPS()
        {
            // The N format uses the current culture with two decimals and group separators, so
            // 12345.678 shows as 12,345.68 under an English culture.
            return string.Format("{0:N}", nBPS);
        }

        public string GetCPU()
        {
            return string.Format("{0:N}", nCPU);
        }

        public string GetHDD()
        {
            return string.Format("{0:N}", nHDD);
        }
    }
}

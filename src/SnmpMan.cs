/*
 * Polls a general host over SNMP for memory, outbound traffic, CPU and disk figures and turns them
 * into a DeviceSnmpInfo. RunSnmp probes sysName with version 2, then version 1, on one SNMP
 * object, then issues one blocking get per figure through SnmpGet2. SnmpGet2 here starts from the
 * default, so a timeout or failed lookup yields the default rather than null and the arithmetic
 * still runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SnmpLib
{
    public class SnmpMan
    {
        /// <summary>
        /// Name-to-OID map filled once by Init; only names listed here can be fetched.
        /// </summary>
        Dictionary<string, string>  dicOidType1;
        string[]                    arrOidType2 = new string[] { 
                                                                   SnmpOidList.FW_VERSION
                                                                    , SnmpOidList.DATE
                                                                    , SnmpOidList.REBOOT
                                                                    , SnmpOidList.FACTORY_RESET
                                                                    , SnmpOidList.VIDEO_TYPE
                                                                    , SnmpOidList.MAC
                                                                    , SnmpOidList.IP
                                                                    , SnmpOidList.GATEWAY
                                                                    , SnmpOidList.SUBNET_MASK
                                                                };
        public SnmpMan()
        {
            Init();
        }

        void Init()
        {
            dicOidType1 = new Dictionary<string, string>();
            dicOidType1["SYS_NAME"]       = SnmpOidList.SYS_NAME;
            dicOidType1["RAM_TOTAL_KB"]   = SnmpOidList.RAM_TOTAL_KB;
            dicOidType1["RAM_USED_KB"]    = SnmpOidList.RAM_USED_KB;
            dicOidType1["RAM_FREE_KB"]    = SnmpOidList.RAM_FREE_KB;
            dicOidType1["GET_BYTES_OUT"]  = SnmpOidList.GET_BYTES_OUT;
            dicOidType1["CPU_PER_USER"]   = SnmpOidList.CPU_PER_USER;
            dicOidType1["CPU_PER_SYS"]    = SnmpOidList.CPU_PER_SYS;
            dicOidType1["CPU_PER_IDLE"]   = SnmpOidList.CPU_PER_IDLE;
            dicOidType1["DISK_TOTAL_KB"]  = SnmpOidList.DISK_TOTAL_KB;
            dicOidType1["DISK_FREE_KB"]   = SnmpOidList.DISK_FREE_KB;
            dicOidType1["DISK_USED_KB"]   = SnmpOidList.DISK_USED_KB;
        }

        public DeviceSnmpInfo RunSnmp(string sHost)
        {
            string sComm = "public";

            /**********************
             * 버전체크
             * V2 먼저 시도. 불가할 시 V1
             */
            SNMP    cSNMP   = new SNMP(SNMP.VER2);
            // The null default is what lets the probe detect failure, since SnmpGet2 otherwise
            // falls back to its default on timeout.
            string  sRet    = SnmpGet2(cSNMP, sHost, sComm, "SYS_NAME", null);

            if (sRet == null)
            {
                cSNMP.m_nVersion = SNMP.VER1;
                sRet = SnmpGet2(cSNMP, sHost, sComm, "SYS_NAME", null);
                if (sRet == null)
                    return null;
            }
            /************************/

            try
            {
                // Defaults keep missing figures neutral: "0" for sizes and traffic, and "100" for
                // idle so CPU load becomes 0. A non-numeric reply makes a conversion throw, and
                // the method then returns null.
                double  nTotalMem   = Convert.ToDouble(SnmpGet2(cSNMP, sHost, sComm, "RAM_TOTAL_KB", "0"));
                double  nFreeMem    = Convert.ToDouble(SnmpGet2(cSNMP, sHost, sComm, "RAM_FREE_KB", "0"));
                double  nBPS        = Convert.ToDouble(SnmpGet2(cSNMP, sHost, sComm, "GET_BYTES_OUT", "0"));
                double  nCPUIdle    = Convert.ToDouble(SnmpGet2(cSNMP, sHost, sComm, "CPU_PER_IDLE", "100"));
                long    nTotalSize  = Convert.ToInt64(SnmpGet2(cSNMP, sHost, sComm, "DISK_TOTAL_KB", "0"));
                long    nFreeSize   = Convert.ToInt64(SnmpGet2(cSNMP, sHost, sComm, "DISK_FREE_KB", "0"));

                double  dResultMem  = 0;

                // Used memory in percent: total 2000000 and free 500000 give 75. A zero total,
                // which is also the default on failure, leaves 0 instead of dividing by zero.
                if (nTotalMem != 0)
                    dResultMem = (((nTotalMem - nFreeMem) * 100) / nTotalMem);

                DeviceSnmpInfo  cRet    = new DeviceSnmpInfo();
                cRet.nMemory            = dResultMem;
                // Scales the GET_BYTES_OUT value by 1024, so 2048 becomes 2.
                cRet.nBPS               = nBPS / 1024;
                cRet.nCPU               = 100 - nCPUIdle;
                
                cRet.nHDD = 0;
                if (nTotalSize != 0)
                    cRet.nHDD = ((nTotalSize - nFreeSize) * 100) / nTotalSize;
                
                cRet.nTotalSize         = nTotalSize;
                cRet.nFreeSize          = nFreeSize;
                // 0 or 1, whichever version answered the probe.
                cRet.nVER               = cSNMP.m_nVersion;

                return cRet;
            }
            catch (System.Exception ex)
            {
                // Reached mainly from the Convert calls above; the message goes to the trace
                // listeners.
                Trace.WriteLine("[EXCEPTION] NVRSnmpMan.RunSnmp : " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Fetches a raw OID with no map or default, returning null when the failure marker is set.
        /// </summary>
        string SnmpGet(SNMP conn, string sHost, string sComm, string sMib)
        {
            string  sRet        = null;
            byte[]  bytesRead   = conn.get("get", sHost, sComm, sMib);

            if (bytesRead[0] != 255)
            {
                sRet = SNMP.ResponseParser(bytesRead);
            }
            return sRet;
        }

        string SnmpGet2(SNMP conn, string sHost, string sComm, string sMibName, string defaultValue)
        {
            // Starting from defaultValue rather than null makes timeouts, missing names and
            // exceptions all return the default.
            string  sRet        = defaultValue;
            try
            {
                string  oid         = dicOidType1[sMibName];
                byte[]  bytesRead   = conn.get("get", sHost, sComm, oid);

                if (bytesRead[0] != 255)
                {
                    sRet = SNMP.ResponseParser(bytesRead);
                    if (string.IsNullOrWhiteSpace(sRet))
                        sRet = defaultValue;
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("[EXCEPTION] NVRSnmpMan.SnmpGet2 : " + ex.Message);
            }

            return sRet;
        }
    }
}

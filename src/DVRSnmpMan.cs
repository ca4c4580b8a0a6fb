/*
 * Polls one DVR over SNMP and packs the answers into a DVRDeviceSnmpInfo. The constructor fixes
 * the disk count and Init fills a name-to-OID map from DVRSnmpOidList. RunSnmp then probes the
 * system name with version 2 and falls back to version 1 on the same SNMP object, so every later
 * query uses whichever version answered. Each value comes from SnmpGet2, which looks the name up
 * in the map, sends one UDP get through SNMP.get and parses the reply with SNMP.ResponseParser.
 * Calls run one after another, so each unanswered query adds its full receive timeout.
 */
using System;
using System.Collections.Generic;

namespace SnmpLib
{
    public class DVRSnmpMan
    {
        /// <summary>
        /// Maps query names such as "HDD3_FULL_STATUS" to dotted OIDs. SnmpGet2 can only fetch
        /// names present here, so RunSnmp's key strings and Init's must share spelling and disk
        /// range.
        /// </summary>
        Dictionary<string, string>  dicOidType1;
        /// <summary>
        /// Disk count fixed at construction, 6 by default. It sizes the map's disk entries, the
        /// query loop and the result arrays alike.
        /// </summary>
        int                         m_nMaxHDD;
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
        public DVRSnmpMan()
        {
            m_nMaxHDD = 6;
            Init();
        }

        public DVRSnmpMan(int nMaxHDD)
        {
            m_nMaxHDD = nMaxHDD;
            Init();
        }

        /// <summary>
        /// Must run before any query. The loop adds four keys per disk for disks 1 through
        /// m_nMaxHDD, so 6 disks give 24 disk keys plus SYS_NAME and MODEL_NAME; a count of zero or
        /// less adds no disk keys.
        /// </summary>
        void Init()
        {
            dicOidType1     = new Dictionary<string, string>();
            dicOidType1["SYS_NAME"] = DVRSnmpOidList.SYS_NAME;
            dicOidType1["MODEL_NAME"] = DVRSnmpOidList.MODEL_NAME;
            for (int i = 1; i <= m_nMaxHDD; ++i)
            {
                dicOidType1["HDD" + Convert.ToString(i) + "_STATUS_CHECK"]  = DVRSnmpOidList.HDD_STATUS_CHECK(i);
                dicOidType1["HDD" + Convert.ToString(i) + "_TOTAL_SIZE"]    = DVRSnmpOidList.HDD_TOTAL_SIZE(i);
                dicOidType1["HDD" + Convert.ToString(i) + "_FULL_STATUS"]   = DVRSnmpOidList.HDD_FULL_STATUS(i);
                dicOidType1["HDD" + Convert.ToString(i) + "_FAIL_STATUS"]   = DVRSnmpOidList.HDD_FAIL_STATUS(i);
            }
        }

        /// <summary>
        /// Returns null when neither version answers the probe or when the collection step throws.
        /// Otherwise the result has its arrays, model name slot and version set, though single
        /// entries may still be null.
        /// </summary>
        public DVRDeviceSnmpInfo RunSnmp(string sHost)
        {
            string sComm = "public";
            /**********************
             * 버전체크
             * V2 먼저 시도. 불가할 시 V1
             */
            SNMP cSNMP = new SNMP(SNMP.VER2);
            // The null default keeps a failed probe detectable: no reply, a missing key or a blank
            // name all come back as null here.
            string sRet = SnmpGet2(cSNMP, sHost, sComm, "SYS_NAME", null);
            if (sRet == null)
            {
                // Only the version byte changes and the same object is reused, so the fallback
                // decides the version for all later gets and for nVER.
                cSNMP.m_nVersion = SNMP.VER1;
                sRet = SnmpGet2(cSNMP, sHost, sComm, "SYS_NAME", null);
                if (sRet == null)
                    return null;
            }
            /************************/

            try
            {
                // Disk arrays are indexed from zero while disk numbers start at 1, hence the i - 1
                // below.
                string[] strHDD = new string[m_nMaxHDD];
                string[] strHDDTotalSize = new string[m_nMaxHDD];
                string[] strHDDFullStatus = new string[m_nMaxHDD];
                string[] strHDDFailStatus = new string[m_nMaxHDD];
                for (int i = 1; i <= m_nMaxHDD; ++i)
                {
                    // "NOT-INSTALLED" replaces only a reply that parsed to blank text, such as an
                    // unhandled value type; a timeout still leaves null because SnmpGet2 starts
                    // from null. With 6 disks this loop makes 24 sequential round trips, so a
                    // silent device can hold it for about 24 seconds at one second per timeout.
                    strHDD[i - 1] = SnmpGet2(
                                                                         cSNMP
                                                                        , sHost
                                                                        , sComm
                                                                        , "HDD" + Convert.ToString(i) + "_STATUS_CHECK"
                                                                        , "NOT-INSTALLED"
                                                                      );
                    strHDDTotalSize[i - 1] = SnmpGet2(
                                                                         cSNMP
                                                                        , sHost
                                                                        , sComm
                                                                        , "HDD" + Convert.ToString(i) + "_TOTAL_SIZE"
                                                                        , "NOT-INSTALLED"
                                                                      );
                    strHDDFullStatus[i - 1] = SnmpGet2(
                                                                         cSNMP
                                                                        , sHost
                                                                        , sComm
                                                                        , "HDD" + Convert.ToString(i) + "_FULL_STATUS"
                                                                        , "NOT-INSTALLED"
                                                                      );
                    strHDDFailStatus[i - 1] = SnmpGet2(
                                                                         cSNMP
                                                                        , sHost
                                                                        , sComm
                                                                        , "HDD" + Convert.ToString(i) + "_FAIL_STATUS"
                                                                        , "NOT-INSTALLED"
                                                                      );
                }

                // The result arrays have the same length as the locals, so the copies below move
                // all m_nMaxHDD entries.
                DVRDeviceSnmpInfo cRet = new DVRDeviceSnmpInfo(m_nMaxHDD);

                // No default is given, so the model name is null when the agent gives no usable
                // answer.
                cRet.sModelName = SnmpGet2(cSNMP, sHost, sComm, "MODEL_NAME", null);

                Array.Copy(strHDD, cRet.sHDDCheck, m_nMaxHDD);
                Array.Copy(strHDDTotalSize, cRet.sHDDTotalSize, m_nMaxHDD);
                Array.Copy(strHDDFullStatus, cRet.sHDDFullStatus, m_nMaxHDD);
                Array.Copy(strHDDFailStatus, cRet.sHDDFailStatus, m_nMaxHDD);

                // Records 1 after a version 2 success or 0 after the fallback, the values written
                // into the message version field.
                cRet.nVER = cSNMP.m_nVersion;

                return cRet;
            }
            catch (System.Exception)
            {
                // Reached when array creation throws, for example on a negative disk count;
                // per-query failures are already absorbed inside SnmpGet2.
                return null;
            }
        }

        /// <summary>
        /// Fetches a raw dotted OID without the name map or a default. Returns null when SNMP.get
        /// flags failure, and exceptions from get, such as one for a non-numeric OID component,
        /// reach the caller.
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

        /// <summary>
        /// Looks sMibName up in dicOidType1 and returns the parsed value, or defaultValue when the
        /// parse yields blank text. Returns null when no reply arrives or any exception occurs,
        /// including a name missing from the map.
        /// </summary>
        string SnmpGet2(SNMP conn, string sHost, string sComm, string sMibName, string defaultValue)
        {
            string  sRet        = null;
            try
            {
                string  oid         = dicOidType1[sMibName];
                byte[]  bytesRead   = conn.get("get", sHost, sComm, oid);

                // SNMP.get writes 255 into the first byte on timeout or socket failure; a real
                // reply begins with the 0x30 SEQUENCE tag, so the marker cannot be mistaken for
                // data.
                if (bytesRead[0] != 255)
                {
                    sRet = SNMP.ResponseParser(bytesRead);
                    if (string.IsNullOrWhiteSpace(sRet))
                        sRet = defaultValue;
                }
            }
            catch (System.Exception)
            {
            }

            return sRet;
        }
    }
}

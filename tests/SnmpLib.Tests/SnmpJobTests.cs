/*
 * Runs the three SNMP jobs against real snmpd processes and checks the values read, the SNMP
 * version each job ends up on, and the null result. Through IClassFixture the Agents fixture
 * starts the agents once for the whole class and kills them in Dispose. A answers with full data,
 * B answers only v1, and nothing listens on None.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SnmpLib;
using Xunit;

namespace SnmpLib.Tests
{
    // Starts net-snmp's snmpd as agent A (the device stand-in plus agent-a.conf) and agent B (v1 only); none on 127.0.0.4.
    public sealed class Agents : IDisposable
    {
        public const string A = "127.0.0.2", B = "127.0.0.3", None = "127.0.0.4";
        readonly List<Process> m_listAgents = new List<Process>();

        public Agents()
        {
            Start(A, "snmpd.conf", "agent-a.conf");
            Start(B, "agent-b.conf");
        }

        void Start(string sAddress, params string[] arrConfigs)
        {
            // Config paths are resolved against the test output directory and joined with commas
            // into the one -c argument.
            string sConfigs = string.Join(",", Array.ConvertAll(arrConfigs, s => Path.Combine(AppContext.BaseDirectory, s)));
            // -f keeps snmpd in the foreground so the Process is the agent itself, -Lo logs to
            // stdout where the readiness line is watched, and -C skips default config files so
            // only the listed ones apply.
            var cProcess = new Process { StartInfo = new ProcessStartInfo("snmpd", $"-f -Lo -C -c {sConfigs} {sAddress}:161")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            } };
            var cReady = new ManualResetEventSlim();
            // snmpd logs its version once its port is open and it answers
            cProcess.OutputDataReceived += (_, e) => { if (e.Data != null && e.Data.StartsWith("NET-SNMP version")) cReady.Set(); };
            cProcess.Start();
            m_listAgents.Add(cProcess);
            // Stderr is drained as well, so a full pipe cannot stall snmpd.
            cProcess.BeginOutputReadLine();
            cProcess.BeginErrorReadLine();
            // If the version line does not arrive within 15 seconds, the fixture throws and every
            // test in the class fails with it.
            if (!cReady.Wait(TimeSpan.FromSeconds(15)))
                throw new InvalidOperationException("snmpd did not start on " + sAddress + ": is it installed, is the address free, are we root?");
        }

        public void Dispose()
        {
            foreach (Process cProcess in m_listAgents)
            {
                cProcess.Kill();
                cProcess.WaitForExit();
            }
        }
    }

    public class SnmpJobTests : IClassFixture<Agents>
    {
        [Fact]
        public void ServerJobReadsLoadFromUcdMib()
        {
            DeviceSnmpInfo cInfo = new SnmpMan().RunSnmp(Agents.A);

            Assert.Equal(75, cInfo.nMemory);
            // GetMemory formats nMemory with two decimals, so 75 becomes "75.00".
            Assert.Equal("75.00", cInfo.GetMemory());
            Assert.Equal(2000, cInfo.nBPS);
            Assert.Equal(10, cInfo.nCPU);
            Assert.Equal(75, cInfo.nHDD);
            Assert.Equal(400000, cInfo.nTotalSize);
            Assert.Equal(100000, cInfo.nFreeSize);
            Assert.Equal(SNMPv2c, cInfo.nVER);
            // agent B's CPU idle times out: its default idle 100 stands, so CPU reads 0 %, not 100 %
            Assert.Equal(0, new SnmpMan().RunSnmp(Agents.B).nCPU);
        }

        [Fact]
        public void DvrJobReadsModelAndHddStatusWithNotInstalledForEmptySlots()
        {
            // DVRSnmpMan(2) yields two slots, and every field of the empty second slot reads
            // NOT-INSTALLED; the default constructor yields six.
            DVRDeviceSnmpInfo cInfo = new DVRSnmpMan(2).RunSnmp(Agents.A);

            Assert.Equal("DVR-STANDIN-16", cInfo.sModelName);
            Assert.Equal(new[] { "1", "NOT-INSTALLED" }, cInfo.sHDDCheck);
            Assert.Equal(new[] { "2000GB", "NOT-INSTALLED" }, cInfo.sHDDTotalSize);
            Assert.Equal(new[] { "0", "NOT-INSTALLED" }, cInfo.sHDDFullStatus);
            Assert.Equal(new[] { "0", "NOT-INSTALLED" }, cInfo.sHDDFailStatus);
            Assert.Equal(SNMPv2c, cInfo.nVER);
            Assert.Equal(6, new DVRSnmpMan().RunSnmp(Agents.A).sHDDCheck.Length);
        }

        [Fact]
        public void NvrJobReadsModelAndHddStatusOfTwelveSlots()
        {
            // The default NVR job yields twelve slots: the first is populated and the twelfth
            // reads NOT-INSTALLED.
            NVRDeviceSnmpInfo cInfo = new NVRSnmpMan().RunSnmp(Agents.A);

            Assert.Equal("NVR-STANDIN-32", cInfo.sModelName);
            Assert.Equal(12, cInfo.sHDDCheck.Length);
            Assert.Equal(new[] { "1", "4000GB", "1", "0" },
                new[] { cInfo.sHDDCheck[0], cInfo.sHDDTotalSize[0], cInfo.sHDDFullStatus[0], cInfo.sHDDFailStatus[0] });
            Assert.Equal("NOT-INSTALLED", cInfo.sHDDCheck[11]);
        }

        [Fact]
        public void EachJobFallsBackToV1WhenV2cGetsNoAnswer()
        {
            // B answers only v1, so nVER of 0 shows that each job retried with v1 after v2c got no
            // answer.
            Assert.Equal(SNMPv1, new SnmpMan().RunSnmp(Agents.B).nVER);
            Assert.Equal(SNMPv1, new DVRSnmpMan(1).RunSnmp(Agents.B).nVER);
            Assert.Equal(SNMPv1, new NVRSnmpMan(1).RunSnmp(Agents.B).nVER);
        }

        [Fact]
        public void EachJobReturnsNullWhenNoAgentAnswers()
        {
            Assert.Null(new SnmpMan().RunSnmp(Agents.None));
            Assert.Null(new DVRSnmpMan().RunSnmp(Agents.None));
            Assert.Null(new NVRSnmpMan().RunSnmp(Agents.None));
        }

        // nVER carries the version field of the SNMP message: 0 for v1, 1 for v2c
        const byte SNMPv1 = 0, SNMPv2c = 1;
    }
}

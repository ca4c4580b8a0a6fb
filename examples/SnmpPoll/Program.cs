// Polls one SNMP agent with SnmpLib's three jobs: dotnet run --project examples/SnmpPoll -- HOST
using System;
using SnmpLib;

string host = args.Length > 0 ? args[0] : "127.0.0.2";

DeviceSnmpInfo server = new SnmpMan().RunSnmp(host);
if (server == null)
    Console.WriteLine("Server: no agent answered at " + host);
else
    Console.WriteLine("Server: memory " + server.GetMemory() + " %, out " + server.GetBPS() + " KB, CPU " + server.GetCPU()
        + " %, disk " + server.GetHDD() + " % (total " + server.nTotalSize + " KB, free " + server.nFreeSize + " KB), nVER " + server.nVER);

DVRDeviceSnmpInfo dvr = new DVRSnmpMan().RunSnmp(host);
if (dvr == null)
    Console.WriteLine("DVR: no agent answered at " + host);
else
    PrintRecorder("DVR", dvr.sModelName, dvr.nVER, dvr.sHDDCheck, dvr.sHDDTotalSize, dvr.sHDDFullStatus, dvr.sHDDFailStatus);

NVRDeviceSnmpInfo nvr = new NVRSnmpMan().RunSnmp(host);
if (nvr == null)
    Console.WriteLine("NVR: no agent answered at " + host);
else
    PrintRecorder("NVR", nvr.sModelName, nvr.nVER, nvr.sHDDCheck, nvr.sHDDTotalSize, nvr.sHDDFullStatus, nvr.sHDDFailStatus);

static void PrintRecorder(string kind, string model, byte ver, string[] check, string[] total, string[] full, string[] fail)
{
    Console.WriteLine(kind + ": model " + model + ", nVER " + ver);
    // Indexes the other three arrays by check's length, so each must hold at least as many
    // entries; slots print numbered from 1.
    for (int i = 0; i < check.Length; ++i)
        Console.WriteLine("  HDD" + (i + 1) + ": check " + check[i] + ", total " + total[i] + ", full " + full[i] + ", fail " + fail[i]);
}

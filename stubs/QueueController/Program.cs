// Start program of the host stand-in: does the host's part and no more. It reads the device table
// from Devices.xml beside it (or the file named as the first argument), creates a PlugIn per row
// as the host does, waits a moment and disposes them.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using Gurock.SmartInspect;
using TeamsPlugin;

namespace QueueController
{
    public static class Program
    {
        public static void Main(string[] Arguments)
        {
            string FileName = Arguments.Length > 0 ? Arguments[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Devices.xml");
            QueueController Host = new QueueController();
            Session Session = new Session("TeamsPlugin");
            List<PlugIn> PlugIns = new List<PlugIn>();

            foreach (DataRow Device in QueueController.ReadDevices(FileName).Rows)
            {
                PlugIn PlugIn = new PlugIn(Host, Session, Device);
                Console.WriteLine("Device {0} ({1} {2}): {3}", Device["Name"], Device["Vendor"], Device["Type"], PlugIn.Entry == null ? "ignored" : "loaded as " + PlugIn.Entry.SourceType);
                PlugIns.Add(PlugIn);
            }

            Thread.Sleep(1000);

            foreach (PlugIn PlugIn in PlugIns)
            {
                PlugIn.Dispose();
            }
        }
    }
}

using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Gurock.SmartInspect;
using Microsoft.Win32;
using SharedExtensions;
using Xunit;
using Host = QueueController.QueueController;

namespace TeamsPlugin.Tests
{
    /// <summary>
    /// What the tests share: the Graph stand-in on the proxy port the test host is given, the
    /// directory it answers from, and the device rows the host hands to the plug-in.
    /// </summary>
    public static class Fixture
    {
        public static readonly string DirectoryFile = Path.GetTempFileName();
        private static readonly Lazy<GraphStandIn.GraphStandIn> LazyStandIn = new Lazy<GraphStandIn.GraphStandIn>(() =>
        {
            GraphStandIn.GraphStandIn Result = new GraphStandIn.GraphStandIn(new Uri(Environment.GetEnvironmentVariable("https_proxy")).Port, DirectoryFile);
            Result.Start();
            return Result;
        });

        public static GraphStandIn.GraphStandIn StandIn => LazyStandIn.Value;

        public static PlugIn CreatePlugIn(Host Host, string Type, Action<DataRow> Configure = null)
        {
            DataRow Device = QueueController.QueueController.CreateDeviceTable().NewRow();
            Device["Vendor"] = "Microsoft";
            Device["Type"] = Type;
            Device["Name"] = "Teams " + Type;
            Device["Token"] = Guid.NewGuid().ToString();
            Device["Host"] = "queue.contoso.example";
            Device["Tenant"] = "contoso.onmicrosoft.com";
            Device["ID"] = "client-id";
            Device["Secret"] = "client-secret";
            Configure?.Invoke(Device);
            return new PlugIn(Host, new Session(Type), Device);
        }

        /// <summary>
        /// Points the stand-in at a directory of these users and groups.
        /// </summary>
        public static void WriteDirectory(object[] Users, params object[] Groups)
        {
            File.WriteAllText(DirectoryFile, JsonSerializer.Serialize(new { users = Users, groups = Groups }));
            StandIn.DirectoryFile = DirectoryFile;
        }

        public static string UserId(int Number) => string.Format("00000000-0000-0000-0000-{0:D12}", Number);

        public static string Mail(int Number) => "user" + Number + "@contoso.example";

        public static object User(int Number, string Mail, string Phone, string Availability, string Activity, string Status = null, byte[] Photo = null)
        {
            return new
            {
                id = UserId(Number),
                displayName = "User " + Number,
                accountEnabled = true,
                mail = Mail,
                businessPhones = Phone == null ? null : new[] { Phone },
                city = "City " + Number,
                photo = Photo == null ? null : Convert.ToBase64String(Photo),
                presence = new { availability = Availability, activity = Activity, statusMessage = Status == null ? null : new { message = new { content = Status, contentType = "text" } } }
            };
        }

        public static object Group(string Id, string Name, params int[] Members)
        {
            return new { id = Id, displayName = Name, members = Members.Select(UserId).ToArray() };
        }

        public static void Until(Func<bool> Condition, int Seconds = 30)
        {
            Stopwatch Watch = Stopwatch.StartNew();
            while (!Condition())
            {
                Assert.True(Watch.Elapsed.TotalSeconds < Seconds, "Timed out after " + Seconds + " s");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Sets one of the plug-in's DWORD options where its sync loops keep them (they write the key
        /// on their first pass).
        /// </summary>
        public static void SetOption(string Name, int Value)
        {
            string KeyName = null;
            Until(() => (KeyName = FindKey(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE"), Name)) != null);
            Registry32.SetValue(KeyName, Name, Value, RegistryValueKind.DWord);
        }

        // The keys read here are never closed: under Mono, closing a key that another thread uses
        // breaks that thread's next call on it.
        private static string FindKey(RegistryKey Key, string ValueName)
        {
            GC.SuppressFinalize(Key);
            try
            {
                return Key.GetValueNames().Contains(ValueName) ? Key.Name : Key.GetSubKeyNames().Select(Name => FindKey(Key.OpenSubKey(Name), ValueName)).FirstOrDefault(Name => Name != null);
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}

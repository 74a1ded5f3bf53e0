/*
 * Runs Status plug-ins against the directory and checks that Teams presences become external user
 * states keyed by mail address, with options shaping the result. It also covers more users than
 * one request holds, sign-in by user name and password, and recovery after the Graph server stops.
 * A last test checks that Dispose ends the sync loop. Registry options are set while the loops run
 * and put back afterwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Graph.Models;
using PlugInInterface.Enums;
using Xunit;
using static PlugInInterface.Enums.UserStateEx;
using static TeamsPlugin.Tests.Fixture;
using Host = QueueController.QueueController;

namespace TeamsPlugin.Tests
{
    public class StatusSyncTests
    {
        /// <summary>
        /// Each presence pair in this shared directory is chosen for one mapped state. User 9 has
        /// no mail address, so the host is expected to hold eight states, not nine.
        /// </summary>
        private static readonly object[] Users =
        {
            User(1, Mail(1), null, "Available", "Available", "Back at four"),
            User(2, Mail(2), null, "Busy", "InACall"),
            User(3, Mail(3), null, "Busy", "Presenting"),
            User(4, Mail(4), null, "Busy", "Busy"),
            User(5, Mail(5), null, "Away", "Away"),
            User(6, Mail(6), null, "BeRightBack", "BeRightBack"),
            User(7, Mail(7), null, "DoNotDisturb", "DoNotDisturb"),
            User(8, Mail(8), null, "Unavailable", "Offline"),
            User(9, null, "+49 30 1", "Available", "Available"),
        };

        [Fact]
        public void PresencesBecomeStatesByMailAddress()
        {
            WriteDirectory(Users);
            Host Host = new Host();
            Host Plain = new Host();
            // Option5 and Option3 turn on SyncCalls and SyncStatusText, while Without keeps both
            // off for comparison.
            PlugIn PlugIn = CreatePlugIn(Host, "Status", Device => Device["Option5"] = Device["Option3"] = true);
            PlugIn Without = CreatePlugIn(Plain, "Status");
            _ = Task.Run(PlugIn.Sync);
            _ = Task.Run(Without.Sync);
            // With the option off, busy must show as ExternalBusy, and the wait below checks for
            // that state rather than just any state.
            SetOption("BusyAsDoNotDisturb", 0);

            Until(() => Host.UserStates.TryGetValue(Mail(4), out UserStateEx State) && State == UserStateExternalBusy && Plain.UserStates.Count == 8);
            // BeRightBack and Away both give ExternalAway, and Unavailable with Offline gives
            // ExternalOffline.
            Assert.Equal(new[] { UserStateExternalAvailable, UserStateExternalSpeaking, UserStateExternalPresenting, UserStateExternalBusy, UserStateExternalAway, UserStateExternalAway, UserStateExternalDoNotDisturb, UserStateExternalOffline },
                Enumerable.Range(1, 8).Select(Number => Host.UserStates[Mail(Number)]).ToArray());
            Assert.Equal(8, Host.UserStates.Count);
            // The status text is stored as the Graph PresenceStatusMessage object, not as a plain
            // string.
            Assert.Equal("Back at four", ((PresenceStatusMessage)Host.Users[Mail(1)]["FreeStatusText"]).Message.Content);
            Assert.Equal(UserId(1), Host.Users[Mail(1)]["ID"]);

            // Without SyncCalls a call or a presentation is InCall; without SyncStatusText no text.
            Assert.Equal(UserStateExternalInCall, Plain.UserStates[Mail(2)]);
            Assert.Equal(UserStateExternalInCall, Plain.UserStates[Mail(3)]);
            Assert.False(Plain.Users[Mail(1)].ContainsKey("FreeStatusText"));

            // The sync loop re-reads the option, so turning it on turns user 4's busy into
            // DoNotDisturb on a later pass. It is put back to 0 because the registry value
            // outlives the test.
            SetOption("BusyAsDoNotDisturb", 1);
            Until(() => Host.UserStates[Mail(4)] == UserStateExternalDoNotDisturb);
            SetOption("BusyAsDoNotDisturb", 0);

            Until(() => PlugIn.Entry.Reachable == TriState.True);
            Assert.True(PlugIn.Entry.Initialized);
            PlugIn.Dispose();
            Without.Dispose();
        }

        [Fact]
        public void PresencesOfMoreUsersThanOneRequestTakesAreAllSynced()
        {
            // All 651 users must arrive, the last one included, so every request needed for their
            // presences has to be handled.
            WriteDirectory(Enumerable.Range(1, 651).Select(Number => User(Number, Mail(Number), null, "Away", "Away")).ToArray());
            Host Host = new Host();
            PlugIn PlugIn = CreatePlugIn(Host, "Status");
            _ = Task.Run(PlugIn.Sync);

            Until(() => Host.UserStates.Count == 651 && PlugIn.Entry.Reachable == TriState.True);
            Assert.Equal(UserStateExternalAway, Host.UserStates[Mail(651)]);
            PlugIn.Dispose();
        }

        [Fact]
        public void UserNameAndPasswordSignInReachesTheSameResult()
        {
            WriteDirectory(Users);
            Host Host = new Host();
            PlugIn PlugIn = CreatePlugIn(Host, "Status", Device =>
            {
                // An empty Secret together with a user name and password makes the plug-in sign in
                // as that user. The states must come out the same as with the client secret.
                Device["Secret"] = string.Empty;
                Device["UserName"] = "admin@contoso.example";
                Device["Password"] = "password";
            });
            _ = Task.Run(PlugIn.Sync);

            Until(() => PlugIn.Entry.Reachable == TriState.True && Host.UserStates.Count == 8);
            Assert.Equal(UserStateExternalAvailable, Host.UserStates[Mail(1)]);
            PlugIn.Dispose();
        }

        [Fact]
        public void FailingGraphMarksTheEntryAndRecovers()
        {
            WriteDirectory(Users);
            PlugIn PlugIn = CreatePlugIn(new Host(), "Status");
            _ = Task.Run(PlugIn.Sync);
            Until(() => PlugIn.Entry.Reachable == TriState.True);

            // The server is restarted in finally so that a failed assertion does not leave it
            // stopped for the other tests sharing it.
            StandIn.Stop();
            try
            {
                Until(() => PlugIn.Entry.Exception != null);
                Assert.NotEqual(TriState.True, PlugIn.Entry.Reachable);
            }
            finally
            {
                StandIn.Start();
            }

            // Recovery means the loop both reaches the server again and clears the stored
            // exception.
            Until(() => PlugIn.Entry.Reachable == TriState.True && PlugIn.Entry.Exception == null);
            PlugIn.Dispose();
        }

        [Fact]
        public async Task DisposeEndsTheSyncAndUnregisters()
        {
            WriteDirectory(Users);
            Host Host = new Host();
            PlugIn PlugIn = CreatePlugIn(Host, "Status");
            Task Sync = Task.Run(PlugIn.Sync);
            Until(() => PlugIn.Entry.Reachable == TriState.True);

            PlugIn.Dispose();
            // WhenAny returns whichever task ends first, so the sync task must finish within 30
            // seconds of Dispose.
            Assert.Same(Sync, await Task.WhenAny(Sync, Task.Delay(30000)));
            Assert.Contains(Host.Calls, Line => Line.StartsWith("UnRegister Teams-Status"));
        }
    }
}

/*
 * Runs a Pbx plug-in's sync against a directory of seven users and two groups and checks what
 * reaches the host. That covers user states from Teams activities, the Sales group in seven
 * variants with their members, and user fields. A member the host knew before but the directory
 * lacks is removed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static PlugInInterface.Enums.UserStateEx;
using static TeamsPlugin.Tests.Fixture;
using Host = QueueController.QueueController;

namespace TeamsPlugin.Tests
{
    public class PbxSyncTests
    {
        private const string Sales = "9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c01";

        [Fact]
        public void GroupsMembersAndActivitiesReachTheHost()
        {
            // User 7 has no phone number and is expected to be left out of the host's users and
            // states.
            WriteDirectory(new[]
            {
                User(1, Mail(1), "+49 (30) 123-456", "Busy", "InACall"),
                User(2, Mail(2), "+49 30 2", "Busy", "Presenting"),
                User(3, Mail(3), "+49 30 3", "Away", "Away"),
                User(4, Mail(4), "+49 30 4", "Busy", "Busy"),
                User(5, Mail(5), "+49 30 5", "Offline", "Offline"),
                User(6, Mail(6), "+49 30 6", "Available", "Available"),
                User(7, Mail(7), null, "Available", "Available"),
            }, Group("9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c02", "Sales (supervisor)", 1), Group(Sales, "Sales", 1, 2, 3, 4, 5, 6, 7));
            Host Host = new Host();
            PlugIn PlugIn = CreatePlugIn(Host, "Pbx", Device => Device["NumberPrefix"] = "9");
            Host.LogOnUserToGroup("Sales", "Former Member", PlugIn.Entry);
            // Host member names join the display name and the entry identifier, which the B format
            // writes in braces.
            string Member(int Number) => string.Format("User {0}_{1:B}", Number, PlugIn.Entry.Identifier);
            _ = Task.Run(PlugIn.Sync);

            Until(() => Host.UserStates.Count == 6);
            // Activities map InACall to SpeakingExternal, Busy to DoNotDisturb, Offline to
            // LoggedOff and Available to LoggedOn.
            Assert.Equal(new[] { UserStateSpeakingExternal, UserStatePresenting, UserStateAway, UserStateDoNotDisturb, UserStateLoggedOff, UserStateLoggedOn },
                Enumerable.Range(1, 6).Select(Number => Host.UserStates["User " + Number]).ToArray());

            string[] Suffixes = { "", " (logged off)", " (logon control)", " (sorted)", " (supervisor)", " (view only)", " (view restricted)" };
            // Each variant's ID is the group id plus an underscore and its place in this list, so
            // Sales (sorted) gets the id ending in _3.
            Assert.Equal(Suffixes.Select((Suffix, Index) => Sales + "_" + Index), Suffixes.Select(Suffix => Host.Groups["Sales" + Suffix]["ID"]));
            Assert.Equal("9", Host.Groups["Sales"]["VirtualNumberPrefix"]);
            Assert.Equal(new[] { Member(1) }, (List<string>)Host.Groups["Sales (supervisor)"]["MembersSupervisor"]);
            Assert.Equal(Enumerable.Range(1, 6).Select(Member), ((List<string>)Host.Groups["Sales"]["MembersLoggedOn"]).OrderBy(Name => Name));

            // The phone number is stripped of spaces, brackets and dashes, so +49 (30) 123-456
            // becomes +4930123456.
            Assert.Equal(new object[] { UserId(1), "+4930123456", "City 1", Mail(1), "9" }, new[] { "ID", "PublicNumber", "Location", "SMTPAddress", "VirtualNumberPrefix" }.Select(Name => Host.Users["User 1"][Name]));
            Assert.False(Host.Users.ContainsKey("User 7"));
            Assert.Contains("RemoveUserFromGroup Sales | Former Member -> OK", Host.Calls);
            PlugIn.Dispose();
        }
    }
}

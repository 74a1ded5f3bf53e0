/*
 * Checks how device rows turn into plug-in entries and what the plug-in tells the host while
 * loading. Options in a row become the entry's sync flags, and rows for another vendor or type
 * yield no entry. Because the host refuses the licence, each registration is followed by an error
 * and nothing else. Members that the interface requires but the plug-in does not act on are
 * checked for their fixed answers.
 */
using System;
using System.Linq;
using PlugInInterface.Enums;
using Xunit;
using static TeamsPlugin.Tests.Fixture;
using Host = QueueController.QueueController;

namespace TeamsPlugin.Tests
{
    public class LoadingTests
    {
        [Fact]
        public void RowsBecomeEntriesBehindTheRefusedLicence()
        {
            Host Host = new Host();
            Guid Token = Guid.NewGuid();
            // Option1, Option3 and Option5 set SyncAway, SyncStatusText and SyncCalls, as the
            // tuple below shows. Option2 and Option4 stay unset, so SyncDoNotDisturb and
            // SyncPhotos are false.
            PlugIn Status = CreatePlugIn(Host, "Status", Device =>
            {
                Device["Token"] = Token.ToString();
                Device["Option1"] = true;
                Device["Option3"] = true;
                Device["Option5"] = true;
            });
            PlugIn Pbx = CreatePlugIn(Host, "Pbx", Device =>
            {
                Device["TrunkGroupName"] = "Trunk";
                Device["NumberPrefix"] = "9";
                Device["CreateRoutingRecord"] = true;
                // On a Pbx row Option4 turns on SyncPhotos, the last item checked for it below.
                Device["Option4"] = true;
            });
            PlugIn Other = CreatePlugIn(Host, "Status", Device => Device["Vendor"] = "Google");
            PlugIn OtherType = CreatePlugIn(Host, "Bridge");

            Assert.Equal((PlugInType.Status, "Teams Status", "Teams-Status", Token), (Status.Entry.Type, Status.Entry.Source, Status.Entry.SourceType, Status.Entry.Identifier));
            Assert.Equal((true, false, true, false, true), (Status.Entry.SyncAway, Status.Entry.SyncDoNotDisturb, Status.Entry.SyncStatusText, Status.Entry.SyncPhotos, Status.Entry.SyncCalls));
            Assert.Equal((PlugInType.Pbx, "Teams Pbx", "Trunk", "9", true, true), (Pbx.Entry.Type, Pbx.Entry.Source, Pbx.Entry.TrunkGroupName, Pbx.Entry.NumberPrefix, Pbx.Entry.CreateRoutingRecord, Pbx.Entry.SyncPhotos));
            Assert.True(Status.Entry.LicenseRequired && Pbx.Entry.LicenseRequired);
            Assert.Null(Other.Entry);
            Assert.Null(OtherType.Entry);

            // Registration refused: the error is raised and the host hears nothing more.
            Assert.Equal("Teams-PBX", Host.Errors["ERR:00219"]);
            // Only the first word of each logged call is compared: one Register and one AddError
            // per plug-in, in creation order. The two rows without an entry add no calls at all.
            Assert.Equal(new[] { "Register", "AddError", "Register", "AddError" }, Host.Calls.Select(Line => Line.Split(' ')[0]));
            Assert.False(Status.Entry.Initialized || Pbx.Entry.Initialized);

            // Unregistering uses the entry's SourceType, Teams-Status, as the logged call shows.
            Status.Dispose();
            Assert.StartsWith("UnRegister Teams-Status", Host.Calls.Last());
        }

        [Fact]
        public void InterfaceMembersAnswerAsWritten()
        {
            PlugIn PlugIn = CreatePlugIn(new Host(), "Pbx");
            Assert.Equal(RESULT.NotImplemented, PlugIn.SetUserState("User", UserStateEx.UserStateAway, PostProcessingCause.Manual));
            Assert.Equal(RESULT.NotImplemented, PlugIn.SyncCheck("Sales"));
            Assert.Equal(new[] { RESULT.OK, RESULT.OK, RESULT.OK, RESULT.OK, RESULT.OK }, new[]
            {
                PlugIn.LogOnUserToGroup("Sales", "User"),
                PlugIn.LogOffUserFromGroup("Sales", "User"),
                PlugIn.CreateGroup("Sales", GroupType.Normal),
                PlugIn.DeleteGroup("Sales", GroupType.Normal),
                PlugIn.SortGroupMembers("Sales")
            });
        }
    }
}

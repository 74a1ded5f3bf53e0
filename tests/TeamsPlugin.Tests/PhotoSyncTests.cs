/*
 * Runs a Status and a Pbx plug-in with photo sync on and checks that a user's directory photo
 * reaches each host. A user without a photo gets an empty image and name. The photo loop is
 * started beside the normal sync, and DeleteEmptyPhotos is set in the registry once the loops have
 * written it. Without photo sync, the photo task returns already completed.
 */
using System.Threading.Tasks;
using Xunit;
using static TeamsPlugin.Tests.Fixture;
using Host = QueueController.QueueController;

namespace TeamsPlugin.Tests
{
    public class PhotoSyncTests
    {
        [Fact]
        public void PhotosReachTheHostAndMissingOnesAreEmptied()
        {
            byte[] Photo = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            WriteDirectory(new[] { User(1, Mail(1), "+49 30 1", "Available", "Available", Photo: Photo), User(2, Mail(2), "+49 30 2", "Available", "Available") }, Group("9a8b7c6d-5e4f-4a3b-8c2d-1e0f9a8b7c03", "Service", 1, 2));
            Host StatusHost = new Host();
            Host PbxHost = new Host();
            // Option4 on the row turns on SyncPhotos for both plug-in types.
            PlugIn Status = CreatePlugIn(StatusHost, "Status", Device => Device["Option4"] = true);
            PlugIn Pbx = CreatePlugIn(PbxHost, "Pbx", Device => Device["Option4"] = true);
            foreach (PlugIn PlugIn in new[] { Status, Pbx })
            {
                _ = Task.Run(PlugIn.Sync);
                _ = Task.Run(PlugIn.SyncUserPhotos);
            }
            // SetOption blocks until the sync loops have created the registry value, so it also
            // waits for their first pass.
            SetOption("DeleteEmptyPhotos", 1);

            // The first photo pass comes about 30 passes after the start.
            Until(() => StatusHost.Users.TryGetValue(Mail(2), out var User) && User.ContainsKey("ImageName") && PbxHost.Users.TryGetValue("User 2", out User) && User.ContainsKey("ImageName"), 90);
            Until(() => StatusHost.Users[Mail(1)].ContainsKey("Image") && PbxHost.Users["User 1"].ContainsKey("ImageName"));
            Assert.Equal(Photo, StatusHost.Users[Mail(1)]["Image"]);
            Assert.Equal(Photo, PbxHost.Users["User 1"]["Image"]);
            // The Pbx host names the image after the user's id.
            Assert.Equal(UserId(1), PbxHost.Users["User 1"]["ImageName"]);
            foreach (Host Host in new[] { StatusHost, PbxHost })
            {
                // The Status host keys users by mail address, the Pbx host by display name.
                var User = Host == StatusHost ? Host.Users[Mail(2)] : Host.Users["User 2"];
                Assert.Equal(new byte[0], User["Image"]);
                Assert.Equal(string.Empty, User["ImageName"]);
            }
            Status.Dispose();
            Pbx.Dispose();
        }

        [Fact]
        public void WithoutSyncPhotosTheTaskEndsAtOnce()
        {
            PlugIn PlugIn = CreatePlugIn(new Host(), "Status");
            Assert.True(PlugIn.SyncUserPhotos().IsCompleted);
        }
    }
}

/*
 * Builds every Teams app package that the two plug-ins can produce, then opens each zip to check
 * its contents. Each pass deletes the file and calls CreateApplicationFile with the entry's type
 * and identifier. It then expects exactly the two icons and a manifest with no unfilled
 * placeholder, the expected id, and a tab URL under the device's host. Running the list twice
 * shows that a rebuild gives the same id again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using PlugInInterface.Enums;
using Xunit;
using static TeamsPlugin.Tests.Fixture;
using Host = QueueController.QueueController;

namespace TeamsPlugin.Tests
{
    public class ApplicationFileTests
    {
        [Fact]
        public async Task PackagesHoldImagesAndAFilledManifest()
        {
            // Fixed tokens replace the fixture's random one because the expected file names embed
            // the token and must be known in advance.
            PlugIn Status = CreatePlugIn(new Host(), "Status", Device => Device["Token"] = "3f2504e0-4f89-11d3-9a0c-0305e82c3301");
            PlugIn Pbx = CreatePlugIn(new Host(), "Pbx", Device => Device["Token"] = "7c9e6679-7425-40de-944b-e07fc1f90ae7");
            // Packages are looked for in an Apps folder beside the plug-in assembly.
            string Apps = Path.Combine(Path.GetDirectoryName(typeof(PlugIn).Assembly.Location), "Apps");

            // The expected ids are the version 5 GUIDs of the entry's Identifier and the package name.
            var Packages = new (PlugIn PlugIn, PlugInType Type, string Identifier, string File, string Id)[]
            {
                (Status, PlugInType.Status, "Status", "TeamsApp-Status-3f2504e0-4f89-11d3-9a0c-0305e82c3301.zip", "d5efb989-b3c5-5512-9b2d-25a3377019ca"),
                (Status, PlugInType.Admin, "Status", "TeamsApp-Admin-Generic.zip", "46117dd1-d249-52c9-82b5-c613711c4fee"),
                (Status, PlugInType.Operator, "Status", "TeamsApp-OperatorBoard-3f2504e0-4f89-11d3-9a0c-0305e82c3301.zip", "bbb75bb3-6c0f-559f-b2ed-2456d537e5a8"),
                (Status, PlugInType.SkillMatrix, "Status", "TeamsApp-SkillMatrix-3f2504e0-4f89-11d3-9a0c-0305e82c3301.zip", "61342e1a-3314-5fc1-b340-3dcc54fb2981"),
                (Pbx, PlugInType.Pbx, "Teams", "TeamsApp-Pbx-7c9e6679-7425-40de-944b-e07fc1f90ae7.zip", "a7d306be-e59a-5bf1-8a8a-2af0873132a2"),
                (Pbx, PlugInType.Operator, "Teams", "TeamsApp-OperatorBoard-7c9e6679-7425-40de-944b-e07fc1f90ae7.zip", "48cf951d-bcfa-574c-829a-dfd03b1597af"),
                (Pbx, PlugInType.SkillMatrix, "Teams", "TeamsApp-SkillMatrix-7c9e6679-7425-40de-944b-e07fc1f90ae7.zip", "6fbf8ec9-8475-5e2d-9fba-49568dfe05c4"),
            };

            foreach (var Package in Packages.Concat(Packages))
            {
                string FileName = Path.Combine(Apps, Package.File);
                // File.Delete does nothing when the file is absent, so the first pass needs no
                // existing package. Deleting first means the zip opened below is the one just
                // written.
                File.Delete(FileName);
                await Package.PlugIn.CreateApplicationFile(Package.Type, Package.Identifier);

                using (ZipFile Zip = new ZipFile(FileName))
                {
                    // Entry order matters here because Assert.Equal compares the two sequences
                    // item by item.
                    Assert.Equal(new[] { "color.png", "outline.png", "manifest.json" }, Zip.Cast<ZipEntry>().Select(Entry => Entry.Name));
                    string Manifest = new StreamReader(Zip.GetInputStream(Zip.GetEntry("manifest.json"))).ReadToEnd();
                    Assert.DoesNotContain("[App.", Manifest);
                    JsonElement Root = JsonDocument.Parse(Manifest).RootElement;
                    Assert.Equal(Package.Id, Root.GetProperty("id").GetString());
                    Assert.StartsWith("https://queue.contoso.example/QueueController/", Root.GetProperty("staticTabs")[0].GetProperty("contentUrl").GetString());
                }
            }
        }
    }
}

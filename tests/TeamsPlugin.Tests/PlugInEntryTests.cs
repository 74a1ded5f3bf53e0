/*
 * Checks PlugInEntry on its own. Equality and the default test depend only on the identifier, and
 * the Initialized setter signals its event just when it turns true. The XML form keeps enum values
 * as numbers and leaves out runtime fields.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using PlugInInterface;
using PlugInInterface.Enums;
using Xunit;

namespace TeamsPlugin.Tests
{
    public class PlugInEntryTests
    {
        [Fact]
        public void EqualityAndDefaultRestOnIdentifier()
        {
            Guid Identifier = Guid.NewGuid();
            PlugInEntry Entry = new PlugInEntry { Identifier = Identifier, Source = "A" };
            // Source and Type differ from Entry, yet both entries count as equal and hash alike.
            PlugInEntry Same = new PlugInEntry { Identifier = Identifier, Source = "B", Type = PlugInType.Pbx };

            Assert.True(Entry == Same && Entry.Equals(Same) && Entry.GetHashCode() == Same.GetHashCode());
            Assert.True(Entry != new PlugInEntry() && Entry != null && !Entry.Equals(null));
            // An entry whose Identifier is Guid.Empty counts as default, just like null.
            Assert.True(PlugInEntry.IsNullOrDefault(null) && PlugInEntry.IsNullOrDefault(new PlugInEntry { Identifier = Guid.Empty }));
            Assert.True(PlugInEntry.IsDefault(PlugInEntry.Default) && !PlugInEntry.IsNullOrDefault(Entry));
            // The prefix goes in front of the number, so 9 and 123 give 9123.
            Assert.Equal("9123", new PlugInEntry { NumberPrefix = "9" }.ToCompleteNumber("123"));
        }

        [Fact]
        public void InitializedSignalsOnlyTheChangeToTrue()
        {
            PlugInEntry Entry = new PlugInEntry { SignalEvent = new AutoResetEvent(false) };

            Entry.Initialized = true;
            // WaitOne(0) on an AutoResetEvent also resets it, so each check sees only a signal set
            // since the previous one. Setting true again, or setting false, leaves it unset.
            Assert.True(Entry.SignalEvent.WaitOne(0));
            Entry.Initialized = true;
            Assert.False(Entry.SignalEvent.WaitOne(0));
            Entry.Initialized = false;
            Assert.False(Entry.SignalEvent.WaitOne(0));
        }

        [Fact]
        public void XmlFormKeepsNumbersAndLeavesOutRuntimeState()
        {
            PlugInEntry Entry = new PlugInEntry { Type = PlugInType.Status, LicenseType = PlugInLicenseType.PerUniqueUser | PlugInLicenseType.PerUniqueGroup, Exception = new Exception("runtime") };
            XmlSerializer Serializer = new XmlSerializer(typeof(PlugInEntry));
            StringWriter Writer = new StringWriter();
            Serializer.Serialize(Writer, Entry);
            string Xml = Writer.ToString();

            Assert.Contains("<Type>4</Type>", Xml);
            // The two combined flags are written as a space-separated list.
            Assert.Contains("<LicenseType>2 8</LicenseType>", Xml);
            Assert.Contains("<LastGroupUpdate>", Xml);
            foreach (string Ignored in new[] { "<Color>", "<Exception>", "<SignalEvent>", "<LastUserUpdate>", "<HueColor>" })
            {
                Assert.DoesNotContain(Ignored, Xml);
            }
            PlugInEntry Read = (PlugInEntry)Serializer.Deserialize(new StringReader(Xml));
            // Reading the XML back keeps the identifier and type.
            Assert.Equal((Entry.Identifier, PlugInType.Status), (Read.Identifier, Read.Type));
        }
    }
}

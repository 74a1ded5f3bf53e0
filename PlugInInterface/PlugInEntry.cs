/*
 * Describes one plug-in: its kind, license, sync and routing options, number prefix and runtime
 * references to plug-in objects. Identity rests on Identifier alone: Equals, GetHashCode and the
 * == and != operators all compare that Guid, and the shared Default entry uses Guid.Empty. Members
 * marked XmlIgnore, such as the plug-in references, images, colors and SignalEvent, are left out
 * when XmlSerializer writes an entry. Setting Initialized to true sets SignalEvent, releasing a
 * thread that waits on it.
 */
#nullable enable
using System;
using System.Drawing;
using System.Threading;
using System.Xml.Serialization;
using PlugInInterface.Enums;

#pragma warning disable 8632

namespace PlugInInterface
{
    public class PlugInEntry
    {
        /// <summary>
        /// Casting to object keeps the overloaded == out of these checks, since that operator calls
        /// object.Equals and would lead back here; the Guids are then compared by value.
        /// </summary>
        protected bool Equals(PlugInEntry? other)
        {
            if ((object?)other == null) return false;
            else if ((object)this == (object)other) return true;
            else return object.Equals(other.Identifier, Identifier);
        }

        /// <summary>
        /// The exact type check means an instance of a derived class never equals a plain
        /// PlugInEntry, even with the same Identifier. Here this == obj compares references,
        /// because obj is typed object.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (obj == null) return false;
            else if (this == obj) return true;
            else if (obj.GetType() != GetType()) return false;
            else return Equals((PlugInEntry)obj);
        }

        /// <summary>
        /// Hashing Identifier alone matches Equals; an entry used as a dictionary key or set member
        /// must keep its Identifier unchanged while stored.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// object.Equals returns true for two nulls, false when only one is null, and otherwise
        /// calls left.Equals(right).
        /// </summary>
        public static bool operator ==(PlugInEntry? left, PlugInEntry? right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(PlugInEntry? left, PlugInEntry? right)
        {
            return ! object.Equals(left, right);
        }

        [XmlIgnore]
        public static PlugInEntry? Zero { get => null; }

        /// <summary>
        /// Any plain PlugInEntry whose Identifier is Guid.Empty equals Default, so new PlugInEntry
        /// { Identifier = Guid.Empty } gives true even with other fields changed.
        /// </summary>
        public static bool IsNullOrDefault(PlugInEntry? value)
        {
            if (value == null) return true;
            return value == Default;
        }

        /// <summary>
        /// Unlike IsNullOrDefault, this returns false for null.
        /// </summary>
        public static bool IsDefault(PlugInEntry? value)
        {
            return value == Default;
        }

        [XmlIgnore]
        public virtual IPBXPlugIn? Pbx { get; set; } = null;

        [XmlIgnore]
        public virtual IStatusPlugIn? Status { get; set; } = null;

        [XmlIgnore]
        public virtual IPlugIn? PlugIn { get; set; } = null;

        public virtual PlugInLicenseType LicenseType { get; set; } = PlugInLicenseType.None;

        public virtual bool LicenseRequired { get; set; }

        /// <summary>
        /// SignalEvent is set only when the value changes from false to true. Setting true again,
        /// or setting false, signals nothing, and a null SignalEvent is skipped.
        /// </summary>
        public virtual bool Initialized
        {
            get => _initialized;
            set { if (value != _initialized) if (value) SignalEvent?.Set(); _initialized = value; }
        }

        public virtual bool Persistent { get; set; }

        public virtual TriState Reachable { get; set; } = TriState.NotSet;

        [XmlIgnore]
        public virtual DateTime LastUserUpdate { get; set; } = DateTime.MaxValue;

        public virtual DateTime LastGroupUpdate { get; set; } = DateTime.MaxValue;

        public virtual DateTime LastCallUpdate { get; set; } = DateTime.MaxValue;

        public virtual PlugInType Type { get; set; } = PlugInType.Unknown;

        [XmlIgnore]
        public virtual AutoResetEvent? SignalEvent { get; set; }

        /// <summary>
        /// Each new instance gets a fresh Guid; XmlSerializer constructs an entry first and then
        /// assigns Identifier from the data when the data holds one.
        /// </summary>
        public virtual Guid Identifier { get; set; } = Guid.NewGuid();

        public virtual string Host { get; set; } = string.Empty;

        public virtual string ConfigurationUrl { get; set; } = string.Empty;

        public virtual string Source { get; set; } = "CustomPBX";

        public virtual string SourceType { get; set; } = string.Empty;

        public virtual string NumberPrefix { get; set; } = string.Empty;

        public virtual string TrunkGroupName { get; set; } = string.Empty;

        public virtual bool CreateRoutingRecord { get; set; } = false;

        public virtual bool SyncCalls { get; set; } = false;

        public virtual bool SyncAway { get; set; } = false;

        public virtual bool SyncDoNotDisturb { get; set; } = false;

        public virtual bool SyncStatusText { get; set; } = false;

        public virtual bool SyncPhotos { get; set; } = false;

        public virtual bool IgnoreAwayForRouting { get; set; } = false;

        public virtual bool IgnoreDoNotDisturbForRouting { get; set; } = false;

        [XmlIgnore]
        public virtual Color Color { get; set; } = Color.Black;

        [XmlIgnore]
        public virtual string HueColor { get; set; } = "FF0000";

        [XmlIgnore]
        public virtual Image? SmallImage { get; set; }

        [XmlIgnore]
        public virtual Image? LargeImage { get; set; }

        [XmlIgnore]
        public virtual Exception? Exception { get; set; } = null;

        /// <summary>
        /// A single shared instance whose setters stay public, so any change to it is seen by every
        /// user of Default.
        /// </summary>
        [XmlIgnore]
        public static PlugInEntry Default { get; } = new PlugInEntry
        {
            Identifier = Guid.Empty,    // same as default guid!
            Type = PlugInType.Default,
            Source = "SwyxWare",
            SourceType = "SwyxWare",
            Color = Color.DarkRed
        };

        private bool _initialized = false;

        /// <summary>
        /// Plain concatenation: prefix "9" with "123" gives "9123", an empty prefix returns the
        /// number unchanged, and a null number yields just the prefix.
        /// </summary>
        public string ToCompleteNumber(string InternalNumber)
        {
            return NumberPrefix + InternalNumber;
        }

        /// <summary>
        /// For example, Source "CustomPBX" gives "PlugIn::CustomPBX(", then the Guid in hyphenated
        /// form, then "):".
        /// </summary>
        public string ToTraceIdentifier()
        {
            return string.Format("PlugIn::{0}({1}):", Source, Identifier);
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}",
                "Type", Type, "Source", Source, "NumberPrefix", NumberPrefix, "Identifier", Identifier);
        }
    }
}

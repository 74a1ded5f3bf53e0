/*
 * License modes marked as Flags with power-of-two values, so they combine with bitwise OR: PerUser
 * | PerGroup is 5, a value with no member of its own.
 */
#nullable enable
using System;
using System.Xml.Serialization;

namespace PlugInInterface.Enums
{
    [Serializable]
    [Flags]
    public enum PlugInLicenseType
    {
        [XmlEnum("0")]
        None = 0,
        [XmlEnum("1")]
        PerUser = 1,
        [XmlEnum("2")]
        PerUniqueUser = 2,
        [XmlEnum("4")]
        PerGroup = 4,
        [XmlEnum("8")]
        PerUniqueGroup = 8
    }
}

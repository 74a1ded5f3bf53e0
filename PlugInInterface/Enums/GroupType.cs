/*
 * Kinds of group, numbered 0 to 8 and written by XmlSerializer as their number text through
 * XmlEnum. IPBXPlugIn's CreateGroup and DeleteGroup take one of these together with the group
 * name.
 */
#nullable enable
using System;
using System.Xml.Serialization;

namespace PlugInInterface.Enums
{
    [Serializable]
    public enum GroupType
    {
        [XmlEnum("0")]
        Normal = 0,
        [XmlEnum("1")]
        LoggedOff = 1,
        [XmlEnum("2")]
        Sorted = 2,
        [XmlEnum("3")]
        SortedGlobal = 3,
        [XmlEnum("4")]
        LogonControl = 4,
        [XmlEnum("5")]
        Supervisor = 5,
        [XmlEnum("6")]
        ViewOnly = 6,
        [XmlEnum("7")]
        ViewRestricted = 7,
        [XmlEnum("8")]
        Special = 8
    }
}

/*
 * Plug-in kinds, written as number text through XmlEnum. PlugInEntry.Type starts at Unknown, while
 * PlugInEntry.Default is created with Default (2). Pbx, Status and TeamsCall share names with the
 * IPBXPlugIn, IStatusPlugIn and ITeamsCallsPlugIn interfaces.
 */
#nullable enable
using System;
using System.Xml.Serialization;

namespace PlugInInterface.Enums
{
    [Serializable]
    public enum PlugInType
    {
        [XmlEnum("0")]
        Unknown = 0,
        [XmlEnum("1")]
        Undefined = 1,
        [XmlEnum("2")]
        Default = 2,
        [XmlEnum("3")]
        Pbx = 3,
        [XmlEnum("4")]
        Status = 4,
        [XmlEnum("5")]
        Photos = 5,
        [XmlEnum("6")]
        Admin = 6,
        [XmlEnum("7")]
        Operator = 7,
        [XmlEnum("8")]
        SkillMatrix = 8,
        [XmlEnum("9")]
        TeamsCall = 9
    }
}

/*
 * Kinds of event source; XmlEnum makes XmlSerializer write each member as its number text, such as
 * "2" for Queue, not as its name.
 */
#nullable enable
using System;
using System.Xml.Serialization;

namespace PlugInInterface.Enums
{
    [Serializable]
    public enum EventType
    {
        [XmlEnum("0")]
        Unknown = 0,
        [XmlEnum("1")]
        User = 1,
        [XmlEnum("2")]
        Queue = 2
    }
}

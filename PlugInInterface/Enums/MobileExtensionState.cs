/*
 * States of a mobile extension, written by XmlSerializer as the number text "0", "1" or "2".
 */
#nullable enable
using System;
using System.Xml.Serialization;

namespace PlugInInterface.Enums
{
    [Serializable]
    public enum MobileExtensionState
    {
        [XmlEnum("0")]
        NotInitialized = 0,
        [XmlEnum("1")]
        Disabled = 1,
        [XmlEnum("2")]
        Enabled = 2
    }
}

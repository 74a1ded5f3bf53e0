/*
 * Cause values passed with a user state to IStatusPlugIn.SetUserState, written by XmlSerializer as
 * number text from 0 to 14 through XmlEnum.
 */
#nullable enable
using System;
using System.Xml.Serialization;

namespace PlugInInterface.Enums
{
    [Serializable]
    public enum PostProcessingCause
    {
        [XmlEnum("0")]
        Unknown = 0,
        [XmlEnum("1")]
        None = 1,
        [XmlEnum("2")]
        Manual = 2,
        [XmlEnum("3")]
        CallRouting = 3,
        [XmlEnum("4")]
        Outgoing = 4,
        [XmlEnum("5")]
        AutoLogOff = 5,
        [XmlEnum("6")]
        Paused = 6,
        [XmlEnum("7")]
        InCall = 7,
        /// <summary>
        /// Pickup and rating each have a Started and a Finished member, with consecutive values 8–9
        /// and 10–11.
        /// </summary>
        [XmlEnum("8")]
        PickupStarted = 8,
        [XmlEnum("9")]
        PickupFinished = 9,
        [XmlEnum("10")]
        RatingStarted = 10,
        [XmlEnum("11")]
        RatingFinished = 11,
        [XmlEnum("12")]
        Custom = 12,
        [XmlEnum("13")]
        Failure = 13,
        [XmlEnum("14")]
        Persistent = 14
    }
}

/*
 * Filter kinds as plain int values from 0 to 19 with no gaps; without XmlEnum attributes,
 * XmlSerializer writes these by member name, unlike the XmlEnum-marked enums.
 */
#nullable enable
namespace PlugInInterface.Enums
{
    public enum FilterType
    {
        Unknown = 0,
        None = 1,
        Group = 2,
        User = 3,
        NoGroup = 4,
        NoUser = 5,
        UsersAround = 6,
        LoggedOn = 7,
        LoggedOff = 8,
        Sorted = 9,
        LogonControl = 10,
        Supervisor = 11,
        ViewOnly = 12,
        ViewRestricted = 13,
        LoggedOnAndOff = 14,
        LoggedOnAndOwn = 15,
        Number = 16,            // number
        RemoteNumber = 17,
        Name = 18,              // character string
        Custom = 19         // fully customizable
    }
}

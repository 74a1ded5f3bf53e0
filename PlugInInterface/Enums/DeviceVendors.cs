/*
 * Defines vendor names as string constants.
 */
#nullable enable
namespace PlugInInterface.Enums
{
    public static class DeviceVendors
    {
        public const string None = "None";
        public const string All = "All";
        public const string PhilipsHue = "PhilipsHue";
        public const string Google = "Google";
        /// <summary>
        /// A C# identifier cannot start with a digit, so this member has a leading underscore that
        /// its value "3iMedia" lacks.
        /// </summary>
        public const string _3iMedia = "3iMedia";
        public const string Microsoft = "Microsoft";
        public const string Innovaphone = "Innovaphone";
        public const string Other = "Other";
    }
}

/*
 * Defines the device type names as string constants; unlike the field-key classes, identifiers
 * here use underscores where the values use hyphens.
 */
#nullable enable
namespace PlugInInterface.Enums
{
    public static class DeviceTypes
    {
        /// <summary>
        /// None and All carry the same text as DeviceVendors.None and DeviceVendors.All, so a bare
        /// "All" string does not show whether it names a type or a vendor.
        /// </summary>
        public const string None = "None";
        public const string All = "All";

        public const string Bridge = "Bridge";
        public const string Light = "Light";
        public const string Pbx = "Pbx";
        public const string TeamsCall = "TeamsCall";
        public const string Status = "Status";
        public const string Trigger = "Trigger";

        /// <summary>
        /// Kimiko_Voicebot holds "Kimiko-Voicebot", so nameof(DeviceTypes.Kimiko_Voicebot) does not
        /// match the stored value; compare against the constant itself, not the member name.
        /// </summary>
        public const string Kimiko_Voicebot = "Kimiko-Voicebot";
        public const string Kimiko_Transcription = "Kimiko-Transcription";
        public const string Wallboard = "Wallboard";
        public const string Wallboard_Entry = "Wallboard-Entry";
        public const string Wallboard_Image = "Wallboard-Image";

        public const string External_Calendar = "External-Calendar";
        public const string Imported_Calendar = "Imported-Calendar";

        public const string Exchange_Server = "Exchange-Server";
        public const string Exchange_Online = "Exchange-Online";
        public const string Exchange_Resource = "Exchange-Resource";

        public const string API_Services = "API-Services";
        public const string Text_To_Speech_Service = "Text-To-Speech-Service";
        public const string Speech_Recognition_Service = "Speech-Recognition-Service";
        public const string Translation_Service = "Translation-Service";
        public const string Text_To_Speech_Announcement = "Text-To-Speech-Announcement";
        public const string Text_To_Speech_Sample_Announcement = "Text-To-Speech-Sample-Announcement";
    }
}

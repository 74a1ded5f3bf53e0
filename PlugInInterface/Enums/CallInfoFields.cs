/*
 * Defines the string keys for call information fields, one public const per field. Every
 * constant's value spells its own identifier, so CallInfoFields.CallID and
 * nameof(CallInfoFields.CallID) give the same text "CallID". Because these are const, C# copies
 * each value into every assembly that uses it at compile time, so a changed value reaches those
 * assemblies only after they are rebuilt. Several keys also appear in GroupInfoFields with
 * identical text, such as IsDeleted, IsVirtual, VirtualIdentifier, Source and LastUpdated, so code
 * that keeps keys of different kinds in one map cannot tell these apart by key alone.
 */
#nullable enable
namespace PlugInInterface.Enums
{
    public static class CallInfoFields
    {
        public const string CallID = "CallID";
        /// <summary>
        /// The origination party has five keys: an unresolved name, then number, name, e-mail and
        /// plug-in. The called party and the destination party below repeat this five-key pattern,
        /// so a new party field belongs in all three places to keep them aligned.
        /// </summary>
        public const string UnresolvedOriginationName = "UnresolvedOriginationName";
        public const string OriginationNumber = "OriginationNumber";
        public const string OriginationName = "OriginationName";
        public const string OriginationEMail = "OriginationEMail";
        public const string OriginationPlugIn = "OriginationPlugIn";
        public const string UnresolvedCalledName = "UnresolvedCalledName";
        public const string CalledNumber = "CalledNumber";
        public const string CalledName = "CalledName";
        public const string CalledEMail = "CalledEMail";
        public const string CalledPlugIn = "CalledPlugIn";
        public const string UnresolvedDestinationName = "UnresolvedDestinationName";
        public const string DestinationNumber = "DestinationNumber";
        public const string DestinationName = "DestinationName";
        public const string DestinationEMail = "DestinationEMail";
        public const string DestinationPlugIn = "DestinationPlugIn";
        /// <summary>
        /// Device names exist only for the origination and destination parties; the called party
        /// has no matching key.
        /// </summary>
        public const string OriginationDeviceName = "OriginationDeviceName";
        public const string DestinationDeviceName = "DestinationDeviceName";
        public const string Custom7 = "Custom7";
        public const string Charges = "Charges";
        public const string ProjectNumber = "ProjectNumber";
        /// <summary>
        /// The time-related keys are grouped here, from StartTime to LastViewedTime; this class
        /// fixes only their names, not the types of their values.
        /// </summary>
        public const string StartTime = "StartTime";
        public const string ConnectTime = "ConnectTime";
        public const string ScriptConnectTime = "ScriptConnectTime";
        public const string HeldTime = "HeldTime";
        public const string DisconnectTime = "DisconnectTime";
        public const string DisconnectTimeout = "DisconnectTimeout";
        public const string LastViewedTime = "LastViewedTime";
        /// <summary>
        /// The conference keys are ConferenceID plus room numbers and an associated name, address,
        /// numbers and type.
        /// </summary>
        public const string ConferenceID = "ConferenceID";
        public const string ConferenceRoomNumbers = "ConferenceRoomNumbers";
        public const string ConferenceAssociatedName = "ConferenceAssociatedName";
        public const string ConferenceAssociatedAddress = "ConferenceAssociatedAddress";
        public const string ConferenceAssociatedNumbers = "ConferenceAssociatedNumbers";
        public const string ConferenceAssociatedType = "ConferenceAssociatedType";
        public const string IsVirtualConferencePlanned = "IsVirtualConferencePlanned";
        public const string Duration = "Duration";
        public const string State = "State";
        public const string StateConference = "StateConference";
        public const string IsActive = "IsActive";
        public const string IsAdHocConference = "IsAdHocConference";
        public const string IsVirtualConference = "IsVirtualConference";
        public const string IsInternal = "IsInternal";
        public const string IsIncoming = "IsIncoming";
        public const string IsOutgoing = "IsOutgoing";
        public const string IsCallback = "IsCallback";
        public const string IsMobileExtensionManager = "IsMobileExtensionManager";
        public const string IsCTIPlus = "IsCTIPlus";
        public const string IsMonitoring = "IsMonitoring";
        public const string IsCallInfoAdded = "IsCallInfoAdded";
        public const string IsRecordingRestricted = "IsRecordingRestricted";
        public const string CallInfo = "CallInfo";
        public const string IsConnectedToCallRouting = "IsConnectedToCallRouting";
        public const string IsOnHold = "IsOnHold";
        public const string IsConnected = "IsConnected";
        public const string IsDisconnected = "IsDisconnected";
        public const string IsProcessed = "IsProcessed";
        public const string IsVirtual = "IsVirtual";
        public const string IsVisible = "IsVisible";
        public const string IsDeleted = "IsDeleted";
        public const string VirtualIdentifier = "VirtualIdentifier";
        public const string Source = "Source";
        public const string LastUpdated = "LastUpdated";
        public const string PowerShellObject = "PowerShellObject";
    }
}

/*
 * Defines the string keys for group information fields, each value spelling its own identifier.
 * Member keys come in three parallel families, Members, VirtualMembers and MemberIDs. Each family
 * is split by the suffixes LoggedOn, LoggedOff, Sorted, LogonControl, Supervisor, ViewOnly and
 * ViewRestricted, which mostly echo GroupType member names. Count keys, Is- flags and four keys
 * for adding and removing members follow. As const strings, the values are copied into callers
 * when they compile, so a changed value needs those callers rebuilt.
 */
#nullable enable
namespace PlugInInterface.Enums
{
    public static class GroupInfoFields
    {
        public const string Name = "Name";
        public const string VirtualName = "VirtualName";
        public const string PreviousName = "PreviousName";
        public const string Comment = "Comment";
        public const string CallingType = "CallingType";
        public const string CallingTimeout = "CallingTimeout";
        public const string ID = "ID";
        /// <summary>
        /// The ID keys cover LoggedOff, Sorted, LogonControl, Supervisor, ViewOnly and
        /// ViewRestricted. There is no SortedGlobal or Special variant like those in GroupType, and
        /// no IDLoggedOn.
        /// </summary>
        public const string IDLoggedOff = "IDLoggedOff";
        public const string IDSorted = "IDSorted";
        public const string IDLogonControl = "IDLogonControl";
        public const string IDSupervisor = "IDSupervisor";
        public const string IDViewOnly = "IDViewOnly";
        public const string IDViewRestricted = "IDViewRestricted";
        /// <summary>
        /// InternalNumber and AlternativeNumber are single-number keys, while InternalNumbers is a
        /// separate plural key.
        /// </summary>
        public const string InternalNumber = "InternalNumber";
        public const string AlternativeNumber = "AlternativeNumber";
        public const string InternalNumbers = "InternalNumbers";
        public const string IsHidden = "IsHidden";
        public const string Members = "Members";
        public const string MembersLoggedOn = "MembersLoggedOn";
        public const string MembersLoggedOff = "MembersLoggedOff";
        public const string MembersSorted = "MembersSorted";
        /// <summary>
        /// Only the Members family has a SortedGlobal key; VirtualMembers and MemberIDs stop at
        /// Sorted, so adding a sort variant means checking all three families.
        /// </summary>
        public const string MembersSortedGlobal = "MembersSortedGlobal";
        public const string MembersLogonControl = "MembersLogonControl";
        public const string MembersSupervisor = "MembersSupervisor";
        public const string MembersViewOnly = "MembersViewOnly";
        public const string MembersViewRestricted = "MembersViewRestricted";
        public const string VirtualMembers = "VirtualMembers";
        public const string VirtualMembersLoggedOn = "VirtualMembersLoggedOn";
        public const string VirtualMembersLoggedOff = "VirtualMembersLoggedOff";
        public const string VirtualMembersSorted = "VirtualMembersSorted";
        public const string VirtualMembersLogonControl = "VirtualMembersLogonControl";
        public const string VirtualMembersSupervisor = "VirtualMembersSupervisor";
        public const string VirtualMembersViewOnly = "VirtualMembersViewOnly";
        public const string VirtualMembersViewRestricted = "VirtualMembersViewRestricted";
        public const string MemberIDs = "MemberIDs";
        public const string MemberIDsLoggedOn = "MemberIDsLoggedOn";
        public const string MemberIDsLoggedOff = "MemberIDsLoggedOff";
        public const string MemberIDsSorted = "MemberIDsSorted";
        public const string MemberIDsLogonControl = "MemberIDsLogonControl";
        public const string MemberIDsSupervisor = "MemberIDsSupervisor";
        public const string MemberIDsViewOnly = "MemberIDsViewOnly";
        public const string MemberIDsViewRestricted = "MemberIDsViewRestricted";
        /// <summary>
        /// The CountGroup keys carry a Group infix and include Available. The Count keys after them
        /// cover logged on, logged off, busy, away and DND without that infix.
        /// </summary>
        public const string CountGroup = "CountGroup";
        public const string CountGroupLoggedOn = "CountGroupLoggedOn";
        public const string CountGroupLoggedOff = "CountGroupLoggedOff";
        public const string CountGroupAvailable = "CountGroupAvailable";
        public const string CountLoggedOn = "CountLoggedOn";
        public const string CountLoggedOff = "CountLoggedOff";
        public const string CountBusy = "CountBusy";
        public const string CountAway = "CountAway";
        public const string CountDND = "CountDND";
        /// <summary>
        /// The post-processing counts use suffixes matching the PostProcessingCause names Manual,
        /// Paused, Outgoing, CallRouting, AutoLogOff and Custom. Pickup has no cause of that exact
        /// name, only PickupStarted and PickupFinished.
        /// </summary>
        public const string CountPostProcessingManual = "CountPostProcessingManual";
        public const string CountPostProcessingPaused = "CountPostProcessingPaused";
        public const string CountPostProcessingPickup = "CountPostProcessingPickup";
        public const string CountPostProcessingOutgoing = "CountPostProcessingOutgoing";
        public const string CountPostProcessingCallRouting = "CountPostProcessingCallRouting";
        public const string CountPostProcessingAutoLogOff = "CountPostProcessingAutoLogOff";
        public const string CountPostProcessingCustom = "CountPostProcessingCustom";
        public const string IsSpecialGroupRequired = "IsSpecialGroupRequired";
        public const string IsEveryOneGroup = "IsEveryOneGroup";
        public const string IsAdministrationProfileGroup = "IsAdministrationProfileGroup";
        public const string IsConferencingGroup = "IsConferencingGroup";
        public const string IsPersistent = "IsPersistent";
        public const string IsVirtual = "IsVirtual";
        public const string VirtualNumberPrefix = "VirtualNumberPrefix";
        public const string VirtualIdentifier = "VirtualIdentifier";
        public const string Source = "Source";
        public const string LastUpdated = "LastUpdated";
        public const string IsLicensed = "IsLicensed";
        public const string IsVolatile = "IsVolatile";
        public const string IsDeleted = "IsDeleted";
        /// <summary>
        /// The four action keys pair add and remove with lookup by name or by ID.
        /// </summary>
        public const string AddMemberByName = "AddMemberByName";
        public const string AddMemberByID = "AddMemberByID";
        public const string RemoveMemberByName = "RemoveMemberByName";
        public const string RemoveMemberByID = "RemoveMemberByID";
    }
}

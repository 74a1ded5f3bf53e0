/*
 * Defines the string keys that name user information fields, plus the user state enumeration. Each
 * key in UserInfoFields is a constant whose value is spelled exactly like its own identifier.
 * UserStateEx carries XML mappings so that its members serialize as their numeric values rather
 * than their names.
 */
namespace PlugInInterface.Enums
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Comments group the keys into base, state, post processing, mobile extension, redirect,
    /// monitoring and miscellaneous fields. The grouping is only for reading, because every member
    /// is an independent string constant.
    /// </summary>
    public static class UserInfoFields
    {
        // base
        public const string Name = nameof(Name);
        /// <summary>
        /// Because nameof yields the identifier, VirtualName holds "VirtualName". Renaming a
        /// constant therefore changes its string too, and any key saved or exchanged under the old
        /// text would no longer match.
        /// </summary>
        public const string VirtualName = nameof(VirtualName);
        public const string ID = nameof(ID);

        // state
        public const string State = nameof(State);
        /// <summary>
        /// Being const, these values are copied into consuming assemblies at compile time, so
        /// changing one means rebuilding every assembly that uses it.
        /// </summary>
        public const string InternalCalls = nameof(InternalCalls);
        public const string IncomingCalls = nameof(IncomingCalls);
        public const string OutgoingCalls = nameof(OutgoingCalls);
        public const string ConferenceCalls = nameof(ConferenceCalls);
        public const string ResultingCallType = nameof(ResultingCallType);
        public const string CallDuration = nameof(CallDuration);
        public const string InternalNumber = nameof(InternalNumber);
        public const string AlternativeNumber = nameof(AlternativeNumber);
        /// <summary>
        /// Singular and plural forms are distinct keys: InternalNumber and InternalNumbers are
        /// different strings, as are PublicNumber and PublicNumbers.
        /// </summary>
        public const string InternalNumbers = nameof(InternalNumbers);
        public const string PublicNumber = nameof(PublicNumber);
        public const string PublicNumbers = nameof(PublicNumbers);
        public const string LearnedNumbers = nameof(LearnedNumbers);
        public const string IsHidden = nameof(IsHidden);
        public const string LoginTime = nameof(LoginTime);
        public const string FreeStatusText = nameof(FreeStatusText);
        public const string AppointmentText = nameof(AppointmentText);
        public const string AppointmentExpirationDate = nameof(AppointmentExpirationDate);
        public const string PresenceData = nameof(PresenceData);
        public const string AdvancedStatusText = nameof(AdvancedStatusText);
        public const string AdvancedStatusExpirationDate = nameof(AdvancedStatusExpirationDate);

        /// <summary>
        /// E-Mail addresses configured for the user.
        /// </summary>
        public const string EMailAddress = nameof(EMailAddress);

        public const string SMTPAddress = nameof(SMTPAddress);
        public const string Description = nameof(Description);
        public const string Location = nameof(Location);
        public const string LocationDescription = nameof(LocationDescription);

        // post processing
        public const string PostProcessingCause = nameof(PostProcessingCause);
        /// <summary>
        /// Each Forced key is a separate string from its plain counterpart, so PostProcessingCause
        /// and PostProcessingCauseForced never match each other in a lookup.
        /// </summary>
        public const string PostProcessingCauseForced = nameof(PostProcessingCauseForced);
        public const string PostProcessingStatusText = nameof(PostProcessingStatusText);
        public const string PostProcessingStatusTextForced = nameof(PostProcessingStatusTextForced);
        public const string PostProcessingDuration = nameof(PostProcessingDuration);
        public const string PostProcessingDurationForced = nameof(PostProcessingDurationForced);
        public const string PostProcessingStartDate = nameof(PostProcessingStartDate);
        public const string PostProcessingEndDate = nameof(PostProcessingEndDate);
        public const string PostProcessingReadyDate = nameof(PostProcessingReadyDate);
        /// <summary>
        /// The IsPostProcessing flags are independent keys, and nothing here ties them to each
        /// other or to IsPostProcessing itself.
        /// </summary>
        public const string IsPostProcessing = nameof(IsPostProcessing);
        public const string IsPostProcessingManual = nameof(IsPostProcessingManual);
        public const string IsPostProcessingPaused = nameof(IsPostProcessingPaused);
        public const string IsPostProcessingPickup = nameof(IsPostProcessingPickup);
        public const string IsPostProcessingRating = nameof(IsPostProcessingRating);
        public const string IsPostProcessingOutgoing = nameof(IsPostProcessingOutgoing);
        public const string IsPostProcessingCallRouting = nameof(IsPostProcessingCallRouting);
        public const string IsPostProcessingAutoLogOff = nameof(IsPostProcessingAutoLogOff);
        public const string IsPostProcessingFailure = nameof(IsPostProcessingFailure);
        public const string IsPostProcessingCustom = nameof(IsPostProcessingCustom);
        public const string IsPostProcessingPersistent = nameof(IsPostProcessingPersistent);
        public const string DeliveryAttempts = nameof(DeliveryAttempts);
        public const string LastCallActivity = nameof(LastCallActivity);

        // mobile extension
        public const string IsMobileExtensionEnabled = nameof(IsMobileExtensionEnabled);
        public const string MobilePhoneNumber = nameof(MobilePhoneNumber);
        public const string MobileExtensionState = nameof(MobileExtensionState);

        // redirect
        public const string IsDefaultForwarding = nameof(IsDefaultForwarding);
        public const string DefaultForwardingNumber = nameof(DefaultForwardingNumber);

        // monotoring
        public const string IsMonitored = nameof(IsMonitored);
        public const string MonitoredBy = nameof(MonitoredBy);
        public const string IsIpPbxLoginAllowed = nameof(IsIpPbxLoginAllowed);
        public const string IpPbxAccessToken = nameof(IpPbxAccessToken);
        public const string IsWindowsLoginAllowed = nameof(IsWindowsLoginAllowed);

        // misc
        public const string IsLocked = nameof(IsLocked);
        public const string IsPersistent = nameof(IsPersistent);
        public const string IsVirtual = nameof(IsVirtual);
        public const string VirtualNumberPrefix = nameof(VirtualNumberPrefix);
        public const string VirtualIdentifier = nameof(VirtualIdentifier);
        public const string Source = nameof(Source);
        public const string LastUpdated = nameof(LastUpdated);
        public const string IsLicensed = nameof(IsLicensed);
        public const string IsVolatile = nameof(IsVolatile);
		public const string IsDeleted = nameof(IsDeleted);
        public const string Image = nameof(Image);
        public const string ImageName = nameof(ImageName);
        public const string Devices = nameof(Devices);
        /// <summary>
        /// The value is simply "Object", the same nameof rule as every other key.
        /// </summary>
        public const string Object = nameof(Object);
    }

    /// <summary>
    /// Members run without gaps from 0 to 19, and each XmlEnum text is the decimal form of its
    /// member's value, so the XML text and a cast to int agree. For example, XmlSerializer writes
    /// UserStateSpeakingExternal as "3", and reading "3" gives back the same member.
    /// </summary>
    [Serializable]
    public enum UserStateEx
	{
		/// <summary>
		/// XmlSerializer matches only the XmlEnum text when reading, so XML holding the name
		/// "UserStateUnavailable" instead of "0" is not accepted. A member added without XmlEnum
		/// would be written by its name, unlike all the others.
		/// </summary>
		[XmlEnum("0")]
		UserStateUnavailable = 0,

		[XmlEnum("1")]
		UserStateLoggedOff = 1,

		[XmlEnum("2")]
		UserStateLoggedOn = 2,

		[XmlEnum("3")]
		UserStateSpeakingExternal = 3,

		[XmlEnum("4")]
		UserStateAlerting = 4,

		[XmlEnum("5")]
		UserStateSpeakingInternal = 5,

		[XmlEnum("6")]
		UserStateAway = 6,

		[XmlEnum("7")]
		UserStateDoNotDisturb = 7,

		[XmlEnum("8")]
		UserStateTransferring = 8,

		[XmlEnum("9")]
		UserStatePresenting = 9,

		[XmlEnum("10")]
		UserStateBusy = 10,

		/// <summary>
		/// From 11 onward the members repeat presence states with an External prefix. The numbers
		/// keep no fixed offset from their internal counterparts: Busy is 10 and ExternalBusy 16,
		/// while Away is 6 and ExternalAway 17.
		/// </summary>
		[XmlEnum("11")]
		UserStateExternalUnavailable = 11,

		[XmlEnum("12")]
		UserStateExternalOffline = 12,

		[XmlEnum("13")]
		UserStateExternalAvailable = 13,

		[XmlEnum("14")]
		UserStateExternalSpeaking = 14,

		[XmlEnum("15")]
		UserStateExternalPresenting = 15,

		[XmlEnum("16")]
		UserStateExternalBusy = 16,

		[XmlEnum("17")]
		UserStateExternalAway = 17,

		[XmlEnum("18")]
		UserStateExternalDoNotDisturb = 18,

		/// <summary>
		/// 19 is the highest defined value. C# allows casting a larger int such as 20 to this type,
		/// but it matches no member, and XmlSerializer cannot write such an undefined value.
		/// </summary>
		[XmlEnum("19")]
		UserStateExternalInCall = 19,
	}
}

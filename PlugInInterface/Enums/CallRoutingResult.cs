/*
 * Lists the outcomes of call routing as int values grouped by tens: 11–14 logged-off routing,
 * 21–24 escalation, 31–33 error, 40–49 general outcomes, 51–54 queue voicemail, 61–65 selection
 * and DTMF, 70–74 closed queue, 80–88 custom actions and 91–99 queue and license errors. In the
 * 10s, 20s, 30s, 60s and 70s, a last digit of 1, 2 or 3 picks destination, special voicemail or
 * default voicemail. In the 10s, 20s and 70s, a 4 picks voicemail destination. Any int can be cast
 * to this enum, so an unlisted value such as 15 passes through without error.
 */
#nullable enable

namespace PlugInInterface.Enums
{
    public enum CallRoutingResult
    {
        Unknown = 0,            // no information available
        ConnectedToLoggedOffDestination = 11,
        ConnectedToLoggedOffSpecialVoicemail = 12,
        ConnectedToLoggedOffDefaultVoicemail = 13,
        ConnectedToLoggedOffVoicemailDestination = 14,
        ConnectedToEscalationDestination = 21,
        ConnectedToEscalationSpecialVoicemail = 22,
        ConnectedToEscalationDefaultVoicemail = 23,
        ConnectedToEscalationVoicemailDestination = 24,
        ConnectedToErrorDestination = 31,
        ConnectedToErrorSpecialVoicemail = 32,
        ConnectedToErrorDefaultVoicemail = 33,
        CallDeflected = 40,     // no routing rule
        ConnectedToDestination = 41,
        CallProcessingError = 42,
        CallLost = 43,      // no destination and no fallbacks available
        QueueSizeExceeded = 44,
        DestinationUnreachableOrLoggedOff  = 45,
        CallTimeoutReached = 46,
        EscalationTimeoutReached = 47,
        CallAborted = 48,
        SelectionPressed = 49,
        ConnectedToQueueSpecialVoicemail = 51,
        ConnectedToQueueDefaultVoicemail = 53,
        ConnectedToQueueVoicemailDestination = 54,
        ConnectedToSelectionDestination = 61,
        ConnectedToSelectionSpecialVoicemail = 62,
        ConnectedToSelectionDefaultVoicemail = 63,
        CallbackRequested = 64,
        DTMFTimeout = 65,
        /// <summary>
        /// Digit keys are 65 followed by the digit, so 650 is key 0 and 659 is key 9.
        /// </summary>
        DTMF0Pressed = 650,
        DTMF1Pressed = 651,
        DTMF2Pressed = 652,
        DTMF3Pressed = 653,
        DTMF4Pressed = 654,
        DTMF5Pressed = 655,
        DTMF6Pressed = 656,
        DTMF7Pressed = 657,
        DTMF8Pressed = 658,
        DTMF9Pressed = 659,
        /// <summary>
        /// The underscore is only a C# digit separator, so 65_11 is 6511 and 65_12 below is 6512.
        /// These keep the 65 prefix with 11 and 12 after it, outside the 650–659 digit range.
        /// </summary>
        DTMFAsteriskPressed = 65_11,
        DTMFHashPressed = 65_12,
        QueueClosed = 70,
        ConnectedToClosedQueueDestination = 71,
        ConnectedToClosedQueueSpecialVoicemail = 72,
        ConnectedToClosedQueueDefaultVoicemail = 73,
        ConnectedToClosedVoicemailDestination = 74,
        CustomAction1 = 80,
        CustomAction2 = 81,
        CallCancelled = 82,     // call not connected, e.g. caller has hung up
        CustomActionPre = 83,
        CustomActionPost = 84,
        CustomSkipRule = 88,    // custom call processing requests evaluation of next rule
        ErrorCreatingQueue = 91,
        ErrorAddingCallToQueue = 92,
        InvalidLicense = 97,
        QueueCountExceeded = 98,    // license queue count exceeded
        EvaluationPeriodExpired = 99   // queue removed at end of license type 'Evaluation period'
    }
}

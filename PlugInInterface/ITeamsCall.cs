/*
 * Control surface of one Teams call, covering announcements, DTMF input, connecting, recording,
 * hold, alerting and termination, each returning an int. It also exposes the call ID and party
 * details.
 */
#nullable enable

namespace PlugInInterface
{
    public interface ITeamsCall
    {
        int PlayMessage(byte[] AnnouncementFile);
        /// <summary>
        /// DetectedDigit is passed by ref, so the implementation can hand a value back through it;
        /// it is typed object? and may be null.
        /// </summary>
        int ConnectToEx(string bstrDestinationAddresses, int nTimeOut, bool bProceedWithDestinationScript, ref object? DetectedDigit);
        int GetDtmfInput(byte[] AnnouncementFile, int nRepetitions, int nRepetitionInterval, string bstrDigitMask, int nTimeOut, ref object? DetectedDigit, int bRepeatAfterHoldOrTransfer = 1, object? FileOwner = null);
        int RecordMessage(double TimeOut);
        int RecordMessageEx(double TimeOut, double StopAfterMinSilence, string bstrStopDTMFDigitMask, ref object? DetectedDigit);
        int Activate();
        int Hold(byte[] HoldFile);
        int Terminate(int cause = 3);
        int WaitForDisconnect(int iTimeout = 0);
        int SkipAlerting();
        int Alerting();
        string CallId { get; }
        string CallingPartyNumber { get; }
        /// <summary>
        /// CallingPartyName is the only property with a setter.
        /// </summary>
        string CallingPartyName { get; set; }
        string CalledPartyNumber { get; }
        string ConnectedName { get; }
        string ConnectedNumber { get; }
        string PostDialingDigits { get; }
        int IsOnHold { get; }
    }
}

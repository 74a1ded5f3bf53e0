#nullable enable
namespace PlugInInterface.Enums
{
    /// <summary>
    /// Result codes. Zero, One and Nine are separate codes at 21 to 23, not the numbers themselves.
    /// Created is 0, so a default RESULT reads as Created rather than an error.
    /// </summary>
    public enum RESULT
    {
        Created = 0,    // e.g. I/O, Serial Port, etc.
        AlreadyExists = 1,  // e.g. Queue, User, etc.
        NotCreated = 2,
        OK = 3,
        NotOK = 4,
        SizeExceeded = 5,
        NotAllowed = 6,
        NotSuccessful = 7,
        NotFound = 8,
        QueueClosed = 9,
        NotInitialized = 10,
        NotUsed = 11,
        NotLicensed = 12,
        Initializing = 13,
        Error = 14,
        Timeout = 15,
        NotImplemented = 16,
        MissingParameter = 17,
        RegistrationNotAvailable = 18,
        Empty = 19, // e.g. string, etc
        WrongParameter = 20,
        Zero = 21,
        One = 22,
        Nine = 23,
        Changed = 24 // e.g. Queue in Pickup mode changed to Rating Mode
    }
}

/*
 * Declares the error kinds as an enum whose members carry explicit, consecutive integer values
 * from 0 to 38.
 */
namespace HttpsNetAPIConstants
{
    public enum NetAPIError
    {
        /// <summary>
        /// Zero is also the enum's default, so an unassigned NetAPIError field or
        /// default(NetAPIError) reads as InternalError.
        /// </summary>
        InternalError = 0,
        NotFound = 1,
        NotImplemented = 2,
        InvalidCommand = 3,
        InvalidParameters = 4,
        InvalidIP = 5,
        Unsupported = 6,
        UnsupportedLayout = 7,
        UnsupportedMode = 8,
        AlreadyExist = 9,
        Blocked = 10,
        ImageNotFound = 11,
        InvalidImage = 12,
        InvalidIndex = 13,
        InvalidName = 14,
        NoWindow = 15,
        InvalidSource = 16,
        NoImages = 17,
        DeviceRebooting = 18,
        NotSupported = 19,
        AlreadyStarted = 20,
        AlreadyStopped = 21,
        UnableToStart = 22,
        NotSupportedOnAll = 23,
        NotStarted = 24,
        InvalidPath = 25,
        FileError = 26,
        DuplicateCaptionNotAllowed = 27,
        FailedNTPServerPresent = 28,
        NoValidDisplayFound = 29,
        CopyFailedDisplayWallRunning = 30,
        DriveUnmountable = 31,
        InsufficentStorageSpace = 32,
        IPPossiblyChanged = 33,
        InvalidCredentials = 34,
        InvalidBezel = 35,
        DeviceAlreadyInUse = 36,
        InvalidPosition = 37,
        /// <summary>
        /// Each value is pinned explicitly, so reordering keeps every number; a member inserted
        /// mid-list without a value would take its predecessor's value plus one and duplicate an
        /// existing code.
        /// </summary>
        UnableToSetAdapter = 38,
    }
}

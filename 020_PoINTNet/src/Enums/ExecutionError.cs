/*
 * Members are numbered implicitly from NoError = 0 with no explicit values, so each integer equals
 * the member's position in the list.
 */
namespace PoINT.Net.Enums
{
    /// <summary>
    /// Execution error values used in StatusInfo
    /// </summary>
    public enum ExecutionError
    {
        NoError,
        NoMemory,
        Syntax,
        CannotCreateProjectFile,
        ProjectNotFound,
        IncompatibleProject,
        InputError,
        InvalidNamesDLevel,
        ExceedingCDSpace,
        WriteError,
        CompareDiff,
        PjlFileCorrupt,
        NoHDSpace,
        IrrecoverableWriteError,
        IOError,
        JBXFailure,
        Cancelled,
        Internal,
        SlotEmpty,
        SlotFull,
        Done,
        NotFound,
        AccessDenied,
        BadJob,
        Returned,
        NotLiecensed,
        FormatError,
		UnsupportedMediaType,
		ConnectionError,
        /// <summary>
        /// NoSuitableServer is 29, so inserting a member above it shifts its value and every value
        /// in between.
        /// </summary>
        NoSuitableServer
    }
}

namespace Publisher.DiscReader
{
    /// <summary>
    /// Per-item progress and result states reported while a copy job runs; values are fixed
    /// integers.
    /// </summary>
    public enum CopyStatus : int
    {
        /// <summary>
        /// Used only if an error occured before or immediately after the copy job started
        /// </summary>
        NotSet = -1,

        /// <summary>
        /// Generic Error
        /// </summary>
        Error = 0,

        /// <summary>
        /// Transferring a file 
        /// </summary>
        FileInProgress = 1,

        /// <summary>
        /// File transfered normally
        /// </summary>
        FileGood = 2,

        /// <summary>
        /// File could not be transfered normally (missing blocks on disc, bad file on hard drive)
        /// </summary>
        FileBad = 3,

        /// <summary>
        /// File transfered normally, but could not be created on harddrive (name conversion, path not found,
        /// access denied, hard drive error...)
        /// </summary>
        FileGoodCreationError = 4,

        /// <summary>
        /// File could not transfered normally and could not be created on harddrive (missing blocks on disc,
        /// bad file on hard drive)
        /// </summary>
        FileBadCreationError = 5,

        /// <summary>
        /// Creating a directory
        /// </summary>
        DirInProgress = 6,

        /// <summary>
        /// Directory created normally
        /// </summary>
        DirGood = 7,

        /// <summary>
        /// Directory could not be created normally
        /// </summary>
        DirBad = 8,

        /// <summary>
        /// Starting to copy a disc
        /// </summary>
        DiscInProgress = 9,

        /// <summary>
        /// Disc copied normally without errors
        /// </summary>
        DiscGood = 10,

        /// <summary>
        /// Disc copied with errors
        /// </summary>
        DiscBad = 11,

        /// <summary>
        /// Track processing in progress
        /// </summary>
        TrackInProgress = 12,

        /// <summary>
        /// Track processed normally
        /// </summary>
        TrackGood = 13,

        /// <summary>
        /// Track processed but with errors
        /// </summary>
        TrackBad = 14,

        /// <summary>
        /// Directory structure created normally but directory itself couldn’t be created
        /// (i.e. name conversion error or root path not long enough for harddrive path delimiters)
        /// </summary>
        DirGoodCreationError = 15,

        /// <summary>
        /// Just entered PacJobCopy and setting up job
        /// </summary>
        Initializing = 16,

        /// <summary>
        /// Abort was called and shutting job down in PacJobCopy
        /// </summary>
        Aborting = 17,

        /// <summary>
        /// Loading a disc into a drive
        /// </summary>
        LoadingInProgress = 18,

        /// <summary>
        /// Loading a disc into a drive when there is no disc in the loader
        /// </summary>
        LoadingNoDisc = 19,

        /// <summary>
        /// Loading drive failed in some other way (drawer open, printer empty, etc.)
        /// </summary>
        LoadingBad = 20
    };
}

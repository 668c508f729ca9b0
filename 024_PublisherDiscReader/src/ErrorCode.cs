namespace Publisher.DiscReader
{
   /// <summary>
   /// Error codes grouped by numeric range: 0-11 general, 100s drive, 200s disc, 400s filesystem,
   /// 500s volume, 600s image file and 1000s loader; values are fixed integers.
   /// </summary>
   public  enum ErrorCode : int
	{
        /*==== General ==========*/
	    NoError                 = 0,
	    /* There was no error. Everthing fine */

	    Busy                    = 1,
	    /* The system was busy while at the same time another thread tried to
	       execute a conflicting function as for instance a drive move. */

	    BadHandle               = 2,
	    /* Handle to a library object is bad - maybe previously destroyed or
	       never created. */

	    BadAddress              = 3,
	    /* An address passed with a function or in a structure to a function
	       was bad. This could be that an unsupported address space was used,
	       that the address is unaligned or that it is out of the supported
	       address range. */

	    BadParm                 = 4,
	    /* A parameter passed to a function was bad. This could be that it has
	       a bad value, that it is out of range, that it has an unsupported
	       combination with other parameters, or that it is a bad address to
	       the parameter. */

	    BadRequest              = 5,
	    /* A request was not supported for the current drive. E.g. this could
	       be returned as the result of executing a eject tray command to a
	       drive without such possibility. */

	    OutOfMemory             = 6,
	    /* A dynamic allocation of memory failed. This is proabibly due to low
	       memory resources in the computer */

	    Cancelled               = 7,
	    /* the user or another thread has cancelled a function or action.
	       This could e.g. be 'copy file to CD' or 'copy CD to file image' */

	    Internal                = 8,
	    /* An internal error occured in the library. This could be a an error
	       due to faults in previous functions called by the user or it could
	       be due to other internal errors */

	   IllLicenseKey            = 9,
	    /* The software appears to be not valid or corrupt. Probably there is an
	    error in the supplied license key */

        NoMoreLicenses          = 10,
        /* Maximum number of activations of secure system is exceeded. Need to move license to
        another computer or buy another license*/


        NoUID                   = 11,
        /* Copy protection changed to "individually registered", but licensing chip
           was not programmed correctly. */

        /*==== Drive errors ======*/
        DriveNotSupported       = 100,
	    /* The drive type is not supported by the library */

	    DriveNotReady           = 101,
	    /* The drive is not ready to use, maybe it is still powering up */

	    DriveNoDisc             = 102,
	    /* The drive was tried to used for an action that expects a disc to be inserted,
	       which however there wasn't any */

	    DriveReadOnly           = 103,
	    /* The drive loaded a disc and was tried used for an action that requires the disc
	       in the drive to be recordable but it was not */

	    DriveFailure            = 104,
	    /* The drive malfunctioned probably due to internal hardware errors - this however is
	       not considered as a bad drive but maybe only a non recordable disc in the drive */

	    DriveWriteError         = 105,
	    /* The drive failed to write onto a disc */

	    DriveNoAccess           = 106,
	    /* The drive could not be accessed through the supplied resources. Maybe it is not installed
	       on the system, maybe there is a SCSI error or some user ability issue */

	    DriveNotPresent         = 107,
	    /* The drive (for instance a CD Jukebox) was in a state that it was not present or responding */

	    DriveNoRights           = 108,
	    /* The application doesn't have enough rights on the operating system level to
	       communicate with the drive /scsi bus */

	    /*==== Disc Errors ==*/
	    DiscAlreadyMounted      = 200,
	    /* The same disc has been mounted twice which is not possible. A disc can only be
	       mounted once in each session */

	    DiscNotMounted          = 201,
	    /* It is not possible to use the same disc for different jobs (for instance writing and
	       reading) at the same time, since having two instances of a disc handle would cause
	       conflicts. This error is returned if a disc was tried used without having been mounted.
	       Mount the disc with PCCD_Mount before using it */

	    DiscReadOnly            = 202,
	    /* The disc was loaded into a drive that couldn't write discs, so the disc itself was
	       read only. If the disc were previously opened for writing (or the PCMode parameter at
	       mounting contained read write) this error is returned */

	    DiscNoSpace             = 203,
	    /* There is not enough space left on a disc in order to write the requested amount of data.
	       If a location was opened with PCFlags_FailNoSpace this error will also occur if the
	       location is larger than the remaining space on the disc */

	    DiscIllFormat           = 204,
	    /* The file format on the disc could not be interpreted by the library, i.e. an ISO or your
	       proprietary format is not supported like e.g. audio discs */

	    DiscReadError           = 205,
	    /* The library failed to read from the disc in the drive. Either this was caused by physical
	       defects at a location on the disc, or caused by a drive malfunction; maybe the drive can
	       be repaired with a firmware upgrade to read the disc properly */

	    DiscWriteError          = 206,
	    /* The library failed to write on a disc. This could either be a sign a the disc being defective,
	       so that a write couldn't be verified, or display that the drive is not capable of writing to
	       a certain disc type. Maybe the drive can be repaired with a firmware upgrade to work properly */

	    DiscLocked              = 207,
	    /* A disc was trying to be used on which there is a lock, that prevents this. On a CD-R these
	       is indicating that the disc is already sealed (=the lock), on a CD-RW and CD-MO it could be
	       a software lock issued by another software that is currently using that disc */

	    DiscNotEmpty            = 208,
	    /* A disc was tried used for writing but the disc is not empty. Depending on its media type (CD-R,
	       CD-RW etc.) maybe it needs to be erased. */

	    DiscIllType             = 209,
	    /* A disc was tried used in a way that it wasn't meant for. Maybe a CD-R was used for MultiRead(tm)
	       formats or in a drive that does not support packet writing. */

	    DiscUnrecorded          = 210,
	    /* A disc was tried read from that hadn't been recorded yet. This is typical if there is an attempt
	       to read from an unrecorded disc (eg CD-R), for instance with MultiRead(tm) formats from PCMount. */
        

        DiscCopyTimeout         = 211,
        /* Copy time for a single disc exceeded timeout. */


        DiscCopyTimeoutOnErrors = 212,
        /* There were too many errors on a disc. Perhaps it was inserted upside-down. */

	    /*==== Filesystem Errors ======*/
        FDNotFound              = 400,
        /* The file or directory was not found on disc - it does not exist. */

        FDNoAccess              = 401,
        /* The file or directory could not be accessed. If on disc the meta data is probably damaged,
           if on the local filesystem you have no rights or need to unlock it. This error is also
           returned if a partition was tried used while it was marked not usable by the
           PCInit_VolMarkNotForUse() function */

        FDNoHandle              = 402,
        /* Too many file or directory objects are already open. Per mounted disc up to ~100 open
           objects are supported simultaneously */

        FDBadHandle             = 403,
        /* Handle to a file or directory object is bad. Maybe it has been closed/destroyed already */

        FDBadFormat             = 404,
        /* The format of the file, directory or path is bad, meaning that there are control
           characters or illegal path characters in it. */

        FDReadError             = 405,
        /* The file could not be read due to a read error. If on disc then the disc is damaged,
           if on local file system the disk maybe ok or the file maybe damaged */

        FDWriteError            = 406,
        /* The file could not be written due to a write error. If onto disc then maybe the disc
           was completely filled, if on local file system the disk maybe ok or the file maybe damaged */

        FDIOError               = 407,
        /* The file could not be read or written due to a low level read or write error on the source
           or on the target. If onto disc then maybe the disc
           was completely filled or damaged, if on local file system the disk maybe ok or the file
           maybe damaged */

        FDReadOnly              = 408,
        /* An attempt was made to modify a file, directory (eg. deleting it) although it was only
           opened for reading (e.g. created with PCFlag_Read). */

        FDNoSpace               = 409,
        /* There is not enough space left to store a file or folder attributes. This is typically
           the case on a CD-R. Create an image and burn to hard drive if necessary */

        FDIllName               = 410,
        /* The file or directory or volume label name that was supplied contains illegal characters
           and cannot be used for the specified use. Not all formats support all file names, there are
           limitations on the length and syntax of file and directory names */

        FDNoCDIApp              = 411,
        /* A file was tried used that is marked to be a CDi application resource file, but
           the support for it is only given if you are using the CDi module which needs to
           be enabled in the registry */

        FDExists                = 412,
        /* A file was tried created although a file with the same name already existed */

        FDLevel                 = 413,
        /* The selected action can't be performed on the requested filesystem level. E.g.
            trying to store a UDFolder in the joliet filesystem. */

        /*== Volume and Image Errors ==*/
        VolBadCatalog           = 500,
        /* The volume catalog is corrupt */

        VolBadISRC              = 501,
        /* The ISRC passed to a volume is not conform with the ISRC format */

        VolIDNotUnique          = 502,
        /* Volume ID was tried added to a track through a layout tree, but there was another track on
           the same disc that had the same volume ID, which however needs to be unique. */

        VolFDExists             = 503,
        /* A file or directory was tried added to a layout tree that already existed. Filesystem objects
           can only be defined once on a layout tree */

        VolFDNotFound           = 504,
        /* A file or directory (e.g. a mounted ISO image) was tried used but was not found to exist. */

        VolFDIllName            = 505,
        /* A illegal characters were supplied for a file or directory name which is bad. */

        VolFDIllPath            = 506,
        /* An illegal name was supplied in the file or directory path which is bad. */

        VolDIllLevel            = 507,
        /* Volume has illegal filesystem or MultiRead level. */

        VolFDNoAccess           = 508,
        /* Error while accessing a volume member. */
        
        VolBadStructure         = 509,
        /* The volume's file structure is incoherent/inconsistent */

        VolVerificationError    = 510,
        /* Volume compare checksum failed.  Purpose: on-the-fly verification of inserted discs. */

        ImageFExists            = 600,
        /* The image file already exists. PCFlag_FailIfImageExists was selected or PCFlags_Overwrite
           is default for add functions. */

        ImageFDNotFound         = 601,
        /* The image file was not found */

        ImageFDIllName          = 602,
        /* The image file name or path is invalid */

        ImageFDNoAccess         = 603,
        /* The image file could not be accessed due to access rights */

        ImageFIllFormat         = 604,
        /* The image file seems to be corrupt or it is no image application file */

        ImageFIllVersion        = 605,
        /* The image file version is too high to be unterstood by this application */

        ImageFNoHandles         = 606,
        /* There can only be a maximum number of image files open at the same time, which has been exceeded */

        ImageFNoSpace           = 607,
        /* There is a file space shortage */

        ImageFIOError           = 608,
        /* An error occurred while reading from a source image file or while writing to a target image file */

	    /*== Loader Errors =====*/
        LdrNoAccess             = 1000,
        /* Loader not found */

        LdrNotPresent           = 1001,
        /* Loader not found */

        LdrCommFailure          = 1002,
        /* Problem communicating with loader */

        LdrPaused               = 1003,
        /* Loader is paused while overriding the pause and resuming is requsted */

        LdrError                = 1004,
        /* An unspecified loader error has occurred */

        LdrNoDisc               = 1020,
        /* There is no disc in the loader */

        LdrElementFull          = 1021,
        /* Target element (tray) is full */

        LdrRotNotPresent        = 1022,
        /* No printer available */
        
        LdrRotFailure           = 1023,
        /* Printer error was generated */
        
        LdrDoorOpen             = 1024,
        /* Door open */
        
        LdrDiscLost             = 1025,
        /* Disc internally lost */

        LdrGripperEmpty         = 1026,
        /* Loader was tried to drop a disc, but found gripper empty */

        LdrGripperFull          = 1027,
        /* Gripper was full while already carrying a disc */

        LdrCouldNotPick         = 1028,
        /* Gripper could not pick disc from tray (no disc avilable or error */

        LdrCouldNotDrop         = 1029,
        /* Could not move the disc from the gripper to selected tray  */

        LdrPutMultipleDiscs     = 1030,
        /* The door was opened though the loader was not seen as "free" */

        LdrPrintError           = 1040,
        /* An unspecified error occurred with the printer  */

        LdrPrinterNoInk         = 1041,
        /* Printer is out of ink or not inked properly  */

        LdrPrinterJam           = 1042,
        /* Printer has send error and stopped printing   */

        LdrPrinterPaused        = 1043,
        /* Printer has paused and needs resuming to print  */

        LdrConfigError          = 1050,
        /* Loader has configuration errors because of wrong pickerarm version (hw/firmware),
           some driver options are not supported then */

        LdrDriveInvalid = 1051,
        /* Loader has been built in an incompatible way, so drives missing */
    }
}

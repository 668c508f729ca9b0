using System;

namespace PoINT.AVSDK.Base {
	///<summary>
	///Error codes, which may be returned by many AVSDK function calls.
	///Depending on the nature of the error, these codes are grouped (by their numeric values)
	///into different error service classes.
	///</summary>
	public enum avErr
	{
		/// <summary>No error</summary>
		AVE_NO_ERROR,
		/// <summary>Device busy</summary>
		AVE_BUSY,
		/// <summary>Call with bad handle</summary>
		AVE_BAD_HANDLE,
		/// <summary>Bad address in parameter list</summary>
		AVE_BAD_ADDRESS,
		/// <summary>Invalid parameter</summary>
		AVE_BAD_PARM,
		/// <summary>Sequence error</summary>
		AVE_BAD_REQUEST,
		/// <summary>Memory insufficient</summary>
		AVE_OUT_OF_MEMORY,
		/// <summary>Task cancelled by own request</summary>
		AVE_CANCELLED,
		/// <summary>Unexpected internal error</summary>
		AVE_INTERNAL,
		/// <summary>The licence key is incompatible with the current user</summary>
		AVE_ILL_LICENSE_KEY,
		/// <summary>There are no more licenses for the given type and computer user.</summary>
		AVE_NO_MORE_LICENSES,
		/// <summary>This operation requires a User ID (serial number), e.g. DVD+RW.</summary>
		AVE_NO_UID,
		/// <summary>The UID path has already been set.</summary>
		ErrAlreadyConfigured,
		/// <summary>This device is not supported by the AVSDK lib</summary>
		AVE_DRIVE_NOT_SUPPORTED = 100,
		/// <summary>This operation requires a ready drive</summary>
		AVE_DRIVE_NOT_READY,
		/// <summary>The drive does not contain a disc</summary>
		AVE_DRIVE_NO_DISC,
		/// <summary>The requested operation is illegal on the recordable medium in read-only mode</summary>
		AVE_DRIVE_RO,
		/// <summary>The drive is broken</summary>
		AVE_DRIVE_FAILURE,
		/// <summary>Something went wrong at flushing caches</summary>
		AVE_DRIVE_WRITE_ERROR,
		/// <summary>Drive not in access list. Device list probably outdated!</summary>
		AVE_DRIVE_NO_ACCESS,
		/// <summary>Removable drive or virtual drive is currently not present on the system</summary>
		AVE_DRIVE_NOT_PRESENT,
		/// <summary>Trying to use a Pinnacle or Ricoh Dual Drive with insufficient user rights</summary>
		AVE_DRIVE_NO_RIGHTS,
		/// <summary>This operation requires an unmounted disc</summary>
		AVE_DISC_ALREADY_MOUNTED = 200,
		/// <summary>This operation requires a mounted disc</summary>
		AVE_DISC_NOT_MOUNTED,
		/// <summary>Disc must be appendable in order to complete the requested operation</summary>
		AVE_DISC_RO,
		/// <summary>There is not enough free space on the disc</summary>
		AVE_DISC_NO_SPACE,
		/// <summary>The disc is not properly formatted.
		/// Format must be either ISO or UDF or the disc has to be empty</summary>
		AVE_DISC_ILL_FORMAT,
		/// <summary>The requested operation failed due to read errors</summary>
		AVE_DISC_READ_ERROR,
		/// <summary>The requested operation failed due to write errors</summary>
		AVE_DISC_WRITE_ERROR,
		/// <summary>Disc is locked because of writing problems</summary>
		AVE_DISC_LOCKED,
		/// <summary>The operation to be executed requires a writable disc, but this disc contains tracks already</summary>
		AVE_DISC_NOT_EMPTY,
		/// <summary>A disc has been loaded of an unexpected media type</summary>
		AVE_DISC_ILL_TYPE,
		/// <summary>On disc unrecorded volume descriptor exists</summary>
		AVE_DISC_UNRECORDED,
		/// <summary>Disc or track empty. This error can only occur if no track space was left
		/// over on disc to find a hidden track.</summary>
		AVE_DISC_EMPTY,
		/// <summary>
		/// File and directory errors begin at 400, one step past the previous value per entry.
		/// </summary>
		AVE_FD_NOT_FOUND = 400,
		AVE_FD_NO_ACCESS,
		AVE_FD_NO_HANDLES,
		AVE_FD_BAD_HANDLE,
		AVE_FD_BAD_FORMAT,
		AVE_FD_READ_ERROR,
		AVE_FD_WRITE_ERROR,
		AVE_FD_IO_ERROR,
		AVE_FD_NO_SPACE,
		AVE_FD_ILL_NAME,
		AVE_FD_NO_CDI_APP,
		/// <summary>
		/// Volume errors begin at 500; code 509 is AVE_VOL_BAD_STRUCTURE.
		/// </summary>
		AVE_VOL_BAD_CATALOG = 500,
		AVE_VOL_BAD_ISRC,
		AVE_VOL_ID_NOT_UNIQUE,
		AVE_VOL_FD_EXISTS,
		AVE_VOL_FD_NOT_FOUND,
		AVE_VOL_FD_ILL_NAME,
		AVE_VOL_FD_ILL_PATH,
		AVE_VOL_D_ILL_LEVEL,
		AVE_VOL_FD_NO_ACCESS,
		AVE_VOL_BAD_STRUCTURE,
		/// <summary>
		/// Image errors begin at 600; code 608 is AVE_I_F_IO_ERROR.
		/// </summary>
		AVE_I_F_EXISTS = 600,
		AVE_I_FD_NOT_FOUND,
		AVE_I_FD_ILL_NAME,
		AVE_I_FD_NO_ACCESS,
		AVE_I_F_ILL_FORMAT,
		AVE_I_F_ILL_VERSION,
		AVE_I_F_NO_HANDLES,
		AVE_I_F_NO_SPACE,
		AVE_I_F_IO_ERROR,
	};
}

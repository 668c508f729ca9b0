using System.IO;

namespace PoINT.LabelEditor
{
	/// <summary>
	/// The picture manager interface.
	/// </summary>
	public interface IPictureManager
	{
		/// <summary>
		/// Loads the picture from file..
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		IPictureObject LoadPicture(string fileName);

		/// <summary>
		/// Loads the picture from a reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="byteCount">The byte count.</param>
		IPictureObject LoadPicture(BinaryReader reader, int byteCount);
	}
}

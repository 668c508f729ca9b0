/*
 * Declares the stream operations the native layer calls, each returning an integer status, plus
 * the seek origins they take.
 */
namespace PoINT.AVSDK
{
	public enum Origin {
		End = 2,
		Current = 1,
		Begin = 0
	}

	interface IStream
	{
		unsafe int GetFileInformation(void *pFI);

		int SetOffset(long offset, Origin origin);

		unsafe int Write(void *wrBuf, int length);
		
		unsafe int Read(void *rdBuf, int length, int *bytesRead);

		int Flush();

		void SetDelete();

		int SetLength();
	}
}

using System;
using System.Text;
using System.Collections;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK.IO
{
	#region Class FileSystemCollection

	/// <summary>
	/// Enables enumeration of PoINT.AVSDK.AvIO.AvFileSystemObject.
	/// </summary>
	public class FileSystemCollection : IEnumerable, IEnumerator, IDisposable
	{
		private AvVolumeObject m_current;

		private IntPtr	m_hWnd;
		private IntPtr	m_avVolHandle;
		private IntPtr	m_avDirHandle;

		private String	m_seachString;
		private avDirDetail	m_avDirDetail;

		#region Construction/Destruction

		internal FileSystemCollection(
			IntPtr hWnd,
			IntPtr avVolHandle,
			string searchString,
			avDirDetail dirDetail)
		{
			if (avVolHandle == IntPtr.Zero)
				throw new ArgumentNullException("avVolHandle");
			if (searchString == null)
				throw new ArgumentNullException("searchString");

			m_avVolHandle = avVolHandle;
			m_seachString = searchString;
			m_avDirDetail = dirDetail;

			// A zero search handle means the next MoveNext starts a new search with FindFirst.
			m_avDirHandle = IntPtr.Zero;

			m_hWnd = hWnd;
		}

		/// <summary>
		/// Destructor, used to ensure that resources are freed.
		/// </summary>
		~FileSystemCollection()
		{
			Dispose(false);
		}
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that can iterate through a collection.
		/// </summary>
		/// <returns>An System.Collections.IEnumerator that can be used to iterate through the collection.</returns>
		public IEnumerator GetEnumerator()
		{
			// Because the collection is its own enumerator, every call restarts the one shared
			// walk and closes any search still open, so two loops over the same instance cannot
			// run side by side.
			Reset();

			return this;
		}
		#endregion

		#region IEnumerator Members

		/// <summary>
		/// Sets the enumerator to the beginning of the collection.
		/// </summary>
		public void Reset()
		{
			FreeHandle();

			// Current is null until MoveNext succeeds again.
			m_current = null;
		}

		object IEnumerator.Current
		{
			get	{
					return m_current;
				}
		}

		/// <summary>
		/// Gets the current AvVolumeObject.
		/// </summary>
		public AvVolumeObject Current
		{
			get	{
					return m_current;
				}
		}

		/// <summary>
		/// Advances the enumerator to the next AvIO.AvFileSystemObject in the collection.
		/// </summary>
		/// <returns>true if the enumerator was successfully advanced to the next AvIO.AvFileSystemObject in the collection. Otherwise, false.</returns>
		public bool MoveNext()
		{
			avErr	avResult = avErr.AVE_NO_ERROR;
			avFindInfo	findInfo = new avFindInfo();
			// Buffer the native call fills with the entry name.
			StringBuilder	sbFileName = new StringBuilder(1024);

			bool	ret = false;
			if (m_avDirHandle == IntPtr.Zero)
			{
				m_avDirHandle = AvVolume.AvVolFindFirst(
					m_hWnd,
					ref avResult,
					m_avVolHandle,
					m_seachString,
					m_avDirDetail,
					ref findInfo,
					sbFileName);
				// A zero handle from FindFirst goes to the error path, so no match is not reported
				// as an empty walk.
				if (m_avDirHandle == IntPtr.Zero)
				{
					Resources.ThrowAvException(MessageId.FindFirst, avResult);
				}
				else
				{
					ret = true;
				}
			}
			else
			{
				ret = AvVolume.AvVolFindNext(
					m_hWnd,
					ref avResult,
					m_avDirHandle,
					ref findInfo,
					sbFileName);
				if (ret == false && avResult != avErr.AVE_NO_ERROR)
				{
					Resources.ThrowAvException(MessageId.FindNext, avResult);
				}
			}
			if (ret == true)
			{
				// Only the directory bit is tested; any other attribute bits on the entry are
				// ignored.
				if ((findInfo.dwFileAttributes & (uint)avFileAttributes.OBJ_ATTRIBUTE_DIRECTORY) == (uint)avFileAttributes.OBJ_ATTRIBUTE_DIRECTORY)
				{
					m_current = new AvDirectory(findInfo, sbFileName.ToString());
				}
				else
				{
					m_current = new AvFile(findInfo, sbFileName.ToString());
				}
			}

			return ret;
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases the resources used by the System.Object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the System.Object and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (m_avDirHandle != IntPtr.Zero)
			{
				FreeHandle();

				// The finalizer is suppressed only when a handle was still open; otherwise it
				// still runs later and finds nothing to free.
				if (disposing)
				{
					GC.SuppressFinalize(this);
				}
			}
		}
		#endregion

		#region IFreeHandle Members
		private void FreeHandle()
		{
			avErr	avResult;

			// Grab the lock
			lock(this)
			{
				if (m_avDirHandle != IntPtr.Zero)
				{
					// Grab the lock
					lock(this)
					{
						avResult = avErr.AVE_NO_ERROR;
						AvVolume.AvVolFindClose(m_hWnd, ref avResult, m_avDirHandle);
						// Zeroing the handle lets Reset, Dispose and the finalizer all call this
						// without closing it twice.
						m_avDirHandle = IntPtr.Zero;
					}
				}
			}
		}
		#endregion
	}
	#endregion
}

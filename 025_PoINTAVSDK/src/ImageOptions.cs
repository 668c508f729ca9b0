using System;
using System.Runtime.InteropServices;
using PoINT.AVSDK.Base;

namespace PoINT.AVSDK
{

	/// <summary>Encapsulates options used when creating an image.</summary>
	public class ImageOptions
	{
		#region Private Fields
		/// <summary>
		/// Value-type struct, so GetStruct hands out a copy and later changes to it do not affect
		/// these options.
		/// </summary>
		private avImageOptions m_imageOptions;
		#endregion

		#region Constructors

		/// <summary>Initializes a new instance of ImageOptions.</summary>
		public ImageOptions()
		{
			InitStruct();
		}

		/// <summary>Initializes a new instance of ImageOptions.</summary>
		/// <param name="imageType">The type of image.</param>
		/// <param name="mediaType">The type of media.</param>
		public ImageOptions( avImageType imageType, avMediaType mediaType )
		{
			InitStruct();
			m_imageOptions.Type = imageType;
			m_imageOptions.Media = mediaType;
		}

		/// <summary>Initializes a new instance of ImageOptions.</summary>
		/// <param name="imageType">The type of image.</param>
		/// <param name="mediaType">The type of media.</param>
		/// <param name="blockSize">The block size.</param>
		/// <param name="capacity">The capacity.</param>
		public ImageOptions( avImageType imageType, avMediaType mediaType, uint blockSize, uint capacity )
		{
			InitStruct();

			m_imageOptions.Type = imageType;
			m_imageOptions.Media = mediaType;
			m_imageOptions.BlockSize = blockSize;
			m_imageOptions.Capacity = capacity;
		}

		#endregion
	
		#region Public Properties

		/// <summary>The block size to use.</summary>
		public uint BlockSize
		{
			get{ return m_imageOptions.BlockSize; }
			set{ m_imageOptions.BlockSize = value; }
		}

		/// <summary>The capacity of the media.</summary>
		public uint Capacity
		{
			get{ return m_imageOptions.Capacity; }
			set{ m_imageOptions.Capacity = value; }
		}

		/// <summary>Sets the image type.</summary>
		public avImageType Type
		{
			get{ return m_imageOptions.Type; }
			set{ m_imageOptions.Type = value; }
		}

		/// <summary>Sets the media type.</summary>
		public avMediaType MediaType
		{
			get{ return m_imageOptions.Media; }
			set{ m_imageOptions.Media = value; }
		}

		#endregion
	
		#region Internal Methods

	
		/// <summary>Returns the manipulated (native) structure.</summary>
		/// <returns>The manipulated (native) structure.</returns>
		internal avImageOptions GetStruct()
		{
			return m_imageOptions;
		}

		#endregion
	
		#region Private Methods

		private void InitStruct()
		{
			// uint.MaxValue in BlockSize and Capacity stands for unset; only the four-argument
			// constructor replaces them.
			m_imageOptions = new avImageOptions();
			// The native side expects StructLength to hold the marshalled size of the struct.
			m_imageOptions.StructLength = (uint) Marshal.SizeOf( m_imageOptions.GetType() );
			m_imageOptions.BlockSize = uint.MaxValue;
			m_imageOptions.Capacity = uint.MaxValue;
		}
		#endregion
	}



}

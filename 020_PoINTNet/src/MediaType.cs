using PoINT.Net.Flags;

namespace PoINT.Net
{
    /// <summary>
    /// Specifies a media type.
    /// </summary>
    [System.Serializable]
    public sealed class MediaType
    {
        private string m_name;
        private MediaTypes m_mediaType;
        /// <summary>
        /// Stored as a uint, so the largest capacity this type can hold is 4294967295 bytes (about
        /// 4 GiB). Larger media cannot be represented in bytes here.
        /// </summary>
        private uint m_capacity;
        private bool m_bUserDefined;

        /// <summary>
        /// Creates a new MediaType instance.
        /// </summary>
        public MediaType()
        {
            // The name stays null here; the Name getter hides that by returning an empty string.
            m_capacity = 0;
            m_mediaType = MediaTypes.Unknown;
        }

        /// <summary>
        /// Creates a new MediaType instance.
        /// </summary>
        /// <param name="type">Specifies the media type.</param>
        /// <param name="capacity">Specifies the media capacity in bytes.</param>
        public MediaType(MediaTypes type, uint capacity)
        {
            m_capacity = capacity;
            m_mediaType = type;
        }

        /// <summary>
        /// Creates a new MediaType instance.
        /// </summary>
        /// <param name="name">Specifies the media name.</param>
        /// <param name="type">Specifies the media type.</param>
        /// <param name="capacity">Specifies the media capacity in bytes.</param>
        /// <param name="bUserDefined">Indicates if this is a user defined media.</param>
        public MediaType(string name, MediaTypes type, uint capacity, bool bUserDefined)
        {
            m_name = name;
            m_capacity = capacity;
            m_mediaType = type;
            m_bUserDefined = bUserDefined;
        }

        /// <summary>
        /// initializes a new MedyType instance using the specified MediaType.
        /// </summary>
        /// <param name="mediaType">Specifies a MediaType to be copied.</param>
        public MediaType(MediaType mediaType)
        {
            // Null is rejected here, whereas Copy ignores null silently. Through this constructor
            // a copy is always made from a real source.
            if (mediaType == null)
            {
                throw new System.ArgumentNullException("mediaType");
            }

            Copy(mediaType);
        }

        /// <summary>
        /// Gets the media name.
        /// </summary>
        public string Name
        {
            get
            {
                // Never returns null, so callers can use the name directly.
                if (m_name != null)
                {
                    return m_name;
                }
                return string.Empty;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// Gets the media type.
        /// </summary>
        public MediaTypes Type
        {
            get
            {
                return m_mediaType;
            }
            set
            {
                m_mediaType = value;
            }
        }

        /// <summary>
        /// Gets the media capacity in bytes.
        /// </summary>
        public uint Capacity
        {
            get
            {
                return m_capacity;
            }
            set
            {
                m_capacity = value;
            }
        }

        /// <summary>
        /// Indicates if this is a user defined media.
        /// </summary>
        public bool IsUserDefinied
        {
            // Read-only after construction or Copy; there is no setter to change it.
            get
            {
                return m_bUserDefined;
            }
        }

        /// <summary>
        /// Returns the raw field, so unlike Name this gives null for an unnamed media. Code relying
        /// on ToString must handle null.
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }

        /// <summary>
        /// Copies media properties to this MediaType.
        /// </summary>
        /// <param name="mediaType">Specifies a MediaType to be copied.</param>
        public void Copy(MediaType mediaType)
        {
            if (mediaType != null)
            {
                m_name = mediaType.Name;
                m_capacity = mediaType.Capacity;
                m_mediaType = mediaType.Type;
                m_bUserDefined = mediaType.IsUserDefinied;
            }
        }
    }
}

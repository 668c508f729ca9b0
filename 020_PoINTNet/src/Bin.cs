using System;

using PoINT.Net.Flags;

namespace PoINT.Net
{
    /// <summary>
    /// Specifies a bin.
    /// </summary>
    [Serializable]
    public class Bin
    {
        private UInt32 id;
        private string name;
        private BinTypes mode;
        private UInt32 blockSize;
        /// <summary>
        /// Stored as 32 bits but exposed through a 64-bit property; values always fit because the
        /// widening is lossless.
        /// </summary>
        private UInt32 labelType;
        private int fillLevelInPercent;

        /// <summary>
        /// Built by the constructor from separate arguments and always marked as not user-defined.
        /// </summary>
        private MediaType mediaType;

        /// <summary>
        /// Creates a new Bin instance.
        /// </summary>
        public Bin(UInt32 id, string name, BinTypes mode, MediaTypes mediaType, UInt32 capacity, UInt32 blockSize, string mediaTypeName, UInt32 labelType, int fillLevelInPercent)
        {
            this.id = id;
            this.name = name;
            this.mode = mode;
            // Builds a fresh MediaType from the loose arguments; the bin holds no reference to a
            // caller's MediaType.
            this.mediaType = new MediaType(mediaTypeName, mediaType, capacity, false);
            this.blockSize = blockSize;
            this.labelType = labelType;
            this.fillLevelInPercent = fillLevelInPercent;
        }

        /// <summary>
        /// Gets the id of the bin.
        /// </summary>
        public UInt32 Id
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Gets the name of the bin.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Gets the type the bin.
        /// </summary>
        public BinTypes Type
        {
            get
            {
                return mode;
            }
        }

        /// <summary>
        /// Gets the block size of the bin in MB.
        /// </summary>
        public UInt32 BlockSize
        {
            get
            {
                return blockSize;
            }
        }

        /// <summary>
        /// Gets the label of the bin.
        /// </summary>
        public UInt64 LabelType
        {
            // Widens the stored 32-bit value, so the result never exceeds 4294967295.
            get
            {
                return labelType;
            }
        }

        /// <summary>
        /// Gets the media type of the bin.
        /// </summary>
        public MediaType MediaType
        {
            get
            {
                return mediaType;
            }
        }

        /// <summary>
        /// Gets the number of discs in the bin.
        /// </summary>
        public int NumberOfDiscs
        {
            // Returns the value passed to the constructor as fillLevelInPercent.
            get
            {
                return fillLevelInPercent;
            }
        }
    }
}

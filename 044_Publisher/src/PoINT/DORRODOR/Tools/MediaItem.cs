using System;
using Publisher.Common;
using PoINT.AVSDK.Base;
using PoINT.DORRODOR.Net;

namespace PoINT.DORRODOR.Tools
{
    /// ;summary\u003e
    /// This class provides media type information and capacity.
    /// ;/summary\u003e
    public class MediaItem
    {
        //
        // CD media types
        //
        /// ;summary\u003e
        /// CD ROM
        /// ;/summary\u003e
        private const int DMT_CD_ROM = 0;
        /// ;summary\u003e
        /// CD manufacturer recordable
        /// ;/summary\u003e
        private const int DMT_CD_R = 1;
        /// ;summary\u003e
        /// CD re-recordable
        /// ;/summary\u003e
        private const int DMT_CD_RW = 2;
        //
        // DVD media types
        //
        /// ;summary\u003e
        /// DVD-ROM rev 0.9-1.0
        /// ;/summary\u003e
        private const int DMT_DVD_ROM = 0xA;
        /// ;summary\u003e
        /// DVD-R sequential D005-D006
        /// ;/summary\u003e
        private const int DMT_DVD_R = 0xB;
        /// ;summary\u003e
        /// DVD-RW rev D.00-D.11 time sequential
        /// ;/summary\u003e
        private const int DMT_DVD_RW = 0xC;
        /// ;summary\u003e
        /// DVD+RW
        /// ;/summary\u003e
        private const int DMT_DVD_PLUSRW = 0xD;
        /// ;summary\u003e
        /// DVD+R
        /// ;/summary\u003e
        private const int DMT_DVD_PLUSR = 0xE;
        /// ;summary\u003e
        /// DVD-R ROW
        /// ;/summary\u003e
        private const int DMT_DVD_ROW = 0xF;
        /// ;summary\u003e
        /// DVD+RW double layer
        /// ;/summary\u003e
        private const int DMT_DVD_PLUSRWDL = 0x10;
        /// ;summary\u003e
        /// DVD+R double layer
        /// ;/summary\u003e
        private const int DMT_DVD_PLUSRDL = 0x11;
        /// ;summary\u003e
        /// DVD-R double layer sequential
        /// ;/summary\u003e
        private const int DMT_DVD_RDLSR = 0x12;
        /// ;summary\u003e
        /// DVD-R double layer jump recording
        /// ;/summary\u003e
        private const int DMT_DVD_RDLJR = 0x13;
        /// ;summary\u003e
        /// DVD-RAM rev 1.X DOS sector defect managed
        /// ;/summary\u003e
        private const int DMT_DVD_RAM = 0x14;
        /// ;summary\u003e
        /// DVD-RAM rev 1.X write-once media
        /// ;/summary\u003e
        private const int DMT_DVD_RAMWO = 0x15;
        //
        // Recordable optical
        //
        /// ;summary\u003e
        /// Write once
        /// ;/summary\u003e
        private const int DMT_WORM = 0x1E;
        /// ;summary\u003e
        /// Magneto-optical
        /// ;/summary\u003e
        private const int DMT_MO = 0x1F;
        /// ;summary\u003e
        /// PDD Phase Change Dual, write-once
        /// ;/summary\u003e
        private const int DMT_PDDWO = 0x20;
        /// ;summary\u003e
        /// PDD Phase Change Dual, rewritable
        /// ;/summary\u003e
        private const int DMT_PDDRAM = 0x21;
        /// ;summary\u003e
        /// UDO Magneto-optical, write-once
        /// ;/summary\u003e
        private const int DMT_UDOWO = 0x22;
        /// ;summary\u003e
        /// UDO Magneto-optical, rewritable
        /// ;/summary\u003e
        private const int DMT_UDORAM = 0x23;
        //
        // Blue-ray media types
        //
        /// ;summary\u003e
        /// Blue-ray, read-only
        /// ;/summary\u003e
        private const int DMT_BD_ROM = 0x28;
        /// ;summary\u003e
        /// Blue-ray, write-once
        /// ;/summary\u003e
        private const int DMT_BD_RSR = 0x29;
        /// ;summary\u003e
        /// Blue-ray, write-once - random recording
        /// ;/summary\u003e
        private const int DMT_BD_RRR = 0x2A;
        /// ;summary\u003e
        /// Blue-ray, rewritable
        /// ;/summary\u003e
        private const int DMT_BD_RAM = 0x2B;
        //
        // hddvd
        //
        /// ;summary\u003e
        /// HD-DVD, read-only
        /// ;/summary\u003e
        private const int DMT_HDDVD_ROM = 0x32;
        /// ;summary\u003e
        /// HD-DVD, write-once
        /// ;/summary\u003e
        private const int DMT_HDDVD_R = 0x33;
        /// ;summary\u003e
        /// HD-DVD, rewritable
        /// ;/summary\u003e
        private const int DMT_HDDVD_RAM = 0x36;
        //
        // Unrecognized media
        //
        /// ;summary\u003e
        /// Unknown media
        /// ;/summary\u003e
        private const int DMT_UNKNOWN = 0xFE;
        /// ;summary\u003e
        /// No media present
        /// ;/summary\u003e
        private const int DMT_NO_MEDIA = 0xFF;

        /// <summary>
        /// CD media by their capacity in blocks, the value GetItem takes with avMT_CdR.
        /// </summary>
        public enum CDMediaID : uint
        {
            CD80ProfessionalGreen = 359999
        }

        /// ;summary\u003e
        /// A string which describes the media
        /// ;/summary\u003e
        string _label;
        /// ;summary\u003e
        /// A specialization of avMediaType
        /// ;/summary\u003e
        avMediaType _baseType;
        /// ;summary\u003e
        /// Capacity in blocks
        /// ;/summary\u003e
        uint _capacityInBlocks;
        /// ;summary\u003e
        /// Capacity in blocks when using defect management
        /// ;/summary\u003e
        uint _defectCapacityInBlocks;
        /// ;summary\u003e
        /// True if defect management is supported, false otherwise
        /// ;/summary\u003e
        bool _supportsDefectManagement;

        /// ;summary\u003e
        /// Create a new MediaItem.
        /// ;/summary\u003e
        /// ;param name="label"\u003eText label describing the media\u003c/param\u003e
        /// ;param name="avMediaType"\u003eAVSDK media type\u003c/param\u003e
        /// ;param name="capacity"\u003eCapacity\u003c/param\u003e
        /// ;param name="defectCapacity"\u003eCapacity when using defect management\u003c/param\u003e
        private MediaItem(string label, avMediaType avMediaType, uint capacity, uint defectCapacity)
        {
            Init(label, avMediaType, capacity, defectCapacity);
        }

        /// ;summary\u003e
        /// Create a new MediaItem.
        /// ;/summary\u003e
        /// ;param name="label"\u003eText label describing the media\u003c/param\u003e
        /// ;param name="avMediaType"\u003eAVSDK media type\u003c/param\u003e
        /// ;param name="capacity"\u003eCapacity\u003c/param\u003e
        private MediaItem(string label, avMediaType avMediaType, uint capacity)
        {
            Init(label, avMediaType, capacity, 0);
        }

        /// ;summary\u003e
        /// Base initialization to used by other constructors
        /// ;/summary\u003e
        private void Init(string label, PoINT.AVSDK.Base.avMediaType avMediaType, uint capacity, uint defectCapacity)
        {
            _label = label;
            _baseType = avMediaType;
            _capacityInBlocks = capacity;
            _defectCapacityInBlocks = defectCapacity;
            // Defect management support is inferred only from a nonzero defect capacity. Passing 0
            // through the three-argument constructor therefore marks the media as not supporting
            // it.
            _supportsDefectManagement = (_defectCapacityInBlocks != 0);
        }

        /// ;summary\u003e
        /// Text description of this media.
        /// ;/summary\u003e
        public string Label
        {
            get
            {
                return _label;
            }//get
        }//property Label

        /// ;summary\u003e
        /// A list of all known media types.
        /// ;/summary\u003e
        public static MediaItem[] MediaItemList
        {
            get
            {
                return mediaItemList;
            }
        }

        /// ;summary\u003e
        /// Implicit operator to convert from MediaItem to avMediaType
        /// ;/summary\u003e
        /// ;param name="item"\u003eMediaItem\u003c/param\u003e
        /// ;returns\u003eavMediaType\u003c/returns\u003e
        public static implicit operator avMediaType(MediaItem item)
        {
            return item._baseType;
        }

        /// ;summary\u003e
        /// Implicit operator to convert from MediaItem to MediaTypes
        /// ;/summary\u003e
        /// ;param name="item"\u003eMediaItem\u003c/param\u003e
        /// ;returns\u003eMediaTypes\u003c/returns\u003e
        public static implicit operator MediaTypes(MediaItem item)
        {
            // Types without a case in the mapping convert to the zero value of MediaTypes, so this
            // conversion can lose the distinction between, for example, CD-ROM and an unmapped
            // type.
            return MapAvSdkToPublisherMediaType(item._baseType);
        }

        /// ;summary\u003e
        /// Capacity in blocks.
        /// ;/summary\u003e
        public uint CapacityInBlocks
        {
            get
            {
                return _capacityInBlocks;
            }
        }//property CapacityInBlocks

        /// ;summary\u003e
        /// Capacity in blocks when using defect management.
        /// ;/summary\u003e
        public uint DefectCapacityInBlocks
        {
            get
            {
                return _defectCapacityInBlocks;
            }
        }//property

        /// ;summary\u003e
        /// True if defect management is supported, false otherwise.
        /// ;/summary\u003e
        public bool SupportsDefectManagement
        {
            get
            {
                return _supportsDefectManagement;
            }
        }//property SupportsDefectManagement

        
        /// ;summary\u003e
        /// Returns a MediaType object for this media type.
        /// ;/summary\u003e
        /// ;returns\u003eMediaType object\u003c/returns\u003e
        public MediaType GetMediaType()
        {
            // Uses the defect capacity by default whenever the item supports defect management.
            return GetMediaType(_supportsDefectManagement);
        }

        /// ;summary\u003e
        /// Returns a MediaType object for this media type.
        /// ;/summary\u003e
        /// ;param name="useDefectManagementCapacity"\u003eTrue to indicate that defect management capacity should be used for MediaType capacity.
        /// If the MediaType is not BD, this value must be false.\u003c/param\u003e
        /// ;returns\u003eMediaType object\u003c/returns\u003e
        public MediaType GetMediaType(bool useDefectManagementCapacity)
        {
            MediaType mediaType = null;
            // Whether the defect capacity may be used is decided by this property, not by the
            // argument. For any other type, the plain capacity is used even when true is passed.
            if (IsBDMediaType)
            {
                // If true is passed for an item whose defect capacity is 0, the MediaType gets
                // capacity 0.
                mediaType = new MediaType(
                    MapAvSdkToPublisherMediaType(_baseType),
                    useDefectManagementCapacity ? _defectCapacityInBlocks : _capacityInBlocks
                    );                   
            }//if
            else
            {
                mediaType = new MediaType(MapAvSdkToPublisherMediaType(_baseType), _capacityInBlocks);
            }//else
            return mediaType;
        }


        /// ;summary\u003e
        /// True if this object represents a blue-ray media, False otherwise.
        /// ;/summary\u003e
        public bool IsBDMediaType
        {
            get
            {
                return (_baseType == ((avMediaType)DMT_PDDRAM)
                    || _baseType == ((avMediaType)DMT_WORM)
                    || _baseType == ((avMediaType)DMT_PDDWO)
                    || _baseType == ((avMediaType)DMT_MO)
                    );
            }
        }//propert IsBDMediaType

        /// ;summary\u003e
        /// Check for equality with another object.
        /// ;/summary\u003e
        /// ;param name="item"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public bool IsEqual(MediaItem item)
        {
            bool isEqual = false;
            if (item != null)
            {
                // defect capacity is checked, because it'll be 0 if media is not BD
                isEqual = ((this._baseType == item._baseType) && (_capacityInBlocks == item.CapacityInBlocks) && (_defectCapacityInBlocks == item.DefectCapacityInBlocks));
            }//if
            return isEqual;
        }//method IsEqual

        /// ;summary\u003e
        /// Check for equality with another type
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public bool IsEqual(MediaType mediaType)
        {
            bool isEqual = false;
            if (mediaType != null)
            {
                // defect capacity is checked, because it'll be 0 if media is not BD
                isEqual = ((this._baseType == MediaItem.MapPublisherToAVSDKMediaType(mediaType.Type)) && ((_capacityInBlocks == mediaType.CapacityInBlocks) || (_defectCapacityInBlocks == mediaType.CapacityInBlocks)));
            }//if
            return isEqual;
        }//method IsEqual

        /// ;summary\u003e
        /// Override ToString.
        /// ;/summary\u003e
        /// ;returns\u003eLabel\u003c/returns\u003e
        public override string ToString()
        {
            return _label;
        }

        /// ;summary\u003e
        /// Returns an exact match of a given media type and capacity.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003eThe media type\u003c/param\u003e
        /// ;param name="capacity"\u003eThe capacity\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static MediaItem GetItem(avMediaType mediaType, uint capacity)
        {
            MediaItem item = null;

            foreach (MediaItem mediaItem in MediaItemList)
            {
                // Exact match on type and plain capacity only; the defect capacity is not
                // compared. Returns the first such entry, or null.
                if (mediaItem._baseType == mediaType && mediaItem.CapacityInBlocks == capacity)
                {
                    item = mediaItem;
                    break;
                }//if
            }//foreach

            return item;
        }//method GetItem

        /// ;summary\u003e
        /// Returns an exact match of a given MediaType.
        /// If no exact match is found in list of built-in
        /// media, an attempt is made to create a new MediaItem.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static MediaItem GetItem(MediaType mediaType)
        {
            MediaItem item = null;
            if (mediaType != null)
            {
                foreach (MediaItem mediaItem in MediaItemList)
                {
                    // The first list entry that matches wins. Because either capacity may match,
                    // list order decides the result when one entry's defect capacity equals
                    // another entry's plain capacity.
                    if (mediaItem.IsEqual(mediaType))
                    {
                        item = mediaItem;
                        break;
                    }//if
                }//foreach

                //
                // We didn't find a match among known types, so
                // create local MediaItem.
                //
                if (item == null)
                {
                    // The fallback gets no defect capacity, so it never reports defect management
                    // support, and its label is the generic type string rather than a
                    // capacity-specific one. It is not added to the list, so each call builds a
                    // new object.
                    item = new MediaItem(GetMediaTypeString(mediaType.Type), MapPublisherToAVSDKMediaType(mediaType.Type), mediaType.CapacityInBlocks);
                }//if
            }//if
            // Null only when the argument is null; otherwise a match or a newly built item is
            // always returned.
            return item;
        }//method GetItem

        /// ;summary\u003e
        /// Returns a MediaItem that more or less matches the
        /// type and capacity passed in.  Unlike GetItem,
        /// GetBestItem attempts to find a MediaItem
        /// that has the same type than is closest to
        /// the requested capacity. For example, if a MediaItem
        /// was requested with type=DMT_CD_R and capacityLimit=1023,
        /// GetBestItem would first look for a DMT_CD_R that 
        /// has capacityInBlocks=1023. If no such MediaItem is found,
        /// the DMT_CD_R media with the smallest larger capacity is returned.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003eavMediaType being looked for\u003c/param\u003e
        /// ;param name="capacity"\u003ecapacity of the media\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static MediaItem GetBestItem(avMediaType mediaType, uint capacity)
        {
            MediaItem item = null;

            // The threshold equals the capacity of the single-layer DVD-R entry in the list. A
            // request above it is treated as double layer, so a DVD-ROM type asking for 4171712
            // blocks is searched as DVD-R DL, while one asking for 2298496 blocks stays
            // single-layer DVD-R.
            PoINT.AVSDK.Base.avMediaType desiredMediaType = MapMediaTypeToRecordableType(mediaType, (capacity > 2298496));

            // Only entries whose type equals the recordable type are considered. Capacity alone
            // never selects across types, so a CD-R request for 400000 blocks returns null because
            // no CD-R entry is that large.
            foreach (MediaItem mediaItem in MediaItemList)
            {
                if (mediaItem._baseType == desiredMediaType)
                {
                    // If we have an exact match, return it, otherwise
                    // keep looking.
                    if (mediaItem.CapacityInBlocks == capacity)
                    {
                        item = mediaItem;
                        break;
                    }//if
                    else if (mediaItem.CapacityInBlocks > capacity)
                    {
                        //
                        //  Media is larger than we're looking for, but
                        //  see if it's the smallest capacity disc larger
                        //  than what we're looking for.
                        //

                        //
                        //   1) The first item that's greater than the
                        //      capacity is going to be the smallest item
                        //      with the same media type, so that must be 
                        //      the best possible in the list.
                        //
                        //   2) No item has yet been selected, so
                        //      select this one.
                        //
                        //   3) Since the current item was larger than
                        //      the capacity, but is less than previously
                        //      found item capacities, select
                        //      this item as the current best.
                        //
                        if ((item == null) || (item.CapacityInBlocks > mediaItem.CapacityInBlocks))
                        {
                            item = mediaItem;
                        }//if
                    }//else if
                }//if
            }//foreach

            // Null when no entry of the mapped type is at least as large as the requested
            // capacity.
            return item;
        }//method GetBestItem

        /// ;summary\u003e
        /// Maps a MediaType to Publisher.Common.DataMode.
        /// ;/summary\u003e
        /// ;param name="mediaItem"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static Publisher.Common.DataMode GetDataModeFromMediaType(MediaItem mediaItem)
        {
            // A null item yields CD, the same default the mapping uses for unlisted types.
            Publisher.Common.DataMode dataMode = Publisher.Common.DataMode.CD;

            if (mediaItem != null)
            {
                dataMode = MapAVSDKMediaTypeToDataMode(mediaItem);
            }//if
            return dataMode;
        }//method GetDataModeFromMediaType

        /// ;summary\u003e
        /// Maps a media type to Publisher.Common.DataMode.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static Publisher.Common.DataMode GetDataModeFromMediaType(PoINT.DORRODOR.Net.MediaTypes mediaType)
        {
            return MapAVSDKMediaTypeToDataMode(MapPublisherToAVSDKMediaType(mediaType));
        }//method GetDataModeFromMediaType

        /// ;summary\u003e
        /// Converts TOCLib format media type constants to PointAVWriter,
        /// PointAVReader, and PointAVLib media type constants.
        /// ;/summary\u003e
        /// ;param name="tocMediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static avMediaType MapTOCMediaTypeToAVSDKMediaType(int tocMediaType)
        {
            // Any TOC value without a case, including the unknown and no-media codes and DVD+RW
            // DL, PDD and HD-DVD variants not listed, returns the zero value. Callers cannot tell
            // that apart from whatever type has the value 0.
            avMediaType AVSDKMediaType = (avMediaType)0;

            // Cases use the local constants rather than the library enum, so this mapping depends
            // on the TOC numbering and not on the numeric values of avMediaType.
            switch (tocMediaType)
            {
                //
                // CD types
                //
                case DMT_CD_ROM:
                    AVSDKMediaType = avMediaType.avMT_CdRom;
                    break;
                case DMT_CD_R:
                    AVSDKMediaType = avMediaType.avMT_CdR;
                    break;
                case DMT_CD_RW:
                    AVSDKMediaType = avMediaType.avMT_CdRW;
                    break;

                //
                // DVD types
                //
                case DMT_DVD_ROM:
                    AVSDKMediaType = avMediaType.avMT_DvdRom;
                    break;
                case DMT_DVD_R:
                    AVSDKMediaType = avMediaType.avMT_DvdR;
                    break;
                case DMT_DVD_RW:
                    AVSDKMediaType = avMediaType.avMT_DvdRW;
                    break;
                case DMT_DVD_PLUSRW:
                    AVSDKMediaType = avMediaType.avMT_DvdPlusRW;
                    break;
                case DMT_DVD_PLUSR:
                    AVSDKMediaType = avMediaType.avMT_DvdPlusR;
                    break;
                case DMT_DVD_ROW:
                    AVSDKMediaType = avMediaType.avMT_DvdROW;
                    break;
                case DMT_DVD_PLUSRDL:
                    AVSDKMediaType = avMediaType.avMT_DvdPlusRDL;
                    break;
                case DMT_DVD_RDLSR:
                    AVSDKMediaType = avMediaType.avMT_DvdRDLSR;
                    break;
                case DMT_DVD_RDLJR:
                    AVSDKMediaType = avMediaType.avMT_DvdRDLJR;
                    break;
                case DMT_DVD_RAM:
                    AVSDKMediaType = avMediaType.avMT_DvdRam;
                    break;
                case DMT_DVD_RAMWO:
                    AVSDKMediaType = avMediaType.avMT_DvdRamWo;
                    break;

                //
                // Recordable Optical
                //
                case DMT_WORM:
                    AVSDKMediaType = avMediaType.avMT_Worm;
                    break;
                case DMT_MO:
                    AVSDKMediaType = avMediaType.avMT_Mo;
                    break;
                case DMT_UDOWO:
                    AVSDKMediaType = avMediaType.avMT_UdoWo;
                    break;
                case DMT_UDORAM:
                    AVSDKMediaType = avMediaType.avMT_UdoRam;
                    break;
                //
                // Blue-ray
                //
                case DMT_BD_ROM:
                    AVSDKMediaType = avMediaType.avMT_BdRom;
                    break;
                case DMT_BD_RSR:
                    AVSDKMediaType = avMediaType.avMT_BdRSR;
                    break;
                case DMT_BD_RRR:
                    AVSDKMediaType = avMediaType.avMT_BdRRR;
                    break;
                case DMT_BD_RAM:
                    AVSDKMediaType = avMediaType.avMT_BdRam;
                    break;

                //
                // hddvd
                //
                case DMT_HDDVD_ROM:
                    AVSDKMediaType = avMediaType.avMT_HdDvdRom;
                    break;
                case DMT_HDDVD_R:
                    AVSDKMediaType = avMediaType.avMT_HdDvdR;
                    break;
                case DMT_HDDVD_RAM:
                    AVSDKMediaType = avMediaType.avMT_HdDvdRam;
                    break;
            }//switch

            return AVSDKMediaType;
        }//method MapTOCMediaTypeToAVSDKMediaType

        /// ;summary\u003e
        /// Converts MediaTypes values to media types constants
        /// used by PointAVWriter, PointAVReader.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static avMediaType MapPublisherToAVSDKMediaType(PoINT.DORRODOR.Net.MediaTypes mediaType)
        {
            // Only writable types the job service knows are mapped. Anything else, including
            // Unknown and RecordedMedia, falls through to 0.
            avMediaType AVSDKMediaType = 0;
            switch (mediaType)
            {
                case PoINT.DORRODOR.Net.MediaTypes.CD_R:
                    AVSDKMediaType = avMediaType.avMT_CdR;
                    break;

                case PoINT.DORRODOR.Net.MediaTypes.DVD_R_DL:
                    // Double-layer DVD-R maps to the sequential variant, so a round trip from the
                    // jump-recording type comes back as the sequential type.
                    AVSDKMediaType = avMediaType.avMT_DvdRDLSR;
                    break;

                case PoINT.DORRODOR.Net.MediaTypes.DVD_R:
                    AVSDKMediaType = avMediaType.avMT_DvdR;
                    break;

                case PoINT.DORRODOR.Net.MediaTypes.DVD_PLUS_R:
                    AVSDKMediaType = avMediaType.avMT_DvdPlusR;
                    break;

                case PoINT.DORRODOR.Net.MediaTypes.DVD_PLUS_R_DL:
                    AVSDKMediaType = avMediaType.avMT_DvdPlusRDL;
                    break;

                case PoINT.DORRODOR.Net.MediaTypes.BD_RSR:
                    AVSDKMediaType = avMediaType.avMT_BdRSR;
                    break;

                case PoINT.DORRODOR.Net.MediaTypes.BD_RAM:
                    AVSDKMediaType = avMediaType.avMT_BdRam;
                    break;

                case PoINT.DORRODOR.Net.MediaTypes.HDDVD_R:
                    AVSDKMediaType = avMediaType.avMT_HdDvdR;
                    break;
            }//switch

            return AVSDKMediaType;
        }//method MapPublisherToAVSDKMediaType

        /// ;summary\u003e
        /// Converts media types constants used by PointAVWriter,
        /// PointAVReader to MediaTypes values.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static PoINT.DORRODOR.Net.MediaTypes MapAvSdkToPublisherMediaType(avMediaType mediaType)
        {
            // Rewritable types fold into their write-once counterparts, for example CD-RW to CDR,
            // so mapping back does not restore the rewritable type. ROM and unlisted types yield
            // 0.
            PoINT.DORRODOR.Net.MediaTypes publisherMediaType = 0;
            switch (mediaType)
            {
                case avMediaType.avMT_CdR:
                case avMediaType.avMT_CdRW:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.CD_R;
                    break;

                case avMediaType.avMT_DvdR:
                case avMediaType.avMT_DvdRW:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.DVD_R;
                    break;

                case avMediaType.avMT_DvdPlusR:
                case avMediaType.avMT_DvdPlusRW:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.DVD_PLUS_R;
                    break;

                case avMediaType.avMT_DvdRDLSR:
                case avMediaType.avMT_DvdRDLJR:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.DVD_R_DL;
                    break;

                case avMediaType.avMT_DvdPlusRDL:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.DVD_PLUS_R_DL;
                    break;

                case avMediaType.avMT_BdRSR:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.BD_RSR;
                    break;

                case avMediaType.avMT_BdRam:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.BD_RAM;
                    break;

                case avMediaType.avMT_HdDvdR:
                    publisherMediaType = PoINT.DORRODOR.Net.MediaTypes.HDDVD_R;
                    break;
            }//switch

            return publisherMediaType;
        }//method MapAvSdkToPublisherMediaType

        /// ;summary\u003e
        /// Maps avMediaType to Publisher.Common.DataMode.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static Publisher.Common.DataMode MapAVSDKMediaTypeToDataMode(avMediaType mediaType)
        {
            // Anything not listed, including the zero value produced by the other mappings, is
            // reported as CD.
            Publisher.Common.DataMode dataMode = Publisher.Common.DataMode.CD;
            switch (mediaType)
            {
                case avMediaType.avMT_CdRom:
                case avMediaType.avMT_CdR:
                case avMediaType.avMT_CdRW:
                    dataMode = Publisher.Common.DataMode.CD;
                    break;

                case avMediaType.avMT_DvdRom:
                case avMediaType.avMT_DvdR:
                case avMediaType.avMT_DvdRW:
                case avMediaType.avMT_DvdRam:
                case avMediaType.avMT_DvdRamWo:
                case avMediaType.avMT_DvdPlusR:
                case avMediaType.avMT_DvdPlusRW:
                case avMediaType.avMT_DvdROW:
                case avMediaType.avMT_DvdPlusRDL:
                case avMediaType.avMT_DvdRDLSR:
                case avMediaType.avMT_DvdRDLJR:
                    dataMode = Publisher.Common.DataMode.DVD;
                    break;

                case avMediaType.avMT_BdRom:
                case avMediaType.avMT_BdRSR:
                case avMediaType.avMT_BdRRR:
                case avMediaType.avMT_BdRam:
                    dataMode = Publisher.Common.DataMode.BD;
                    break;

                case avMediaType.avMT_HdDvdRom:
                case avMediaType.avMT_HdDvdR:
                case avMediaType.avMT_HdDvdRam:
                    dataMode = Publisher.Common.DataMode.HDDVD;
                    break;
            }//switch
            return dataMode;
        }//method MapAVSDKMediaTypeToDataMode

        /// ;summary\u003e
        /// Converts a basic recordable type to a type indicative of a double-sided,
        /// double-layered, or double layered disc.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;param name="isDoubleLayer"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        private static avMediaType MapMediaTypeToRecordableType(avMediaType mediaType, bool isDoubleLayer)
        {
            // Types without a case are returned unchanged, so an already recordable type keeps its
            // own type, and isDoubleLayer only affects DVD-ROM.
            avMediaType recordableMediaType = mediaType;

            switch (mediaType)
            {
                // Blu-ray types
                case avMediaType.avMT_BdRom:
                    recordableMediaType = avMediaType.avMT_BdRSR;
                    break;


                // CD types
                case avMediaType.avMT_CdRom:
                    recordableMediaType = avMediaType.avMT_CdR;
                    break;
                // DVD types
                case avMediaType.avMT_DvdRom:
                    recordableMediaType = (isDoubleLayer) ? avMediaType.avMT_DvdRDLSR : avMediaType.avMT_DvdR;
                    break;
                // HD-DVD types
                case avMediaType.avMT_HdDvdRom:
                    recordableMediaType = avMediaType.avMT_HdDvdR;
                    break;
            }//switch

            return recordableMediaType;
        }//method MapMediaTypeToRecordableType

        /// ;summary\u003e
        /// Converts a media type to a string label describing the media type being
        /// referenced.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static string GetMediaTypeString(avMediaType mediaType)
        {
            // Unlisted types such as WORM, MO, PDD and UDO yield an empty string, not the unknown
            // label.
            string typeString = string.Empty;
            switch (mediaType)
            {
                // Blu-ray types
                case avMediaType.avMT_BdRam:
                    typeString = Publisher.Properties.Resources.IDS_BD_RAM;
                    break;
                case avMediaType.avMT_BdRom:
                    typeString = Publisher.Properties.Resources.IDS_BD_ROM;
                    break;
                case avMediaType.avMT_BdRRR:
                    typeString = Publisher.Properties.Resources.IDS_BD_RRR;
                    break;
                case avMediaType.avMT_BdRSR:
                    typeString = Publisher.Properties.Resources.IDS_BD_RSR;
                    break;
                case avMediaType.avMT_CdR:
                    typeString = Publisher.Properties.Resources.IDS_CD_R;
                    break;
                case avMediaType.avMT_CdRom:
                    typeString = Publisher.Properties.Resources.IDS_CD_ROM;
                    break;
                case avMediaType.avMT_CdRW:
                    typeString = Publisher.Properties.Resources.IDS_CD_RW;
                    break;
                case avMediaType.avMT_DvdPlusR:
                    typeString = Publisher.Properties.Resources.IDS_DVD_PLUS_R;
                    break;
                case avMediaType.avMT_DvdPlusRDL:
                    typeString = Publisher.Properties.Resources.IDS_DVD_PLUS_R_8_5GB;
                    break;
                case avMediaType.avMT_DvdPlusRW:
                    typeString = Publisher.Properties.Resources.IDS_DVD_PLUS_RW;
                    break;
                case avMediaType.avMT_DvdR:
                    typeString = Publisher.Properties.Resources.IDS_DVD_R;
                    break;
                case avMediaType.avMT_DvdRam:
                    typeString = Publisher.Properties.Resources.IDS_DVD_RAM;
                    break;
                case avMediaType.avMT_DvdRDLSR:
                case avMediaType.avMT_DvdRDLJR:
                    typeString = Publisher.Properties.Resources.IDS_DVD_R_8_5GB;
                    break;
                case avMediaType.avMT_DvdRom:
                    typeString = Publisher.Properties.Resources.IDS_DVD_ROM;
                    break;
                case avMediaType.avMT_DvdROW:
                    typeString = Publisher.Properties.Resources.IDS_DVD_ROW;
                    break;
                case avMediaType.avMT_DvdRW:
                    typeString = Publisher.Properties.Resources.IDS_DVD_RW;
                    break;
                case avMediaType.avMT_HdDvdR:
                    typeString = Publisher.Properties.Resources.IDS_HDDVD_R;
                    break;
                case avMediaType.avMT_HdDvdRam:
                    typeString = Publisher.Properties.Resources.IDS_HDDVD_RAM;
                    break;
                case avMediaType.avMT_HdDvdRom:
                    typeString = Publisher.Properties.Resources.IDS_HDDVD_ROM;
                    break;

            }//switch


            return typeString;
        }//method GetMediaTypeString

        /// ;summary\u003e
        /// Converts a MediaTypes media type to a string
        /// label for the media type being referenced.
        /// ;/summary\u003e
        /// ;param name="mediaType"\u003e\u003c/param\u003e
        /// ;returns\u003e\u003c/returns\u003e
        public static string GetMediaTypeString(PoINT.DORRODOR.Net.MediaTypes mediaType)
        {
            string typeString = string.Empty;
            switch (mediaType)
            {

                case MediaTypes.CD_R:
                    typeString = Publisher.Properties.Resources.IDS_CD_R;
                    break;

                case MediaTypes.DVD_R:
                    typeString = Publisher.Properties.Resources.IDS_DVD_R;
                    break;

                case MediaTypes.DVD_R_DL:
                    typeString = Publisher.Properties.Resources.IDS_DVD_R_8_5GB;
                    break;

                case MediaTypes.DVD_PLUS_R:
                    typeString = Publisher.Properties.Resources.IDS_DVD_PLUS_R;
                    break;

                case MediaTypes.DVD_PLUS_R_DL:
                    typeString = Publisher.Properties.Resources.IDS_DVD_PLUS_R_8_5GB;
                    break;

                case MediaTypes.BD_RAM:
                    typeString = Publisher.Properties.Resources.IDS_BD_RAM;
                    break;

                case MediaTypes.BD_RSR:
                    typeString = Publisher.Properties.Resources.IDS_BD_RSR;
                    break;

                case MediaTypes.HDDVD_R:
                    typeString = Publisher.Properties.Resources.IDS_HDDVD_R;
                    break;

                // The combined cases match only exactly these flag pairs. Any other combination
                // reaches the default and shows the unknown label.
                case MediaTypes.DVD_R | MediaTypes.DVD_PLUS_R:
                    typeString = Publisher.Properties.Resources.IDS_DVD_PLUS_MINUS_R;
                    break;

                case MediaTypes.DVD_R_DL | MediaTypes.DVD_PLUS_R_DL:
                    typeString = Publisher.Properties.Resources.IDS_DVD_PLUS_MINUS_R_8_5GB;
                    break;

                // Listed separately so the same label is kept even if the default case changes.
                case MediaTypes.Unknown:
                    typeString = Publisher.Properties.Resources.IDS_UNKNOWN;
                    break;

                case MediaTypes.RecordedDisc:
                    typeString = Publisher.Properties.Resources.IDS_RECORDED_DISC;
                    break;

                default:
                    typeString = Publisher.Properties.Resources.IDS_UNKNOWN;
                    break;

            }//switch
            return typeString;
        }//method GetMediaTypeString

        /// ;summary\u003e
        /// An array of known MediaTypes
        /// ;/summary\u003e
        private static MediaItem[] mediaItemList =
            {
                new MediaItem("CD 25 min", avMediaType.avMT_CdR, 112500),
                new MediaItem("CD 63 min", avMediaType.avMT_CdR, 283500),
                new MediaItem(Publisher.Properties.Resources.IDS_CD74, avMediaType.avMT_CdR, 333000),
                new MediaItem(Publisher.Properties.Resources.IDS_CD80, avMediaType.avMT_CdR, 359999),
                new MediaItem("DVD-R 1.46 GB", avMediaType.avMT_DvdR, 716800),
                new MediaItem(Publisher.Properties.Resources.IDS_DVD_R_4_7GB, avMediaType.avMT_DvdR, 2298496),
                new MediaItem(Publisher.Properties.Resources.IDS_DVD_R_8_5GB, avMediaType.avMT_DvdRDLSR, 4171712),
                new MediaItem(Publisher.Properties.Resources.IDS_DVD_PLUS_R_4_7GB, avMediaType.avMT_DvdPlusR , 2295104),
                new MediaItem(Publisher.Properties.Resources.IDS_DVD_PLUS_R_8_5GB, avMediaType.avMT_DvdPlusRDL, 4173824),
                new MediaItem("BD-R 7.8 GB", avMediaType.avMT_BdRSR, 3804288, 3673216),
                new MediaItem("BD-R 15.6 GB", avMediaType.avMT_BdRSR, 7608576, 7346432),
                new MediaItem(Publisher.Properties.Resources.IDS_BD_R_25GB, avMediaType.avMT_BdRSR, 12219392, 11826176),
                new MediaItem(Publisher.Properties.Resources.IDS_BD_R_50GB, avMediaType.avMT_BdRSR, 24438784, 23652352),
                new MediaItem(Publisher.Properties.Resources.IDS_BD_RE_25GB, avMediaType.avMT_BdRam, 12219392, 11826176),
                new MediaItem(Publisher.Properties.Resources.IDS_BD_RE_50GB, avMediaType.avMT_BdRam, 24438784, 23652352)
             };
    }//class MediaItem
}//namespace

/*
 * Wraps a PoINT.AVSDK.Volume and forwards most calls straight to it. It also keeps cached copies
 * of media type and capacity in step with the inner volume's ImageOptions, and a has-files flag
 * that is refreshed by probing the volume after adds and deletes. One constructor builds a new
 * volume from options and the other opens an existing one by path, and both hand the SDK the
 * system temp directory. UsedSpace and UsedDataSpace may need a mounted device. When none is
 * mounted, the nested TempDeviceHandler mounts a raw image device backed by a temp file for the
 * duration of the read, then unmounts it and removes the file.
 */
using System;
using System.IO;
using PoINT.AVSDK;
using PoINT.AVSDK.Attributes;
using PoINT.AVSDK.Base;
using PoINT.AVSDK.IO;

namespace Publisher.Tools
{
    /// <summary>
    /// Class for wrapping PoINT.AVSDK.Volume.
    ///
    /// The wrapper keeps track of the media type and capacity set for the volume
    /// and of whether files have been added to it (see IsVolumeEmpty).
    /// </summary>
    public class Volume : IDisposable
    {        
        /// <summary>
        /// Sets media type and capacity on both the inner ImageOptions and the cached fields, so
        /// the getters match the SDK from the start. m_bHasFiles stays false, so a freshly built
        /// volume reports IsVolumeEmpty as true.
        /// </summary>
        public Volume(VolumeOptions volumeOptions, avMediaType mediaType, uint capacity)
        {
            if (volumeOptions == null)
            {
                throw new ArgumentNullException("volumeOptions");
            }
            
            // GetAndCreateTempPath makes sure the system temp directory exists before the SDK is
            // given it.
            m_volume = new PoINT.AVSDK.Volume(volumeOptions, GetAndCreateTempPath());
            m_volume.ImageOptions.MediaType = mediaType;
            m_volume.ImageOptions.Capacity = capacity;

            m_mediaType = mediaType;
            m_capacity = capacity;
        }

        /// <summary>
        /// Use this constructor when trying to open existing volume.
        /// </summary>
        /// <param name="path">Path to existing volume.</param>
        public Volume(string path)
        {
            // An empty string is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            m_volume = new PoINT.AVSDK.Volume(path, GetAndCreateTempPath());
            // Probing the opened volume sets IsVolumeEmpty correctly from the start. The cached
            // media type and capacity are then read back from the volume, replacing the field
            // defaults.
            m_bHasFiles = !IsEmpty();
            m_mediaType = m_volume.ImageOptions.MediaType;
            m_capacity = m_volume.ImageOptions.Capacity;
        }

        /// <summary>
        /// Returns Path.GetTempPath(), recreating the directory if it no longer exists.
        /// </summary>
        private static string GetAndCreateTempPath()
        {
            var path = Path.GetTempPath();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~Volume()
        {
            Dispose(false);
        }

        /// <summary>
        /// IDisposable::Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Called by both Dispose() and the finalizer, and both paths release the inner volume and
        /// any device held in m_device. A field is cleared only after its Dispose succeeds. If
        /// Dispose throws AvException, the error is logged, the field stays set and a later call
        /// tries again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_volume != null)
            {
                try
                {
                    m_volume.Dispose();
                    m_volume = null;
                }
                catch (AvException are)
                {
                    Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Error, "Failed to dispose the volume.", are);
                }
            }

            if (m_device != null)
            {
                try
                {
                    m_device.Dispose();
                    m_device = null;
                }
                catch (AvException ave)
                {
                    Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Error, "Failed to dispose the volume.", ave);
                }
            }

            // Only the explicit Dispose() path suppresses the finalizer, so a disposed wrapper is
            // not finalized again.
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The setter updates the cache first, then pushes the current media type together with the
        /// new capacity through ChangeImageOptions.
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
                ChangeImageOptions(m_mediaType, m_capacity); 
            }            
        }        

        public avMediaType MediaType
        {
            get 
            {
                return m_mediaType;
            }
            set
            {
                m_mediaType = value;
                ChangeImageOptions(m_mediaType, m_capacity); 
            }
        }

        /// <summary>
        /// Writes the SDK options first and the cached fields last. If either SDK assignment
        /// throws, the cache keeps its old values, although the media type may already have changed
        /// in the SDK.
        /// </summary>
        public void ChangeImageOptions(avMediaType mediaType, uint capacity)
        {            
            m_volume.ImageOptions.MediaType = mediaType;
            m_volume.ImageOptions.Capacity = capacity;
            m_mediaType = mediaType;
            m_capacity = capacity;
        }

        public void Unmount()
        {
            m_volume.Unmount();
        }

        public string VolumeName
        {
            get
            {
                 return m_volume.VolumeName;
            }
            // Stores the name as VolumeId on the volume's VolumeAttribute, creating that attribute
            // when none exists yet.
            set
            {                          
                if (m_volume.Attributes.VolumeAttribute == null)
                {
                    VolumeAttribute attribute = new VolumeAttribute();
                    attribute.VolumeId = value;
                    m_volume.Attributes.VolumeAttribute = attribute;
                }
                else
                {
                    // The existing attribute object is changed in place and then reassigned. If
                    // the SDK rejects it with AvException, the old VolumeId is put back on that
                    // object before rethrowing, so it does not keep the refused name.
                    VolumeAttribute attribute = m_volume.Attributes.VolumeAttribute;
                    string old = attribute.VolumeId;
                    attribute.VolumeId = value;
                    try
                    {
                        m_volume.Attributes.VolumeAttribute = attribute;
                    }
                    catch (AvException)
                    {
                        attribute.VolumeId = old;
                        throw;
                    }
                }
            }
        }

        public avFileSystems FileSystems
        {
            get
            {
                return m_volume.VolumeInfo.FileSystems;
            }
        }

        /// <summary>
        /// Checks whether the volume holds any file system objects by trying to fetch the first one.
        /// </summary>
        /// <returns>True if volume is empty otherwise false.</returns>
        private bool IsEmpty()
        {
            // Returns true both when m_volume is null and when listing throws any exception. A
            // failed probe therefore counts as empty, and IsVolumeEmpty would report true.
            bool empty = true;
            if (m_volume != null)
            {
                try
                {
                    FileSystemCollection coll = m_volume.GetFileSystemObjects();
                    if (coll.MoveNext())
                    {
                        empty = false;
                    }                                    
                }
                catch (Exception) {}                    
            }

            return empty;
        }

        /// <summary>
        /// The flag is refreshed whether or not the SDK call throws. It is probed only while still
        /// false, because adding cannot make a non-empty volume empty.
        /// </summary>
        public void Add(AvVolumeObject volumeObject)
        {
            try
            {
                m_volume.Add(volumeObject);
            }
            finally
            {
                if (!m_bHasFiles)
                {
                    m_bHasFiles = !IsEmpty();
                }
            }            
        }

        /// <summary>
        /// Same refresh rule as Add: probe only while the volume is still known to be empty.
        /// </summary>
        public void CreateDirectory(AvVolumeObject volumeObject)
        {
            try
            {
                m_volume.CreateDirectory(volumeObject);
            }
            finally
            {
                if (!m_bHasFiles)
                {
                    m_bHasFiles = !IsEmpty();
                }                
            }
        }

        /// <summary>
        /// Re-probes every time, because removing the last object must turn IsVolumeEmpty back to
        /// true. If the delete throws, the flag is left as it was.
        /// </summary>
        public void DeleteDirectory(string path)
        {
            m_volume.DeleteDirectory(path);
            m_bHasFiles = !IsEmpty();
        }

        public void DeleteFile(string path)
        {
            m_volume.DeleteFile(path);
            m_bHasFiles = !IsEmpty();
        }

        /// <summary>
        /// Renames leave the number of objects unchanged, so the has-files flag is not touched.
        /// </summary>
        public void RenameFile(string sourcePath, string destinationPath)
        {
            m_volume.RenameFile(sourcePath, destinationPath);
        }

        public void RenameDir(string sourcePath, string destinationPath)
        {
            m_volume.RenameDir(sourcePath, destinationPath);
        }

        /// <summary>
        /// Each Get* overload passes straight to the inner volume with the same arguments and
        /// returns its collection.
        /// </summary>
        public FileSystemCollection GetFileSystemObjects()
        {
            return m_volume.GetFileSystemObjects();
        }

        public FileSystemCollection GetFiles()
        {
            return m_volume.GetFiles();
        }

        public FileSystemCollection GetDirectories()
        {
            return m_volume.GetDirectories();
        }

        public FileSystemCollection GetFileSystemObjects(string searchString)
        {
            return m_volume.GetFileSystemObjects(searchString);
        }

        public FileSystemCollection GetFiles(string searchString)
        {
            return m_volume.GetFiles(searchString);
        }

        public FileSystemCollection GetDirectories(string searchString)
        {
            return m_volume.GetDirectories(searchString);
        }

        public FileSystemCollection GetFileSystemObjects(bool bDetail)
        {
            return m_volume.GetFileSystemObjects(bDetail);
        }

        public FileSystemCollection GetFiles(bool bDetail)
        {
            return m_volume.GetFiles(bDetail);
        }

        public FileSystemCollection GetDirectories(bool bDetail)
        {
            return m_volume.GetDirectories(bDetail);
        }

        public FileSystemCollection GetFileSystemObjects(string searchString, bool bDetail)
        {
            return m_volume.GetFileSystemObjects(searchString, bDetail);
        }

        public FileSystemCollection GetFiles(string searchString, bool bDetail)
        {
            return m_volume.GetFiles(searchString, bDetail);
        }

        public FileSystemCollection GetDirectories(string searchString, bool bDetail)
        {
            return m_volume.GetDirectories(searchString, bDetail);
        }

        /// <summary>
        /// Any exception, including one from the SDK read, reaches the caller, unlike
        /// UsedDataSpace.
        /// </summary>
        public uint UsedSpace
        {
            get
            {
                uint size;

                // NOTE: we need to mount device (if needed) before asking UsedSpace.
                using (new TempDeviceHandler(m_volume, m_mediaType, m_capacity))
                {
                    size = m_volume.UsedSpace;
                }

                return size;
            }
        }

        public uint UsedDataSpace
        {
            get
            {
                // Returns 0 when the read fails with AvException, so a result of 0 can mean either
                // no data or a failed read.
                uint size = 0;
                try
                {
                    using (new TempDeviceHandler(m_volume, m_mediaType, m_capacity))
                    {
                        size = m_volume.UsedDataSpace;
                    }
                }
                catch (AvException)
                {
                }

                return size;
            }
        }

        /// <summary>
        /// UsedImageSpace and FreeSpace are read without the temporary device mount used by
        /// UsedSpace.
        /// </summary>
        public uint UsedImageSpace
        {
            get
            {
                return m_volume.UsedImageSpace;
            }
        }

        public ulong FreeSpace
        {
            get
            {
                return m_volume.FreeSpace;
            }
        }


        public ImageOptions ImageOptions
        {
            get
            {
                return m_volume.ImageOptions;
            }
        }

        /// <summary>
        /// Passes the path unchanged to the SDK's SafeToDisc.
        /// </summary>
        public void SafeToDisc(string path)
        {
            m_volume.SafeToDisc(path);
        }

        public VolumeInfo VolumeInfo
        {
            get
            {
                return m_volume.VolumeInfo;
            }
        }

        public VolumeAttributes Attributes
        {
            get
            {
                return m_volume.Attributes;
            }
        }

        public VolumeTitle Title
        {
            get
            {
                return m_volume.Title;
            }
        }

        public void Mount(Device device)
        {
            m_volume.Mount(device);
        }

        public bool IsDeviceMounted
        {
            get
            {
                return m_volume.IsDeviceMounted;
            }
        }

        public void WriteImage(string path)
        {
            m_volume.WriteImage(path);
        }

        /// <summary>
        /// bFinalise is forwarded unchanged to the SDK write call, as in WriteDisc.
        /// </summary>
        public void WriteVirtualDisc(string path, bool bFinalise)
        {
            m_volume.WriteVirtualDisc(path, bFinalise);
        }

        public void WriteDisc(bool bFinalise)
        {
            m_volume.WriteDisc(bFinalise);
        }

        public void WriteDiscToDisc(Device sourceDevice, Device targetDevice)
        {
            m_volume.WriteDiscToDisc(sourceDevice, targetDevice);
        }

        public void WriteDiscToDisc(Device sourceDevice, Device targetDevice, int dataSpeed, int audioSpeed, bool bIgnoreReadErrors)
        {
            m_volume.WriteDiscToDisc(sourceDevice, targetDevice, dataSpeed, audioSpeed, bIgnoreReadErrors);
        }

        public string Id
        {
            get
            {
                return m_volume.Id;
            }
        }

        public static char FileSystemSeparator
        {
            get
            {
                return PoINT.AVSDK.Volume.FileSystemSeparator;
            }
        }

        /// <summary>
        /// Reflects the last probe made by a constructor, Add, CreateDirectory or a delete, not a
        /// live query of the volume.
        /// </summary>
        public bool IsVolumeEmpty
        {
            get
            {
                return !m_bHasFiles;
            }
        }

        /// <summary>
        /// Mounts temporary disc and unmounts the device on dispose.
        /// </summary>
        private class TempDeviceHandler : IDisposable
        {
            /// <summary>
            /// Mounts only when the volume has no device. Otherwise _device stays null, so Dispose
            /// does nothing and leaves the caller's mounted device in place.
            /// </summary>
            public TempDeviceHandler(PoINT.AVSDK.Volume volume, avMediaType mediaType, uint capacity)
            {
                _volume = volume;
                if (!_volume.IsDeviceMounted)
                {
                    Mount(mediaType, capacity);
                }
            }
            
            /// <summary>
            /// Unmounts only if this handler mounted its own device.
            /// </summary>
            void IDisposable.Dispose()
            {
                if (_device != null)
                {
                    Unmount();
                }
            }

            private void Mount(avMediaType mediaType, uint capacity)
            {
                // Path.GetTempFileName creates a zero-length file, and that path is used as the
                // backing file of the image device.
                var tempDevicePath = Path.GetTempFileName();
                Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Info,
                    "Creating temporary image device at '{0}'. (Media Type: {1}, Capacity: {2})", tempDevicePath, mediaType, capacity);
                try
                {
                    // The temporary device is a raw image using the volume's cached media type and
                    // capacity. If creating or mounting it throws, the error is only logged,
                    // _device stays null and the caller's read goes ahead without a mounted
                    // device.
                    var tempDevice = new Device(tempDevicePath, new ImageOptions(avImageType.avIT_Raw, mediaType, uint.MaxValue, capacity));
                    _volume.Mount(tempDevice);
                    // Set only after Mount succeeds, so Dispose undoes only a mount this handler
                    // actually made.
                    _device = tempDevice;
                    _devicePath = tempDevicePath;
                }
                catch (Exception e)
                {
                    Reporting.WriteDebugLogMessage(PoINT.Tools.Logging.LogType.Info, "Creating temporary image device failed! {0}", e);
                }
            }

            /// <summary>
            /// Unmount errors are swallowed so the device is still disposed and its temp file still
            /// removed.
            /// </summary>
            private void Unmount()
            {
                try
                {
                    _volume.Unmount();
                }
                catch { }

                if (_device != null)
                {
                    _device.Dispose();
                    _device = null;
                }

                StaticTools.SafeRemoveFile(_devicePath);
            }

            /// <summary>
            /// Holds the same SDK volume as the outer wrapper's m_volume, not a separate copy made
            /// by the handler.
            /// </summary>
            private PoINT.AVSDK.Volume _volume = null;
            private Device _device = null;
            private string _devicePath;
        }

        /// <summary>
        /// The SDK volume that almost every member forwards to.
        /// </summary>
        private PoINT.AVSDK.Volume m_volume;
        private PoINT.AVSDK.Device m_device;
        /// <summary>
        /// These defaults last only until a constructor runs, because both constructors overwrite
        /// them.
        /// </summary>
        private PoINT.AVSDK.Base.avMediaType m_mediaType = PoINT.AVSDK.Base.avMediaType.avMT_Unknown;
        private uint m_capacity = 333000u;
        private string m_devicePath = string.Empty;
        /// <summary>
        /// Backs IsVolumeEmpty and is updated only by the members that probe the volume.
        /// </summary>
        private bool m_bHasFiles = false;
    }
}

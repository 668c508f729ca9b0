/*
 * Wraps an AVSDK Volume so callers can add host files and directories, create, rename and delete
 * entries, list contents and read space and file system figures. The Volume property must be
 * assigned first, and of the members that dereference it only GetUsedSpace and GetTotalSpace check
 * for null. Name clashes are handled in two ways. Adding a file or directory lets the SDK report
 * the clash and retries with a numbered suffix. CreateDirectory probes the volume first and picks
 * a free numbered name before creating. Listings turn SDK errors into partial or empty arrays, and
 * VolumeFile wraps each listed AvVolumeObject.
 */
namespace PoINT.DORRODOR.UI
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using PoINT.AVSDK.IO;
    using Publisher.Tools;
    using Publisher.Properties;
    using PoINT.AVSDK.Attributes;
    using PoINT.AVSDK.Base;

    /// <summary>
    /// This class represents a VolumeFile, contained in the Volume.
    /// It can be a file or a directory.
    /// </summary>
    public class VolumeFile
    {
        /// <summary>
        /// The wrapped SDK object; every property except FullName reads straight from it on each
        /// access, so nothing is cached here.
        /// </summary>
        private AvVolumeObject _volumeObject;
        
        /// <summary>
        /// Kept apart from the volume object and filled only by callers, so it stays null until
        /// FullName is assigned.
        /// </summary>
        private string _fullName;

        internal VolumeFile(AvVolumeObject volumeObject)
        {
            _volumeObject = volumeObject;
        }

        //---------------------------------------------------------
        //Properties

        /// <summary>
        /// States if the current item is a directory
        /// </summary>
        public bool IsDirectory
        {
            get
            {
                // Tests only the directory bit of the attribute mask; any other bits set alongside
                // it do not affect the result.
                return (_volumeObject.Attributes & PoINT.AVSDK.Base.avFileAttributes.OBJ_ATTRIBUTE_DIRECTORY) > 0;
            }
        }

        /// <summary>
        /// Returns the name of the file
        /// </summary>
        public string Name
        {
            get 
            { 
                return _volumeObject.DestinationName; 
            }
        }

        /// <summary>
        /// Returns the full name of the file
        /// Warning, this property can contain specific character depending 
        /// on the file system used to browse the Volume
        /// Use <code><see cref="VolumeFile.Name"/></code> in user interface
        /// </summary>
        public string FullName
        {
            get
            {
                return _fullName;
            }

            set
            {
                _fullName = value;
            }
        }

        /// <summary>
        /// Return the source path of a file
        /// </summary>
        public string SourcePath
        {
            get
            {
                return _volumeObject.SourcePath;
            }
        }

        /// <summary>
        /// Returns the file size
        /// </summary>
        public long Size
        {
            get
            {
                return (long)_volumeObject.Size;
            }
        }

        /// <summary>
        /// Returns the last modification time for the file
        /// </summary>
        public DateTime ModificationTime
        {
            get
            {
                return _volumeObject.LastWriteTime;
            }
        }
    }

    /// <summary>
    /// Base class for all volume specialization
    /// </summary>
    public class DataVolume
    {
        /// <summary>
        /// Null until the Volume property is assigned; most members dereference it without a check,
        /// so calling them earlier throws NullReferenceException.
        /// </summary>
        private Volume _volume;     
        /// <summary>
        /// Set to empty at construction and refreshed by the VolumeName setter, while the getter
        /// reads the name from the volume instead.
        /// </summary>
        private string _volumeName;        

        //---------------------------------------------------------
        //Construction
        internal DataVolume()
        {
            _volumeName = string.Empty;            
        }
        
        //---------------------------------------------------------
        //Properties
        public string Id
        {
            get
            {
                return _volume.Id;
            }            
        }

        public Volume Volume
        {
            set
            {
                _volume = value;
            }
            get
            {
                return _volume;
            }
        }

        public string VolumeName
        {
            set
            {
                // Reuses the VolumeAttribute already attached to the volume, so its other settings
                // are kept, and creates a new one only when none exists.
                VolumeAttribute volAttribute = _volume.Attributes.VolumeAttribute;

                if (volAttribute == null)
                    volAttribute = new VolumeAttribute();

                // The new name is stored as VolumeId, and assigning the attribute back attaches a
                // freshly created one to the volume.
                volAttribute.VolumeId = value;

                _volume.Attributes.VolumeAttribute = volAttribute;
                
                // Reads the name back from the volume rather than copying value, so the field
                // holds whatever the volume reports after the change.
                _volumeName = _volume.VolumeName;
            }

            get
            {                
                return _volume.VolumeName;
            }
        }      

        //---------------------------------------------------------        
        //Public methods
        
        public void AddFile(string sourceFilePath)
        {
            if (string.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentNullException("fileName");
            }
            
            // Passes an empty parent path and a null destination name, so the duplicate suffix, if
            // needed, comes from the source file's own name.
            AddFileInternal(sourceFilePath, null, string.Empty);
        }

        public void AddFile(string sourceFilePath, String parentPath)
        {
            if (string.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentNullException("fileName");
            }

            if (string.IsNullOrEmpty(parentPath))
            {
                throw new ArgumentNullException("parentPath");
            }

            AddFileInternal(sourceFilePath, null, parentPath);
        }

        public void AddFile(string sourceFilePath, string fileName, String parentPath)
        {
            if (string.IsNullOrEmpty(sourceFilePath))
            {
                throw new ArgumentNullException("fileName");
            }

            if (string.IsNullOrEmpty(parentPath))
            {
                throw new ArgumentNullException("parentPath");
            }

            // fileName may be null or empty here; in that case AddFileInternal builds any suffix
            // from the source path instead.
            AddFileInternal(sourceFilePath, fileName, parentPath);
        }

        private void AddFileInternal(string sourceFilePath, string fileName, String parentPath)
        {
            if (!string.IsNullOrEmpty(sourceFilePath))
            {
                // The host file must exist before the volume is touched; a missing file throws
                // FileNotFoundException without a message.
                if (!File.Exists(sourceFilePath))
                {
                    throw new FileNotFoundException();
                }

                bool retry = true;
                // Numbering starts at 2, so the entry already on the volume keeps the plain name
                // and the first newcomer becomes name (2).
                int indexExist = 2;

                AvFile folder = new AvFile(sourceFilePath);
                folder.DestinationPath = parentPath;
                folder.DestinationName = fileName;
                // avDNA_Error makes Add throw on a name clash instead of resolving it, which is
                // what drives the retry loop below.
                folder.Action = avDupNameAction.avDNA_Error;
                // Each pass either succeeds, retries with the next number after an exists error,
                // or rethrows any other SDK error.
                while (retry)
                {
                    try
                    {
                        _volume.Add(folder);
                        retry = false;
                    }
                    catch (PoINT.AVSDK.AvException ex)
                    {
                        if (ex.ErrorCode == PoINT.AVSDK.Base.avErr.AVE_VOL_FD_EXISTS)
                        {
                            // With no explicit name the suffix is derived from the source path;
                            // GetFileNameWithoutExtension drops its directories, so
                            // C:\data\report.txt becomes report (2).txt, then report (3).txt on
                            // the next clash.
                            string fileNameToUse = fileName;
                            if (string.IsNullOrEmpty(fileName))
                            {
                                fileNameToUse = sourceFilePath;
                            }

                            StringBuilder extendedName = new StringBuilder();
                            extendedName.AppendFormat("{0} ({1})", Path.GetFileNameWithoutExtension(fileNameToUse), indexExist++);
                            // The extension is appended only when one exists, so a source named
                            // README becomes README (2).
                            if (!string.IsNullOrEmpty(Path.GetExtension(fileNameToUse)))
                            {
                                extendedName.Append(Path.GetExtension(fileNameToUse));
                            }

                            // Only DestinationName changes between tries; source, destination path
                            // and action stay as first set.
                            folder.DestinationName = extendedName.ToString();
                        }
                        else
                        {
                            // Any SDK error other than the exists code leaves the loop and reaches
                            // the caller unchanged.
                            throw;
                        }
                    }
                }
            }
        }

        public void AddDirectory(string dirName)
        {
            if (string.IsNullOrEmpty(dirName))
            {
                throw new ArgumentNullException("dirName");
            }

            AddDirectoryInternal(dirName, string.Empty);
        }
        
        public void AddDirectory(string dirName, String parentPath)
        {
            if (string.IsNullOrEmpty(dirName))
            {
                throw new ArgumentNullException("dirName");
            }

            if (string.IsNullOrEmpty(parentPath))
            {
                throw new ArgumentNullException("parentPath");
            }

            AddDirectoryInternal(dirName, parentPath);
        }

        private void AddDirectoryInternal(string dirName, String parentPath)
        {
            if (!string.IsNullOrEmpty(dirName))
            {
                // The host directory must exist and, through IsValidDirectory, carry the directory
                // attribute; otherwise DirectoryNotFoundException or ArgumentException ends the
                // call before the volume is touched.
                if (!Directory.Exists(dirName))
                {
                    throw new DirectoryNotFoundException();
                }

                if (!IsValidDirectory(dirName))
                {
                    throw new ArgumentException("Bad Parameter", dirName);
                }

                bool retry = true;
                int indexExist = 2;

                AvDirectory folder = new AvDirectory(false);
                folder.SourcePath = dirName;
                folder.DestinationPath = parentPath;
                folder.Action = avDupNameAction.avDNA_Error;

                while (retry)
                {
                    try
                    {
                        _volume.Add(folder);
                        retry = false;
                    }
                    catch (PoINT.AVSDK.AvException ex)
                    {
                        if (ex.ErrorCode == PoINT.AVSDK.Base.avErr.AVE_VOL_FD_EXISTS)
                        {
                            // The suffix uses the last segment of dirName, so adding C:\src\Data
                            // when Data is taken gives Data (2), then Data (3).
                            folder.DestinationName = string.Format("{0} ({1})", Path.GetFileName(dirName), indexExist++);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        public void CreateDirectory(string dirName)
        {
            if (string.IsNullOrEmpty(dirName))
            {
                throw new ArgumentNullException("dirName");
            }

            // A null parent is passed here; string.Format renders it as empty, so the probe below
            // looks for \Data when dirName is Data.
            CreateDirectoryInternal(dirName, null);
        }

        public void CreateDirectory(string dirName, String parentPath)
        {
            if (string.IsNullOrEmpty(dirName))
            {
                throw new ArgumentNullException("dirName");
            }

            if (string.IsNullOrEmpty(parentPath))
            {
                throw new ArgumentNullException("parentPath");
            }

            CreateDirectoryInternal(dirName, parentPath);
        }

        private void CreateDirectoryInternal(string dirName, String parentPath)
        {
            if (!string.IsNullOrEmpty(dirName))
            {
                string dirToCreate = dirName;

                int indexExist = 2;

                // Probes the volume before creating, unlike the add methods, which catch a clash
                // afterwards; parent Docs and name Data are probed as Docs\Data.
                while (FindDirectoryInVolume(string.Format("{0}\\{1}", parentPath, dirToCreate)))
                {
                    // Each candidate is formatted from the unchanged dirName, not from the
                    // previous candidate, so names go Data (2), Data (3) without stacking
                    // suffixes; on ISO volumes the pattern gives Data2, Data3.
                    dirToCreate = string.Format(GetExtendedDirName(), dirName, indexExist++);
                }

                AvDirectory folder = new AvDirectory();
                // SourcePath carries the chosen directory name here rather than a host path
                // checked on disk; DestinationPath places it under parentPath.
                folder.SourcePath = dirToCreate;
                folder.DestinationPath = parentPath;
                folder.Action = avDupNameAction.avDNA_Error;

                _volume.CreateDirectory(folder);
            }
        }

        private string GetExtendedDirName()
        {
            string extendedDir = null;

            // ISO among the volume's file systems selects a suffix without spaces or parentheses;
            // any other mix uses the spaced, bracketed form. Only CreateDirectory uses this
            // choice, while the add methods always use the bracketed form.
            if ((_volume.FileSystems & avFileSystems.AV_VOFS_ISO) != 0)
            {
                extendedDir = "{0}{1}";
            }
            else
            {
                extendedDir = "{0} ({1})";
            }

            return extendedDir;
        }

        public void DeleteDirectory(string dirPath)
        {
            if (string.IsNullOrEmpty(dirPath))
            {
                throw new ArgumentNullException("dirPath");
            }

            // Only the argument is checked here; whether the path exists is left to the volume.
            _volume.DeleteDirectory(dirPath);            
        }

        public void DeleteFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            _volume.DeleteFile(filePath);
        }

        private bool FindDirectoryInVolume(string path)
        {
            bool found = false;

            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    // Any entry carrying the directory attribute counts as a match. An SDK error
                    // is swallowed and read as not found, so CreateDirectoryInternal then goes
                    // ahead with the current name.
                    FileSystemCollection fileList = _volume.GetDirectories(path);
                    foreach (AvVolumeObject directory in fileList)
                    {
                        if ((directory.Attributes & avFileAttributes.OBJ_ATTRIBUTE_DIRECTORY) > 0)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                catch (PoINT.AVSDK.AvException)
                {
                }
            }

            return found;
        }

        public VolumeFile[] GetDirectories()
        {
            List<VolumeFile> folderlist = new List<VolumeFile>();
            
            try
            {
                FileSystemCollection directoryList = _volume.GetDirectories();
                foreach (AvVolumeObject folder in directoryList)
                {
                    folderlist.Add(new VolumeFile(folder));
                }
            }
            catch (PoINT.AVSDK.AvException e)
            {
                // A not-found error keeps whatever was collected before it, while any other SDK
                // error empties the list; either way the caller gets an array instead of an
                // AvException.
                if (e.ErrorCode != PoINT.AVSDK.Base.avErr.AVE_VOL_FD_NOT_FOUND)
                {
                    folderlist.Clear();
                }
            }

            return folderlist.ToArray();
        }
        
        public VolumeFile[] GetDirectories(string searchString)
        {
            List<VolumeFile> folderList = new List<VolumeFile>();
            
            try
            {
                FileSystemCollection directoryList = _volume.GetDirectories(searchString, true);
                foreach (AvVolumeObject folder in directoryList)
                {
                    folderList.Add(new VolumeFile(folder));
                }
            }
            catch (PoINT.AVSDK.AvException e)
            {
                // Same error policy as the parameterless GetDirectories: not found keeps the
                // collected entries, and other SDK errors give an empty array.
                if (e.ErrorCode != PoINT.AVSDK.Base.avErr.AVE_VOL_FD_NOT_FOUND)
                {
                    folderList.Clear();
                }
            }

            return folderList.ToArray();
        }

        public VolumeFile[] GetFiles()
        {
            List<VolumeFile> fileList = new List<VolumeFile>();
            
            try
            {
                FileSystemCollection fileVolumeList = _volume.GetFiles();
                foreach (AvVolumeObject file in fileVolumeList)
                {
                    fileList.Add(new VolumeFile(file));
                }
            }
            catch (PoINT.AVSDK.AvException e)
            {
                // Same error policy as the directory listings: not found keeps the collected
                // entries, and other SDK errors give an empty array.
                if (e.ErrorCode != PoINT.AVSDK.Base.avErr.AVE_VOL_FD_NOT_FOUND)
                {
                    fileList.Clear();
                }
            }

            return fileList.ToArray();
        }

        public VolumeFile[] GetFiles(string searchString)
        {
            List<VolumeFile> fileList = new List<VolumeFile>();
            
            try
            {
                FileSystemCollection fileVolumeList = _volume.GetFiles(searchString, true);
                foreach (AvVolumeObject file in fileVolumeList)
                {
                    fileList.Add(new VolumeFile(file));
                }
            }
            catch (PoINT.AVSDK.AvException e)
            {
                // Same error policy as the parameterless GetFiles.
                if (e.ErrorCode != PoINT.AVSDK.Base.avErr.AVE_VOL_FD_NOT_FOUND)
                {
                    fileList.Clear();
                }
            }

            return fileList.ToArray();
        }

        public FileSystem GetFileSystems()
        {
            // The SDK mask selects the avFileSystems overload of MapFileSystems; SDK bits other
            // than ISO, Joliet and UDF are dropped.
            return MapFileSystems(_volume.FileSystems);
        }

        public long GetUsedSpace()
        {
            long usedSpace = 0;

            if (_volume != null)
            {
                // Scales the SDK figure by 2048, so a reading of 10 gives 20480.
                usedSpace = _volume.UsedDataSpace * 2048;

                // A zero data figure falls back to the image figure; if reading that raises an SDK
                // error, the result stays 0.
                if (usedSpace == 0)
                {
                    try
                    {
                        usedSpace = _volume.UsedImageSpace * 2048;                    
                    }
                    catch (PoINT.AVSDK.AvException)
                    {
                    }
                }
            }

            return usedSpace;
        }

        public long GetTotalSpace()
        {
            long totalSpace = 0;

            if (_volume != null)
            {
                // Uses the same 2048 scaling as GetUsedSpace; an unset volume yields 0 rather than
                // throwing.
                totalSpace = _volume.Capacity * 2048;
            }

            return totalSpace;
        }

        internal Volume GetVolume()
        {
            return _volume;
        }        

        private bool IsValidDirectory(string dirName)
        {
            bool valid = false;

            if (!string.IsNullOrEmpty(dirName))
            {
                FileAttributes fileAttributes = 0;

                try
                {
                    // Runs after Directory.Exists has passed. NotSupportedException and
                    // PathTooLongException count as valid, so the earlier existence check decides;
                    // other exceptions reach the caller.
                    fileAttributes = File.GetAttributes(dirName);
                    valid = ((fileAttributes & FileAttributes.Directory) > 0);
                }
                catch (NotSupportedException)
                {
                    valid = true;
                }
                catch (PathTooLongException)
                {
                    valid = true;
                }
            }

            return valid;
        }

        private static avFileSystems MapFileSystems(FileSystem fileSystems)
        {
            // Builds the SDK mask one flag at a time from ISO9660, Joliet and UDF; any other
            // FileSystem bits are dropped, and an empty input gives 0.
            avFileSystems avFileSystems = 0;

            if ((fileSystems & FileSystem.ISO9660) != 0)
            {
                avFileSystems |= PoINT.AVSDK.Base.avFileSystems.AV_VOFS_ISO;
            }

            if ((fileSystems & FileSystem.Joliet) != 0)
            {
                avFileSystems |= PoINT.AVSDK.Base.avFileSystems.AV_VOFS_JOLIET;
            }

            if ((fileSystems & FileSystem.UDF) != 0)
            {
                avFileSystems |= PoINT.AVSDK.Base.avFileSystems.AV_VOFS_UDF;
            }

            return avFileSystems;
        }

        private static FileSystem MapFileSystems(avFileSystems avFileSystems)
        {
            FileSystem fileSystems = 0;

            // This is the inverse of the mapping above over the same three flags.
            if ( (avFileSystems & avFileSystems.AV_VOFS_ISO) !=0 )
            {
                fileSystems |= FileSystem.ISO9660;
            }

            if ( (avFileSystems & avFileSystems.AV_VOFS_JOLIET) !=0 )
            {
                fileSystems |= FileSystem.Joliet;
            }

            if ( (avFileSystems & avFileSystems.AV_VOFS_UDF) !=0 )
            {
                fileSystems |= FileSystem.UDF;
            }

            return fileSystems;
        }

        private static avMediaType MapMediaTypeToAvMediaType(MediaType mediaType)
        {
            avMediaType avMediaType = 0;

            // Translates each case to its counterpart; a MediaType not listed leaves the result at
            // 0.
            switch (mediaType)
            {
                case MediaType.Unknown:
                    avMediaType = avMediaType.avMT_Unknown;
                    break;
                case MediaType.CdRom:
                    avMediaType = avMediaType.avMT_CdRom;
                    break;
                case MediaType.CdR:
                    avMediaType = avMediaType.avMT_CdR;
                    break;
                case MediaType.CdRW:
                    avMediaType = avMediaType.avMT_CdRW;
                    break;
                case MediaType.DvdRom:
                    avMediaType = avMediaType.avMT_DvdRom;
                    break;
                case MediaType.DvdR:
                    avMediaType = avMediaType.avMT_DvdR;
                    break;
                case MediaType.DvdRDLSR:
                    avMediaType = avMediaType.avMT_DvdRDLSR;
                    break;
                case MediaType.DvdRDLJR:
                    avMediaType = avMediaType.avMT_DvdRDLJR;
                    break;
                case MediaType.DvdRW:
                    avMediaType = avMediaType.avMT_DvdRW;
                    break;
                case MediaType.DvdROW:
                    avMediaType = avMediaType.avMT_DvdROW;
                    break;
                case MediaType.DvdRam:
                    avMediaType = avMediaType.avMT_DvdRam;
                    break;
                case MediaType.DvdRamWo:
                    avMediaType = avMediaType.avMT_DvdRamWo;
                    break;
                case MediaType.DvdPlusR:
                    avMediaType = avMediaType.avMT_DvdPlusR;
                    break;
                case MediaType.DvdPlusRDL:
                    avMediaType = avMediaType.avMT_DvdPlusRDL;
                    break;
                case MediaType.DvdPlusRW:
                    avMediaType = avMediaType.avMT_DvdPlusRW;
                    break;
                case MediaType.BdRom:
                    avMediaType = avMediaType.avMT_BdRom;
                    break;
                case MediaType.BdRSR:
                    avMediaType = avMediaType.avMT_BdRSR;
                    break;
                case MediaType.BdRRR:
                    avMediaType = avMediaType.avMT_BdRRR;
                    break;
                case MediaType.BdRam:
                    avMediaType = avMediaType.avMT_BdRam;
                    break;
                case MediaType.HdDvdRom:
                    avMediaType = avMediaType.avMT_HdDvdRom;
                    break;
                case MediaType.HdDvdR:
                    avMediaType = avMediaType.avMT_HdDvdR;
                    break;
                case MediaType.HdDvdRam:
                    avMediaType = avMediaType.avMT_HdDvdRam;
                    break;
                case MediaType.Mo:
                    avMediaType = avMediaType.avMT_Mo;
                    break;
                case MediaType.Worm:
                    avMediaType = avMediaType.avMT_Worm;
                    break;
                case MediaType.UdoRam:
                    avMediaType = avMediaType.avMT_UdoRam;
                    break;
                case MediaType.UdoWo:
                    avMediaType = avMediaType.avMT_UdoWo;
                    break;
            }

            return avMediaType;
        }

        public void RenameDirectory(string sourcePath, string destinationPath)
        {
            if (string.IsNullOrEmpty(sourcePath))
            {
                throw new ArgumentNullException("sourcePath");
            }

            if (string.IsNullOrEmpty(destinationPath))
            {
                throw new ArgumentNullException("destinationPath");
            }

            // Both paths must be non-empty; the rename itself, including any clash, is left to the
            // volume.
            _volume.RenameDir(sourcePath, destinationPath);
        }

        public void RenameFile(string sourcePath, string destinationPath)
        {
            if (string.IsNullOrEmpty(sourcePath))
            {
                throw new ArgumentNullException("sourcePath");
            }

            if (string.IsNullOrEmpty(destinationPath))
            {
                throw new ArgumentNullException("destinationPath");
            }

            _volume.RenameFile(sourcePath, destinationPath);
        }
    }
}

namespace Publisher.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using PoINT.Tools;
    using PoINT.Tools.Logging;
    using Publisher.Common;
    using PoINT.AVSDK;
    using PoINT.AVSDK.Base;
    using PoINT.DORRODOR.Net;
    using Device = PoINT.AVSDK.Device;

    /// <summary>
    /// Static class to support recorders with common functionality.
    /// This class mainly provides job handling as the job can be handled
    /// at a PU or internal printer.
    /// </summary>
    internal class Recorder
    {
        private Recorder()
        {
            // void
        }

        /// <summary>
        /// At the right position add the Job to the production unit.
        /// </summary>
        /// <param name="job">job definition</param>
        /// <param name="productionUnit">targeted production unit</param>
        public static void CreateJob(Job job, IProductionUnit productionUnit)
        {
            if (job != null)
            {
                if (productionUnit == null)
                {
                    // since there is no coupled PU we need to ask the print component to submit the job
                    CommunicationClient.GetInstance().AddJob(job);
                }
                else
                {
                    productionUnit.AddJob(job);
                }
            }
        }

        /// <summary>
        /// Embed all information that is necessary to perform Track-&amp;-trace. 
        /// The supported media types are ISO9660, ISO9660 mixed mode, UDF, UDF hybrid.
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="job"></param>
        public static void EmbedPrintData(string imagePath, Job job)
        {
            if (!string.IsNullOrEmpty(imagePath) && job != null)
            {
                try
                {
                    // when we embed data we from the applications good habbit to write the data to the image file
                    TOCImage imageManager = new TOCImage(imagePath);
                    imageManager.NumberOfCopies = job.NumberOfCopies;
                    PrintJob printJob = job.PrintJob;

                    // the print command (print or rawprint depending on the stored print job) 
                    // gets the job information uncompressed from the label file - so we need to insert it that way
                    // from the start
                    // it is harmless that the print command is callable multiple times
                    if (!string.IsNullOrEmpty(((PrintJob.PrintFileInfo)printJob.LabelData).File))
                    {
                        imageManager.SetPrintfile(((PrintJob.PrintFileInfo)printJob.LabelData).File, PrintFileType.BarTender);
                        if (!string.IsNullOrEmpty(printJob.LabelData.Data.File))
                        {
                            imageManager.SetDATFile(printJob.LabelData.Data.File);
                        }
                    }
                    else if (!string.IsNullOrEmpty(printJob.RawData.File))
                    {
                        imageManager.SetPrintfile(printJob.RawData.File, PrintFileType.Raw);
                    }
                    else if (!string.IsNullOrEmpty(printJob.UserDefinedData.File))
                    {
                        imageManager.SetPrintfile(printJob.UserDefinedData.File, PrintFileType.UserDefined);
                    }
                    imageManager.PrePrint = printJob.EnablePrintBefore;
                    imageManager.PrintAlign = printJob.EnableRotation;
                    if (printJob.SerialNumber > 0)
                    {
                        imageManager.StartSerialNumber = (int)printJob.SerialNumber;
                    }
                    imageManager.Write();
                }
                catch (PoINT.DORRODOR.TOCHeaderException ec)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, ec.MessageID, ec.InnerException);
                }
                catch (Exception ex)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Error, MessageID.ErrorWriteJobInfoToImageFailed, ex);
                }
            }
        }
    }

    /// <summary>
    /// A static class to store to keep record of all currently active Recorder instances.
    /// Important if cancel, release or abort is called.
    /// </summary>
    internal class RecorderManager
    {
        #region Member Variables

        private Dictionary<JobId, IRecorder> _dictionaryOfManagedObjects;

        /// <summary>
        /// the manager singleton
        /// </summary>
        private static RecorderManager __managerInstance;

        /// <summary>
        /// private lock object used to guarantee thread-safety.
        /// </summary>
        private static Object __padLock = new Object();
        #endregion

        /// <summary>
        /// Constructor, protected so that managed objects can inherit from
        /// RecorderManager.
        /// </summary>
        protected RecorderManager()
        {
            // void
        }

        /// <summary>
        /// Get the only instance of this class.
        /// </summary>
        /// <returns></returns>
        private static RecorderManager GetInstance()
        {
            if (__managerInstance == null)
            {
                lock (__padLock)
                {
                    if (__managerInstance == null)
                    {
                        __managerInstance = new RecorderManager();
                        __managerInstance._dictionaryOfManagedObjects =
                            new Dictionary<JobId, IRecorder>(new Comparer());
                    }
                }
            }
            return __managerInstance;
        }

        /// <summary>
        /// Add an object to be managed by this manager
        /// </summary>
        /// <param name="jobID">the object ID</param>
        /// <param name="objectToManage">the object</param>
        public static void AddObject(JobId jobID, IRecorder objectToManage)
        {
            lock (__padLock)
            {
                if (jobID != null)
                {
                    if (objectToManage != null)
                    {
                        GetInstance()._dictionaryOfManagedObjects.Add(jobID, objectToManage);
                    }
                }
            }
        }

        /// <summary>
        /// Remove an object managed by this class
        /// </summary>
        /// <param name="jobID">the object ID</param>
        public static void RemoveObject(JobId jobID)
        {
            IRecorder objectFound;
            lock (__padLock)
            {
                if (jobID != null)
                {
                    if (GetInstance()._dictionaryOfManagedObjects.TryGetValue(jobID, out objectFound))
                    {
                        GetInstance()._dictionaryOfManagedObjects.Remove(jobID);

                        // dispose after released from this class
                        // avoid deadlock if called sometimes else
                        objectFound.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Get the managed IRecorder object with a certain ID from the dictionary
        /// </summary>
        /// <param name="jobID">the ID of the object to be found</param>
        /// <returns>IRecorder object that was found, or null</returns>
        public static IRecorder GetObject(JobId jobID)
        {
            IRecorder objectThatWasFound = null;
            lock (__padLock)
            {
                if (jobID != null)
                {
                    RecorderManager instance = GetInstance();
                    instance._dictionaryOfManagedObjects.TryGetValue(jobID, out objectThatWasFound);
                }
                return objectThatWasFound;
            }
        }

        /// <summary>
        /// Gets the jobIds of all registered recorders
        /// </summary>
        /// <returns></returns>
        public static JobId[] GetAllObjects()
        {
            lock (__padLock)
            {
                JobId[] objects = new JobId[GetInstance()._dictionaryOfManagedObjects.Keys.Count];
                GetInstance()._dictionaryOfManagedObjects.Keys.CopyTo(objects, 0);
                return objects;
            }
        }

        /// <summary>
        /// Gets the sync object to synchronizing the following calls with the worker threads
        /// </summary>
        public static Object SyncRoot
        {
            get
            {
                return __padLock;
            }
        }

        /// <summary>
        /// Helps hashing jobIDs
        /// </summary>
        private class Comparer : IEqualityComparer<JobId>
        {
            #region IEqualityComparer<JobID> Members

            /// <summary>
            /// Checks if objects are equal
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns>true if objects are equal</returns>
            public bool Equals(JobId x, JobId y)
            {
                return x.IsEqual(y);
            }

            /// <summary>
            /// To test if objects are equal a hash also needs to be computed to ensure
            /// that equal objects should always yield the same hash.
            /// </summary>
            /// <param name="obj"></param>
            /// <returns></returns>
            public int GetHashCode(JobId obj)
            {
                return (0);
            }

            #endregion
        }
    }

    /// <summary>
    /// Builds disc images using the data stored for a specific Job.
    /// </summary>
    public class DataRecorder : IRecorder, IDisposable
    {
        private string _volumeDefinitionPath;
        private Job _job;
        bool _finalizeDisc;
        string _copyPath;

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="volumeDefinitionPath">The path to the Volume Definition file</param>
        /// <param name="job">the Job</param>
        public DataRecorder(string volumeDefinitionPath, Job job)
        {
            this._volumeDefinitionPath = volumeDefinitionPath;
            this._job = job;
        }

        #region IMediaBuilder Members
        void IRecorder.Record(string targetPath)
        {
            FormatImage(_volumeDefinitionPath, PoINT.DORRODOR.Tools.MediaItem.GetItem(_job.MediaType), targetPath, _copyPath, _finalizeDisc, _job);
        }

        string IRecorder.SourcePath
        {
            get
            {
                return _volumeDefinitionPath;
            }
        }
        #endregion

        #region IDisposable Members
        void IDisposable.Dispose()
        {
            Cleanup();
        }
        #endregion

        #region Private Methods

        private void Cleanup()
        {
            StaticTools.SafeRemoveFile(_volumeDefinitionPath);
        }
        #endregion

        #region Extended Builder interface

        /// <summary>
        /// Gets or sets a value indicating whether the disc should
        /// be finalized or not after writing it.
        /// </summary>
        public bool FinalizeDisc
        {
            get
            {
                return _finalizeDisc;
            }
            set
            {
                _finalizeDisc = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which path should receive the copy file
        /// defined in the Volume file used to instantiate this class,
        /// by default no copy file is created for this operation.
        /// </summary>
        public string CopyPath
        {
            get
            {
                return _copyPath;
            }

            set
            {
                _copyPath = value;
            }
        }

        /// <summary>
        /// Used to Record a file where we don't have access to the Job,
        /// and all the required information is stored in the Volume file.
        /// </summary>
        /// <param name="volume">the Volume definition without any relation to the targeted file</param>
        /// <param name="imageFilePath">the path of the target file (normally we fill this into the Volume file using SetTargetFilename and Synchronize)</param>
        public void Record(PoINT.AVSDK.Volume volume, string imageFilePath, Job job)
        {
            FormatImage(volume, imageFilePath, _finalizeDisc);
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// </summary>
        /// <param name="volumeDefinitionPath">The path to the Volume Definition file</param>
        /// <param name="mediaType">target media format</param>
        /// <param name="targetPath">the location to keep the image file</param>
        /// <param name="copyPath">the location to keep the copy file</param>
        /// <param name="finalize">indicator if to finalize the image</param>
        /// <param name="job">the Job whose print data is embedded into the copy file</param>
        private static void FormatImage(string volumeDefinitionPath, PoINT.DORRODOR.Tools.MediaItem mediaType, string targetPath, string copyPath, bool finalize, Job job)
        {
            using (PoINT.AVSDK.Volume volume = new PoINT.AVSDK.Volume(volumeDefinitionPath, System.IO.Path.GetTempPath()))
            {
                bool ret = false;
                volume.ImageOptions.MediaType = (avMediaType)mediaType;
                volume.ImageOptions.Capacity = mediaType.CapacityInBlocks;
                if (!string.IsNullOrEmpty(targetPath) && string.IsNullOrEmpty(copyPath))
                {
                    FormatImage(volume, targetPath, finalize);
                    ret = true;
                }
                else if (!string.IsNullOrEmpty(copyPath) && string.IsNullOrEmpty(targetPath))
                {
                    FormatImage(volume, copyPath, finalize);
                    ret = true;
                }
                else
                {
                    // since we want to create both images we need to take some additional measures:
                    // AVSDKCB only support asynchronous operations and the same length for the streams
                    System.IO.Stream[] streams = new System.IO.Stream[2];
                    try
                    {
                        // open the file in read/write mode that it can be deleted later 
                        streams[0] = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
                        // open the file in read/write mode that it can be deleted later
                        streams[1] = new System.IO.FileStream(copyPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);

                        using (PoINT.AVSDK.AVSDKCB Callback = new AVSDKCB(streams))
                        {
                            FormatImage(volume, Callback.FileName, finalize);
                            ret = !Callback.Delete;
                        }
                    }
                    catch (ArgumentNullException)
                    {
                        throw new AvException(MessageId.CreateImageFailed, avErr.AVE_BAD_PARM);
                    }
                    finally
                    {
                        foreach (System.IO.Stream strm in streams)
                        {
                            if (strm != null)
                            {
                                strm.Close();
                            }
                        }
                    }

                    if (!ret)
                    {
                        StaticTools.SafeRemoveFile(targetPath);
                        StaticTools.SafeRemoveFile(copyPath);
                    }
                }

                if (ret)
                {
                    if (!string.IsNullOrEmpty(copyPath) && job != null)
                    {
                        Recorder.EmbedPrintData(copyPath, job);
                    }
                }
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="volume">the Volume</param>
        /// <param name="targetPath">the location to keep the image file</param>
        /// <param name="finalize">indicator if to finalize the image</param>
        private static void FormatImage(PoINT.AVSDK.Volume volume, string targetPath, bool finalize)
        {
            if (volume != null && targetPath != null)
            {
                try
                {
                    // spanned volumes are not supported and will throw the corresponding exception
                    volume.WriteVirtualDisc(targetPath, finalize);
                }
                catch (AvException)
                {
                    // we will just clean up our mess
                    StaticTools.SafeRemoveFile(targetPath);
                    throw;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Makes a local copy of a media disc.
    /// </summary>
    public class CopyRecorder : IRecorder, IDisposable
    {
        Device _sourceDevice;
        Job _job;
        PoINT.DORRODOR.Net.Device _targetDevice;
        int _dataSpeed;
        int _audioSpeed;
        bool _ignoreReadErrors;
        bool _openTrayWhenFinished;
        bool _imageRecorder;
        private string _volumeDefinitionPath;
        string _copyPath;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="sourceDevice">Device which contains the Media to copy</param>
        /// <param name="job">The Job the result should origin from</param>
        /// <param name="volumeDefinitionPath">A definition of the volume that will be used for the copy operation</param>
        public CopyRecorder(Device sourceDevice, Job job, string volumeDefinitionPath)
        {
            if (sourceDevice == null)
            {
                throw new ArgumentNullException("sourceDevice");
            }
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            this._job = new Job();
            this._job.Copy(job);
            this._sourceDevice = sourceDevice;
            this._volumeDefinitionPath = volumeDefinitionPath;
        }

        /// <summary>
        /// Gets or sets the value which defines the data read speed of the source device,
        /// unsuccess full attempts to read with this speed will then result in a lower read speed.
        /// Set this value to Int32.MaxValue to read data with the maximum possible speed.
        /// </summary>
        public int DataReadSpeed
        {
            get { return _dataSpeed; }
            set { _dataSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the value which defines the audio read speed of the source device,
        /// unsuccess full attempts to read with this speed will then result in a lower read speed.
        /// Set this value to Int32.MaxValue to read data with the maximum possible speed.
        /// </summary>
        public int AudioReadSpeed
        {
            get { return _audioSpeed; }
            set { _audioSpeed = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether read errors should be ignored.
        /// Generally this should always be true.
        /// </summary>
        public bool IgnoreReadErrors
        {
            get { return _ignoreReadErrors; }
            set { _ignoreReadErrors = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a newly created media should be used
        /// to determine the tray closing time. This is to be used when the method writes
        /// to a new target device.
        /// </summary>
        public bool IsImageRecorder
        {
            get { return _imageRecorder; }
            set { _imageRecorder = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tray of the source device
        /// should be opened when the operation has finished.
        /// </summary>
        public bool OpenTrayWhenFinished
        {
            get { return _openTrayWhenFinished; }
            set { _openTrayWhenFinished = value; }
        }

        /// <summary>
        /// Gets or sets the Device that receives the copy after the operation.
        /// Will be only used if an image is created and will map to the coupled
        /// print device for CD.
        /// </summary>
        public PoINT.DORRODOR.Net.Device TargetDevice
        {
            get { return _targetDevice; }
            set { _targetDevice = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating which path should receive the copy file
        /// if the operation does not occur on a hardware level, default is no copy file.
        /// </summary>
        public string CopyPath
        {
            get
            {
                return _copyPath;
            }
            set
            {
                _copyPath = value;
            }
        }

        /// <summary>
        /// Helper function used to access the greatest capacity possible for the provided
        /// Device using information from its capabilities.
        /// </summary>
        /// <param name="device">the Device to use</param>
        /// <returns>the greatest capacity possible for the given device</returns>
        private static uint GetCapacityFromDevice(Device device)
        {
            uint result = uint.MaxValue;
            if (device != null)
            {
                uint capacity = device.DiscInfo.Capacity;
                switch (device.DiscInfo.Media)
                {
                    case avMediaType.avMT_BdRSR:
                    case avMediaType.avMT_BdRRR:
                    case avMediaType.avMT_BdRom:
                    case avMediaType.avMT_BdRam:

                        if ((device.DeviceInfo.Features & avDeviceFeatures.AV_CAPA_DEFECT_MGMT) > 0)
                        {
                            if (capacity <= 11826176u)
                            {
                                result = 11826176u;
                            }
                            else if (capacity <= 23652352u)
                            {
                                result = 23652352u;
                            }
                            else
                            {
                                result = capacity;
                            }
                        }
                        else
                        {
                            if (capacity <= 12219392u)
                            {
                                result = 12219392u;
                            }
                            else if (capacity <= 24438784u)
                            {
                                result = 24438784u;
                            }
                            else
                            {
                                result = capacity;
                            }
                        }
                        break;
                    case avMediaType.avMT_CdR:
                    case avMediaType.avMT_CdRW:
                    case avMediaType.avMT_CdRom:
                        if (capacity <= 333000u)
                        {
                            result = 333000u;
                        }
                        else if (capacity <= 359999u)
                        {
                            result = 359999u;
                        }
                        else
                        {
                            result = capacity;
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Helper function used to access the Media type contained in a device
        /// using information from its capabilities.
        /// </summary>
        /// <param name="device">the Device to use</param>
        /// <returns>true if the device holds a CD flavoured media</returns>
        private static bool MediaTypeInDeviceIsCD(Device device)
        {
            bool result = false;
            if (device != null)
            {
                try
                {
                    bool wasOpen = device.IsOpen;
                    if (!wasOpen)
                    {
                        device.Open();
                    }
                    DiscInfo inf = device.DiscInfo;
                    result = inf.Media == avMediaType.avMT_CdRom || inf.Media == avMediaType.avMT_CdR || inf.Media == avMediaType.avMT_CdRW;

                    if (!wasOpen)
                    {
                        device.Close();
                    }
                }
                catch (AvException e)
                {
                    Reporting.WriteLogMessage(LogType.Error, LogLevel.Error
                            , MessageID.ErrorGetSourceMediaTypeFailed, e);
                }
            }

            return result;
        }

        private void FormatImage(Device sourceDevice, Job job, string targetPath, string copyPath)
        {
            // try to determine media type of destination, if fail then use DVD, else use CD
            bool isCD = MediaTypeInDeviceIsCD(sourceDevice);
            using (PoINT.AVSDK.Volume volume = new PoINT.AVSDK.Volume(
                new ImageVolumeOptions(isCD ? avVolFormat.avVF_CDIMAGE : avVolFormat.avVF_GENIMAGE)))
            {
                bool ret = false;

                if (!string.IsNullOrEmpty(targetPath) && string.IsNullOrEmpty(copyPath))
                {
                    FormatImage(volume, sourceDevice, job, targetPath);
                    ret = true;
                }
                else if (!string.IsNullOrEmpty(copyPath) && string.IsNullOrEmpty(targetPath))
                {
                    FormatImage(volume, sourceDevice, job, copyPath);
                    ret = true;
                }
                else
                {
                    // since we want to create both images we need to take some additional measures:
                    // AVSDKCB only support asynchronous operations and the same length for the streams
                    System.IO.Stream[] streams = new System.IO.Stream[2];
                    streams[0] = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);
                    streams[1] = new System.IO.FileStream(copyPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read);

                    try
                    {
                        using (PoINT.AVSDK.AVSDKCB Callback = new AVSDKCB(streams))
                        {
                            FormatImage(volume, sourceDevice, job, Callback.FileName);
                            ret = !Callback.Delete;
                        }
                    }
                    finally
                    {
                        foreach (System.IO.Stream strm in streams)
                        {
                            strm.Close();
                        }
                    }
                    if (!ret)
                    {
                        StaticTools.SafeRemoveFile(targetPath);
                        StaticTools.SafeRemoveFile(copyPath);
                    }
                }

                if (ret)
                {
                    if (!string.IsNullOrEmpty(copyPath) && job != null)
                    {
                        Recorder.EmbedPrintData(copyPath, job);
                    }
                }
                if (_openTrayWhenFinished)
                {
                    try
                    {
                        sourceDevice.OpenTray();
                    }
                    catch (AvException ex)
                    {
                        Reporting.WriteLogMessage(LogType.Error, LogLevel.Error
                            , MessageID.ErrorOpenTrayFailed
                            , ex);
                    }
                }
            }
        }

        /// <summary>
        /// Uses avSDK Virtual Volume API for producing an image.
        /// </summary>
        /// <param name="volume">Volume acting as target container</param>
        /// <param name="sourceDevice">The media to read from</param>
        /// <param name="job">The Job the result should origin from</param>
        /// <param name="targetPath">The file the image should be written to</param>
        private void FormatImage(PoINT.AVSDK.Volume volume, Device sourceDevice, Job job, string targetPath)
        {
            try
            {
                OpenWithRetryCount(sourceDevice);
                DiscInfo sourceDeviceDiscInfo = sourceDevice.DiscInfo;

                // create a logical device
                Device targetDevice = new Device(targetPath, 
                    new ImageOptions(avImageType.avIT_Raw, 
                        PoINT.DORRODOR.Tools.MediaItem.MapPublisherToAVSDKMediaType(job.MediaType.Type),
                        uint.MaxValue, job.MediaType.CapacityInBlocks));

                try
                {
                    // spanned volumes are not supported and will throw the corresponding exception
                    volume.WriteDiscToDisc(sourceDevice, targetDevice,
                        _dataSpeed, _audioSpeed, _ignoreReadErrors);
                }
                catch (AvException)
                {
                    StaticTools.SafeRemoveFile(targetPath);
                    throw;
                }
                finally
                {
                    targetDevice.Close();
                }
            }
            finally
            {
                sourceDevice.Close();
            }
        }

        /// <summary>
        /// Safe way to close a device, will fail silently (ignoring exceptions).
        /// </summary>
        /// <param name="device">Device to close</param>
        private static void SafeCloseDevice(Device device)
        {
            try
            {
                if (device != null)
                {
                    if (device.IsOpen)
                    {
                        device.Close();
                    }
                }
            }
            catch (AvException aex)
            {
                Reporting.WriteLogMessage(LogType.Warning, LogLevel.Normal,
                    MessageID.ErrorCopyBuilderCloseDeviceFailed, aex);

                // ignore all faults, since the device might have been closed by user
            }
        }

        /// <summary>
        /// Attempts to open the provided source device with a certain retry count.
        /// This is to support synchronized recording or parallel copying in a fashion
        /// that allows multiple operations to open the same device: after a certain period
        /// exception "busy" is overcome without interrupting the information processing,
        /// as this would resulting in deservingly failed operations.
        /// </summary>
        /// <param name="sourceDevice"></param>
        private static void OpenWithRetryCount(Device sourceDevice)
        {
            int retryCount = 3;
            while (retryCount > 0)
            {
                try
                {
                    if (!sourceDevice.IsOpen)
                    {
                        sourceDevice.Open();
                    }
                    break;
                }
                catch (AvException aex)
                {
                    if (aex.ErrorCode == avErr.AVE_BUSY && retryCount > 0)
                    {
                        Thread.Sleep(500);
                        retryCount--;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        #region IMediaBuilder Members

        void IRecorder.Record(string targetPath)
        {
            FormatImage(_sourceDevice, _job, targetPath, _copyPath);
        }

        #endregion

        string IRecorder.SourcePath
        {
            get
            {
                return _volumeDefinitionPath;
            }
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            SafeCloseDevice(_sourceDevice);
        }

        #endregion
    }
}

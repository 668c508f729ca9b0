using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using dllsdk;
using PoINT.DORRODOR.Net;
using PoINT.Threading;
using PoINT.Tools.Logging;
using Publisher.SDK.Properties;

namespace Publisher.SDK
{
    /// <summary>
    /// Carries out one command line of the SDK client against the production unit of the server
    /// named by -Computer: submits a job list and follows it to its end, cancels a job, or sends an
    /// operator reply. Everything is written to the client's log.
    /// </summary>
    class SdkLogic : IDisposable
    {
        #region "Class SdkLogic - locals"
        // The registration service's port (a test serves it on a free one).
        private static int _registrationServerPort = 8090;

        private CommandLineParser _parser;
        private LogWriter _logWriter;
        private ISdkReader _reader;
        private ICommunicationClient _communicationClient;
        private IProductionUnit _productionUnit;
        /// <summary>
        /// The server's notifications arrive on remoting threads; they are handled one after the
        /// other on the processing thread, once every job of the list has been added.
        /// </summary>
        private SynchronizedQueue<RemoteEventArgs> _notifications = new SynchronizedQueue<RemoteEventArgs>();
        private AutoResetEvent _notified = new AutoResetEvent(false);
        /// <summary>
        /// The running transfer of each job, by job number.
        /// </summary>
        private Dictionary<int, FileTransferer> _transfers = new Dictionary<int, FileTransferer>();
        /// <summary>
        /// Numbers of the jobs that ended and were taken off the server.
        /// </summary>
        private List<int> _endedJobs = new List<int>();
        #endregion

        #region "Class SdkLogic - construction"
        /// <summary>
        /// Opens the log (-Log, else SdkClient.log in the current directory) and writes its header.
        /// </summary>
        public SdkLogic(CommandLineParser parser)
        {
            _parser = parser;
            string logFile = String.IsNullOrEmpty(parser.LogFile) ? Resources.Header_LogFile : parser.LogFile;
            try
            {
                _logWriter = new LogWriter(Path.GetFullPath(logFile));
            }
            catch (Exception)
            {
                throw new SdkException(SdkErrorCode.LoadLogWriterFailed);
            }
            WriteLogHeader();
        }

        public void Dispose()
        {
            foreach (FileTransferer transfer in _transfers.Values)
            {
                transfer.CancelTransfer();
            }
            if (_communicationClient != null)
            {
                _communicationClient.Dispose();
            }
            if (_reader != null)
            {
                _reader.Dispose();
            }
        }
        #endregion

        #region "Class SdkLogic - processing"
        /// <summary>
        /// True when the command line's work was done without an error. A server that cannot be
        /// reached or refuses a request ends it with its PublisherException, a job list the reader
        /// refuses with its SdkException.
        /// </summary>
        public bool StartProcessing()
        {
            _reader = Factory.CreateReader(_parser.Language);
            _reader.InformationRequired += new SdkRequestHandler(Reader_InformationRequired);
            _reader.LogEntryGenerated += new SdkLogHandler(Reader_LogEntryGenerated);

            if (!Connect())
            {
                return false;
            }

            if (_parser.JobNumberToCancel != 0)
            {
                return CancelJob(_parser.JobNumberToCancel);
            }
            if (_parser.ReplyCode != OpReplyCode.Unknown)
            {
                return SendOperatorReply();
            }
            return SubmitJobList();
        }

        /// <summary>
        /// Asks the registration service on -Computer for its servers and picks the production unit
        /// -Inst names (without -Inst the first one).
        /// </summary>
        private bool Connect()
        {
            WriteLogEntry(LogType.Info, LogLevel.Normal, Resources.IDS_COMM_CREATECONNECTION);
            _communicationClient = CommunicationFactory.CreateNewInstance(new ClientLogEntryHandler(CommunicationClient_LogEntryGenerated), false);
            _communicationClient.NotificationReceived += new RemoteEventHandler(CommunicationClient_NotificationReceived);
            try
            {
                _communicationClient.SelectRegistrationServer(_parser.ServerName, _registrationServerPort);
            }
            catch (PublisherException ex)
            {
                WriteLogEntry(LogType.Error, LogLevel.Error, "{0}: {1}", Resources.IDS_COMM_CONNECT_REGSVR_FAILED, ex.Message);
                WriteLogEntry(LogType.Error, LogLevel.Error, Resources.IDS_MSG_FIND_SERVER_FAILED, _parser.ServerName);
                throw;
            }

            foreach (IProductionUnit productionUnit in _communicationClient.ProductionUnits)
            {
                if (_parser.InstanceNumber == -1 || productionUnit.IsEqual(_parser.ServerName, _parser.InstanceNumber))
                {
                    _productionUnit = productionUnit;
                    WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}: {1}", Resources.IDS_COMM_CONNECTION_ESTABLISHED, productionUnit.Device.FullName);
                    return true;
                }
            }
            WriteLogEntry(LogType.Error, LogLevel.Error, "{0}: {1}", Resources.IDS_COMM_GETPRODUCTIONUNITSFAILED, Resources.PubErrorNoSuitableServer);
            return false;
        }

        /// <summary>
        /// Cancels the job and takes it off the server.
        /// </summary>
        private bool CancelJob(int jobNumber)
        {
            Job job = _productionUnit.GetJobByJobNumber(jobNumber);
            if (job == null)
            {
                WriteLogEntry(LogType.Error, LogLevel.Error, "{0}: {1}", Resources.PubErrorJobNotFound, jobNumber);
                return false;
            }
            try
            {
                _productionUnit.SetJobStatus(new int[] { jobNumber }, JobAction.Break);
                _productionUnit.RemoveJob(job);
            }
            catch (PublisherException ex)
            {
                WriteLogEntry(LogType.Error, LogLevel.Error, "{0}: {1}", Resources.ErrorStopAndRemoveFailed, ex.Message);
                throw;
            }
            WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}: {1}", Resources.IDS_COMM_REMOVEJOB, jobNumber);
            return true;
        }

        /// <summary>
        /// Sends the reply of -OPREPLY for the job -Job to the computers -Targetcomputer names; the
        /// job list -List goes with it.
        /// </summary>
        private bool SendOperatorReply()
        {
            // The reply codes carry the names of the server's.
            OIReplyCode replyCode = (OIReplyCode)Enum.Parse(typeof(OIReplyCode), _parser.ReplyCode.ToString());
            try
            {
                _productionUnit.SendOIReply(replyCode, _parser.ProjectFile, _parser.ServerName, _parser.TargetComputer, _parser.JobNo);
            }
            catch (PublisherException ex)
            {
                WriteLogEntry(LogType.Error, LogLevel.Error, "{0}: {1}", Resources.ErrorSendOIReplyFailed, ex.Message);
                throw;
            }
            WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}: {1} {2}", Resources.IDS_COMM_SENDOIREPLY, replyCode, _parser.JobNo);
            return true;
        }

        /// <summary>
        /// Adds the jobs of the list and answers the server for them until the reader has seen
        /// every job end.
        /// </summary>
        private bool SubmitJobList()
        {
            _reader.LoadFile(_parser.ProjectFile, _productionUnit.ServerName);
            foreach (Job job in _reader.JobList)
            {
                try
                {
                    _productionUnit.AddJob(job);
                }
                catch (PublisherException ex)
                {
                    WriteLogEntry(LogType.Error, LogLevel.Error, "{0}: {1}", Resources.ErrorCreateJobFailed, ex.Message);
                    throw;
                }
                WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}: {1} {2}", Resources.IDS_COMM_ADDJOB, job.Id.JobNumber, job.ImageFile);
            }
            WriteLogEntry(LogType.Info, LogLevel.Normal, Resources.IDS_COMM_SERVER_CONNECTED);

            while (!_reader.HasCompleted)
            {
                _notified.WaitOne(1000);
                RemoteEventArgs args;
                while ((args = _notifications.Dequeue()) != null)
                {
                    HandleNotification(args);
                }
            }
            return Finish();
        }

        private void HandleNotification(RemoteEventArgs args)
        {
            switch (args.MessageType)
            {
                case MessageType.JobChanged:
                    Job changed = (Job)args.Element;
                    if (_reader.UpdateJob(changed) && (changed.Status == JobStatus.Finished || changed.Status == JobStatus.Failed))
                    {
                        EndJob(changed);
                    }
                    break;
                case MessageType.JobRemoved:
                    Job removed = FindJob((JobId)args.Element);
                    if (removed != null)
                    {
                        AbortTransfer(removed.Id);
                        _reader.RemoveJob(removed);
                    }
                    break;
                case MessageType.GetFile:
                    StartTransfer((FileRequest)args.Element);
                    break;
                case MessageType.AbortFile:
                    AbortTransfer((JobId)args.Element);
                    break;
                case MessageType.OperatorRequest:
                    OperatorInterventionRequest request = (OperatorInterventionRequest)args.Element;
                    _reader.SetInterventionCode((OperatorInterventionCode)request.RequestCode, request.Attribute, request.JobId, request.ProductionUnitComputerName);
                    break;
            }
        }

        /// <summary>
        /// Saves the log file of an ended job beside the client's log (name_jobnumber.log) and takes
        /// the job off the server, whose JobRemoved then tells the reader.
        /// </summary>
        private void EndJob(Job job)
        {
            int jobNumber = job.Id.JobNumber;
            if (_endedJobs.Contains(jobNumber))
            {
                return;
            }
            _endedJobs.Add(jobNumber);

            string logFile = String.Format("{0}_{1}.log", Path.Combine(Path.GetDirectoryName(_logWriter.LogPath), Path.GetFileNameWithoutExtension(_logWriter.LogPath)), jobNumber);
            try
            {
                _productionUnit.GetLogFile(job, logFile);
                WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}{1}", Resources.Header_LogFilePath, logFile);
            }
            catch (PublisherException ex)
            {
                WriteLogEntry(LogType.Error, LogLevel.Error, Resources.ErrorGetLogFile, (int)ex.ErrorCode);
            }
            try
            {
                _productionUnit.RemoveJob(job);
            }
            catch (PublisherException ex)
            {
                WriteLogEntry(LogType.Error, LogLevel.Error, "{0}: {1}", Resources.ErrorRemoveJob, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// The image is written by the reader, every other file is copied as it is.
        /// </summary>
        private void StartTransfer(FileRequest request)
        {
            Job job = FindJob(request.JobID);
            if (job == null)
            {
                return;
            }
            FileTransferer transfer;
            if (String.Compare(request.SourceFilePath, job.ImageFile, true) == 0)
            {
                transfer = new FileFormatter(this, _reader, _communicationClient, request.SourceFilePath, request.TargetSharePath, request.JobID);
            }
            else
            {
                transfer = new FileCopier(this, _communicationClient, request.SourceFilePath, request.TargetSharePath, request.JobID);
            }
            _transfers[job.Id.JobNumber] = transfer;
            transfer.StartTransfer();
        }

        private void AbortTransfer(JobId jobId)
        {
            FileTransferer transfer;
            if (_transfers.TryGetValue(jobId.JobNumber, out transfer) && !transfer.IsTransferTerminated())
            {
                transfer.CancelTransfer();
            }
        }

        private Job FindJob(JobId jobId)
        {
            return _reader.JobList.Find(delegate(Job job) { return job.IsSame(jobId); });
        }

        /// <summary>
        /// Writes the finishing message (the reader's own text, if it has one) and shows it as the
        /// reader's TerminationMode asks.
        /// </summary>
        private bool Finish()
        {
            bool success = _reader.JobsCompletedSuccessfully();
            string message = success ? _reader.CustomSuccessMessage : _reader.CustomErrorMessage;
            if (String.IsNullOrEmpty(message))
            {
                message = String.Format(success ? Resources.IDS_MSG_FINISHED_SUCCESSFULLY : Resources.IDS_MSG_FINISHED_WITH_ERROR, _parser.ProjectFile);
            }
            WriteLogEntry(success ? LogType.Info : LogType.Error, LogLevel.Normal, message);
            if (_reader.TerminationMode == TerminationMode.MessageBox || (_reader.TerminationMode == TerminationMode.ErrorBox && !success))
            {
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            }
            return success;
        }
        #endregion

        #region "Class SdkLogic - events"
        private void CommunicationClient_NotificationReceived(object sender, RemoteEventArgs args)
        {
            _notifications.Enqueue(args);
            _notified.Set();
        }

        private void Reader_InformationRequired(object sender, SdkRequestEventArgs args)
        {
            if (args.RequestCode == SdkRequestCode.ClientTempDirectory)
            {
                args.Element = Path.GetTempPath();
                args.ResponseCode = SdkResponseCode.Succeeded;
            }
            else
            {
                args.ResponseCode = SdkResponseCode.Failed;
            }
        }

        private void Reader_LogEntryGenerated(object sender, SdkLogEventArgs args)
        {
            string message = (args.LogId == LogId.StringParameter) ? (string)args.Arguments[0] : args.Message;
            WriteLogEntry(args.LogType, args.LogLevel, message);
        }

        private void CommunicationClient_LogEntryGenerated(object sender, ClientLogEventArgs args)
        {
            // An entry given by its message id is written as the id and its arguments.
            string message = args.Message;
            if (String.IsNullOrEmpty(message))
            {
                message = String.Format("{0} {1}", args.LogId, args.Arguments == null ? String.Empty : String.Join(" ", args.Arguments));
            }
            WriteLogEntry(args.LogType, args.LogLevel, message);
        }
        #endregion

        #region "Class SdkLogic - log"
        /// <summary>
        /// The message is a format for args; without args it is written as it stands.
        /// </summary>
        public void WriteLogEntry(LogType logType, LogLevel logLevel, string format, params object[] args)
        {
            string message = (args != null && args.Length > 0) ? String.Format(format, args) : format;
            _logWriter.Print(logType, logLevel, message);
        }

        private void WriteLogHeader()
        {
            string createdBy = _logWriter.IsNewFile ? Resources.Header_CreatedBy : Resources.Header_OpenedBy;
            WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}{1} {2}", createdBy, Application.ProductName, Application.ProductVersion);
            WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}{1}", Resources.Header_User, Environment.UserName);
            WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}{1}", Resources.Header_Computer, Environment.MachineName);
            WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}{1}", Resources.Header_OS, Environment.OSVersion);
            WriteLogEntry(LogType.Info, LogLevel.Normal, "{0}{1}", Resources.Header_LogFilePath, _logWriter.LogPath);
        }
        #endregion
    }
}

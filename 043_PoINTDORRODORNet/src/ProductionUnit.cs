/*
 * Wraps a core PoINT.Net.IProductionUnit behind the library's IProductionUnit and translates in
 * both directions between the public types (Job, DefaultInfo, StatusInfo, LicenseInfo and the
 * transfer, action and reply enums) and the core ones. The server identity is read once in the
 * constructor and cached; Id, ServerName, Device, LastStatus, Jobs and IsEqual all depend on it.
 * Operations that change state or move data report failures with ReportExceptionAndRethrow. Most
 * getters, plus LockJob and UnlockJob, use ReportException and then fall through to a null, false
 * or empty result. AddJob does not return until the new job can be read back from the unit, or it
 * fails with NoResponse after a bounded wait.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PoINT.Tools;

namespace PoINT.DORRODOR.Net
{
	// this is the internal class to wrap a IProductionUnit of the CommunicationInterface
	// and to provide functions. 
	internal class ProductionUnit : IProductionUnit
	{
		// *******
		// members
		// *******
		private PoINT.Net.IConnection _connection;
		/// <summary>
		/// The wrapped core unit that every IProductionUnit call is passed on to; the constructor
		/// rejects null.
		/// </summary>
		private PoINT.Net.IProductionUnit _productionUnit;
		/// <summary>
		/// Identity cached by GetID at construction and never refreshed; null if the core unit
		/// reported no ServerInfo.
		/// </summary>
		private ServerInfo _serverInfo;

		// *****************
		// private functions
		// *****************
		private ServerInfo GetID()
		{
			// get identification id of production unit
			ServerInfo serverInfo = null;
			try
			{
                // A null core ServerInfo is not an error here; it just leaves the identity null,
                // which later makes Device, LastStatus and Jobs produce nothing.
                PoINT.Net.ServerInfo serverID = _productionUnit.ServerInfo;
                if (serverID != null)
                {
                    serverInfo = new ServerInfo(serverID);
                }
			}
			catch (Exception e)
			{
                Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorGetServerId, e);
			}
			return serverInfo;
		}

		/// <summary>
		/// Maps each public TransferError member to the core member of the same name; any value
		/// outside the listed cases becomes Internal.
		/// </summary>
		internal static PoINT.Net.Enums.TransferError MapTransferError(PoINT.DORRODOR.Net.TransferError transferError)
		{
			PoINT.Net.Enums.TransferError pnse;
			switch (transferError)
			{
                case TransferError.Aborted:
                    {
                        pnse = PoINT.Net.Enums.TransferError.Aborted;
                        break;
                    }
                case TransferError.NoSpace:
                    {
                        pnse = PoINT.Net.Enums.TransferError.NoSpace;
                        break;
                    }
                case TransferError.AccessDenied:
                    {
                        pnse = PoINT.Net.Enums.TransferError.AccessDenied;
                        break;
                    }
                case TransferError.IO:
                    {
                        pnse = PoINT.Net.Enums.TransferError.IO;
                        break;
                    }
                case TransferError.Internal:
                    {
                        pnse = PoINT.Net.Enums.TransferError.Internal;
                        break;
                    }
                case TransferError.SourceNotFound:
                    {
                        pnse = PoINT.Net.Enums.TransferError.SourceNotFound;
                        break;
                    }
                default:
                    {
                        pnse = PoINT.Net.Enums.TransferError.Internal;
                        break;
                    }
			}
			return pnse;
		}

		/// <summary>
		/// Reverse mapping of the one above; the variable starts as Internal and the default branch
		/// keeps unknown core values at Internal as well.
		/// </summary>
		internal static PoINT.DORRODOR.Net.TransferError MapTransferError(PoINT.Net.Enums.TransferError transferError)
		{
			PoINT.DORRODOR.Net.TransferError ppnte = PoINT.DORRODOR.Net.TransferError.Internal;
            switch (transferError)
			{
                case PoINT.Net.Enums.TransferError.Aborted:
                    {
                        ppnte = TransferError.Aborted;
                        break;
                    }
                case PoINT.Net.Enums.TransferError.NoSpace:
                    {
                        ppnte = TransferError.NoSpace;
                        break;
                    }
                case PoINT.Net.Enums.TransferError.AccessDenied:
                    {
                        ppnte = TransferError.AccessDenied;
                        break;
                    }
                case PoINT.Net.Enums.TransferError.IO:
                    {
                        ppnte = TransferError.IO;
                        break;
                    }
                case PoINT.Net.Enums.TransferError.Internal:
                    {
                        ppnte = TransferError.Internal;
                        break;
                    }
                case PoINT.Net.Enums.TransferError.SourceNotFound:
                    {
                        ppnte = TransferError.SourceNotFound;
                        break;
                    }
                default:
                    {
                        ppnte = TransferError.Internal;
                        break;
                    }
			}
			return ppnte;
		}

		/// <summary>
		/// Continue, Complete and Failed map by name; any other value is sent to the core as
		/// Failed.
		/// </summary>
		internal static PoINT.Net.Enums.TransferStatus MapTransferStatus(PoINT.DORRODOR.Net.TransferStatus status)
		{
			PoINT.Net.Enums.TransferStatus pnss;
			switch (status)
			{
                case TransferStatus.Continue:
                    {
                        pnss = PoINT.Net.Enums.TransferStatus.Continue;
                        break;
                    }
                case TransferStatus.Complete:
                    {
                        pnss = PoINT.Net.Enums.TransferStatus.Complete;
                        break;
                    }
                case TransferStatus.Failed:
                    {
                        pnss = PoINT.Net.Enums.TransferStatus.Failed;
                        break;
                    }
                default:
                    {
                        pnss = PoINT.Net.Enums.TransferStatus.Failed;
                        break;
                    }
			}
			return pnss;
		}

		/// <summary>
		/// There is no default branch, so an unlisted core status keeps the initial Failed value.
		/// </summary>
		internal static PoINT.DORRODOR.Net.TransferStatus MapTransferStatus(PoINT.Net.Enums.TransferStatus status)
		{
			PoINT.DORRODOR.Net.TransferStatus ppnts = PoINT.DORRODOR.Net.TransferStatus.Failed;
            switch (status)
			{
                case PoINT.Net.Enums.TransferStatus.Continue:
                    {
                        ppnts = TransferStatus.Continue;
                        break;
                    }
                case PoINT.Net.Enums.TransferStatus.Complete:
                    {
                        ppnts = TransferStatus.Complete;
                        break;
                    }
                case PoINT.Net.Enums.TransferStatus.Failed:
                    {
                        ppnts = TransferStatus.Failed;
                        break;
                    }
			}
			return ppnts;
		}

        /// <summary>
        /// Stop, Start and Break map by name; anything else becomes Stop.
        /// </summary>
        private static PoINT.Net.Enums.JobAction MapJobAction(JobAction action)
        {
            PoINT.Net.Enums.JobAction jobAction;
            switch (action)
            {
                case JobAction.Stop:
                    {
                        jobAction = PoINT.Net.Enums.JobAction.Stop;
                        break;
                    }
                case JobAction.Start:
                    {
                        jobAction = PoINT.Net.Enums.JobAction.Start;
                        break;
                    }
                case JobAction.Break:
                    {
                        jobAction = PoINT.Net.Enums.JobAction.Break;
                        break;
                    }
                default:
                    {
                        jobAction = PoINT.Net.Enums.JobAction.Stop;
                        break;
                    }
            }

            return jobAction;
        }

        /// <summary>
        /// Each listed reply code maps to the core code of the same name; any other value becomes
        /// Undefined.
        /// </summary>
        private static PoINT.Net.Enums.OIReplyCode MapReplyCode(OIReplyCode replyCode)
        {
            PoINT.Net.Enums.OIReplyCode crc;
            switch (replyCode)
            {
                case OIReplyCode.Undefined:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Undefined;
                        break;
                    }
                case OIReplyCode.Ok:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Ok;
                        break;
                    }
                case OIReplyCode.Retry:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Retry;
                        break;
                    }
                case OIReplyCode.Abort:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Abort;
                        break;
                    }
                case OIReplyCode.PrintRetry:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.PrintRetry;
                        break;
                    }
                case OIReplyCode.PrintAbort:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.PrintAbort;
                        break;
                    }
                case OIReplyCode.PrintYes:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.PrintYes;
                        break;
                    }
                case OIReplyCode.PrintNo:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.PrintNo;
                        break;
                    }
                case OIReplyCode.Done:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Done;
                        break;
                    }
                case OIReplyCode.Stop:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Stop;
                        break;
                    }
                case OIReplyCode.Go:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Go;
                        break;
                    }
                default:
                    {
                        crc = PoINT.Net.Enums.OIReplyCode.Undefined;
                        break;
                    }
            }
            return crc;
        } 	

		// ******************
		// internal functions
		// ******************
		internal ProductionUnit(PoINT.Net.IProductionUnit productionUnit, PoINT.Net.IConnection connection)
		{
			// Both arguments are required; the null checks come first, so a rejected call never
			// reaches the server lookup.
			if (productionUnit == null)
			{
				throw new System.ArgumentNullException("productionUnit");
			}
			if (connection == null)
			{
				throw new System.ArgumentNullException("connection");
			}
            _connection = connection;
			_productionUnit = productionUnit;
			// GetID reads _productionUnit.ServerInfo, so it must run after _productionUnit is
			// assigned above.
			_serverInfo = GetID();
		}


		/// <summary>
		/// Returns the connection object given to the constructor.
		/// </summary>
		internal PoINT.Net.IConnection GetConnection()
		{
			return _connection;
		}

		// ********************
		// public IProductionUnit functions
		// ********************
		void IProductionUnit.AddJob(Job job)
		{
			((IProductionUnit)this).AddJob(job, true);
		}

		void IProductionUnit.AddJob(Job job, bool startImmediatly)
		{
			// A null job is rejected with BadParam before anything is sent to the core unit.
			if (job == null)
			{
				throw new PublisherException(PublisherError.BadParam);
			}

			// The conversion to the core job happens outside the try, so an exception here is not
			// logged under ErrorAddJob.
			PoINT.Net.Job coreJob = job.GetJob();
			try
			{
				PoINT.Net.Job coreNewJob = null;
				
				// add job
				int jobNumber = _productionUnit.AddJob(coreJob, startImmediatly);

				// the job must be registered in the hot folder and available in the DORRODOR
				// therefore we try to get the job after the AddJob call
				// wait until job was added to hot folder and was registered at the DORRODOR
				// just wait for a predefined amount of time and then assume the worst case
				Timeout timeout = new Timeout(60000);
				// The do-while always makes at least one lookup, even if the timeout has already
				// run out, then sleeps 500 ms between tries until the Timeout reports Elapsed.
				do
				{
					coreNewJob = _productionUnit.GetJobByJobNumber(jobNumber);
					if (coreNewJob != null)
						break; // exit loop
					System.Threading.Thread.Sleep(500);
				} while (!timeout.Elapsed);

				// NoResponse is thrown inside the try, so it too goes through the catch below and
				// is reported under ErrorAddJob.
				if (coreNewJob == null)
					throw new PublisherException(PublisherError.NoResponse);

				// The caller's Job object is updated in place with the data the unit registered,
				// for example the number it assigned.
				job.Copy(coreNewJob);
			}
			catch (Exception e)
			{
                Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorAddJob, e);
			}
		}

		DefaultInfo IProductionUnit.DefaultInfo
		{
			get
			{
				DefaultInfo defaultInfo = null;
				try
				{
                    // A null core DefaultInfo and a failed read both give null, so callers must
                    // handle null.
                    PoINT.Net.DefaultInfo coreDefaultInfo = _productionUnit.DefaultInfo;
					if (coreDefaultInfo != null)
					{
						defaultInfo = new DefaultInfo(coreDefaultInfo);
					}
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorGetDefaults, e);
				}
				return defaultInfo;
			}
		}

		Device IProductionUnit.Device
		{
			get
			{
				Device deviceInfo = null;
				if (_productionUnit != null)
				{
					try
					{
						// Without a cached identity no Device is built and null is returned.
						ServerInfo serverInfo = this.Id;
						if (serverInfo != null)
							deviceInfo = new Device(_productionUnit.Device, serverInfo);
					}
					catch (Exception e)
					{
                        Reporting.GetInstance().ReportException(LogMessageId.ErrorGetDevice, e);
					}
				}
				return deviceInfo;
			}
		}

		Job IProductionUnit.GetJobByJobNumber(int jobNumber)
		{
			PoINT.Net.Job j = null;
			if (_productionUnit != null)
			{
				try
				{
					// A missing job and a failed lookup look the same to the caller: both return
					// null.
					j = _productionUnit.GetJobByJobNumber(jobNumber);
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorGetJob, e);
				}			
			}
            if (j != null)
				return new Job(j);

			return null;
		}
		
		/// <summary>
		/// Writes the job's log to a file by opening it and handing the stream to the Stream
		/// overload.
		/// </summary>
		void IProductionUnit.GetLogFile(Job job, string targetPath)
		{
			if (job == null)
				throw new System.ArgumentNullException("job");
			if (string.IsNullOrEmpty(targetPath))
				throw new System.ArgumentNullException("targetPath");

			if (_connection != null)
			{
				try
				{
					// create directory if not exists
					string directory = Path.GetDirectoryName(targetPath);
					// GetDirectoryName gives an empty result for a bare file name such as
					// "job.log", so no folder is created and the file goes to the current
					// directory.
					if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
						Directory.CreateDirectory(directory);

					// create/open file to write to
					using (FileStream outputStream = new FileStream(targetPath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
					{
						// read log file and write it to output stream
						((IProductionUnit)this).GetLogFile(job, outputStream);
					}
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorGetLogfileFailed, e);
				}
			}
		}

		void IProductionUnit.GetLogFile(Job job, Stream outputStream)
		{
			if (job == null)
				throw new System.ArgumentNullException("job");

			if (outputStream == null)
				throw new System.ArgumentNullException("outputStream");

			try
			{
				// The log is fetched with the id taken from the job's Id, so the job must carry an
				// Id.
				_productionUnit.GetJobLogFile(job.Id.GetId(), outputStream);
			}
			catch (Exception e)
			{
                Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorGetLogfileFailed, e);
			}
		}

		bool IProductionUnit.IsClusterUnit
		{
			get
			{
				bool clusterUnit = false;
				try
				{
					// A failure is reported and the unit is treated as not a cluster unit.
					clusterUnit = _productionUnit.IsClusterUnit;
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorIsClusterUnit, e);
				}
				return clusterUnit;
			}
		}

        bool IProductionUnit.IsLoadBalancingUnit
        {
            get
            {
                return false;
            }
        }

        bool IProductionUnit.IsEqual(IProductionUnit other)
        {
            bool equal = false;
            ProductionUnit otherUnit = other as ProductionUnit;
            if (otherUnit != null)
            {
                // Matching is by cached identity and only between ProductionUnit instances; a
                // LoadBalancingUnit with the same name never matches.
                equal = this.Id.IsEqual(otherUnit.Id);
            }
            return equal;
        }

		bool IProductionUnit.IsEqual(string serverName, int instanceNumber)
		{
            bool equal = false;
            if (!string.IsNullOrEmpty(serverName))
            {
                    string serverNameLocal = serverName;
                    // "." and "localhost" are replaced, in any letter case, by the local machine
                    // name before comparing. For example, IsEqual("LOCALHOST", 0) matches a unit
                    // whose Id has this machine's name and ServerNumber 0.
                    if (string.Compare(".", serverNameLocal, true) == 0 || string.Compare("localhost", serverNameLocal, true) == 0)
                    {
                            serverNameLocal = System.Environment.MachineName;
                    }
                    equal = string.Compare(serverNameLocal, this.Id.ServerName, true) == 0 && instanceNumber == this.Id.ServerNumber;
            }
            return equal;
		}

		bool IProductionUnit.IsJobSplittingSelectable
		{
			get
			{
				bool selectable = false;
				try
				{
					selectable = _productionUnit.IsJobSplittingSelectable;
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorIsJobSplittingSelectable, e);
				}
				return selectable;
			}
		}

		/// <summary>
		/// Always returns an array, never null; if the enumeration throws partway, the jobs
		/// collected so far are still returned.
		/// </summary>
		Job[] IProductionUnit.Jobs
		{
			get
			{
				List<Job> jobs = new List<Job>();
				if (_productionUnit != null)
				{
					try
					{
                        foreach (PoINT.Net.Job j in _productionUnit.Jobs)
                        {
                            ServerInfo serverInfo = this.Id;
                            // The identity check runs for each job, so with a null identity every
                            // job is skipped and the array is empty.
                            if (serverInfo != null)
								jobs.Add(new Job(j));
                        }
					}
					catch (Exception e)
					{
                        Reporting.GetInstance().ReportException(LogMessageId.ErrorGetJob, e);
                    }
                }
                return jobs.ToArray();
			}
		}

		StatusInfo IProductionUnit.LastStatus
		{
			get
			{
				StatusInfo lastStatus = null;
				try
				{
                    // A null status, a null identity or a failure all give null; the status is
                    // paired with the cached identity.
                    if (_productionUnit.LastStatus != null)
					{
						ServerInfo serverInfo = this.Id;
						if (serverInfo != null)
							lastStatus = new StatusInfo(_productionUnit.LastStatus,
                                                                          serverInfo);
					}
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorGetStatus, e);
				}
				return lastStatus;
			}
		}

		LicenseInfo IProductionUnit.LicenseInfo
		{
			get
			{
				LicenseInfo licenseInfo = null;
				try
				{
                    // A null core license or a failed read gives null.
                    PoINT.Net.LicenseInfo coreLicenseInfo = _productionUnit.LicenseInfo;
					if (coreLicenseInfo != null)
					{
						licenseInfo = new LicenseInfo(coreLicenseInfo);
					}
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorGetLicense, e);
				}
				return licenseInfo;
			}
		}
		
		bool IProductionUnit.LockJob(Job job)
		{
			bool jobLocked = false;
			// A null job gives false without calling the core unit; the lock uses the job number
			// from the core job.
			if ((job != null) && (_connection != null))
			{
				try
				{
					jobLocked = _productionUnit.LockJob(job.GetJob().Id.JobNumber);
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorLockJob, e);
				}
			}
			return jobLocked;
		}


		void IProductionUnit.ModifyJob(Job job)
		{
			// A null job is ignored silently, with no call and no exception.
			if ((job != null) && (_productionUnit != null))
			{
				try
				{
					_productionUnit.ModifyJob(job.GetJob());
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorModifyJob, e);
				}
			}
		}

		void IProductionUnit.RemoveJob(Job job)
		{
			if (job == null)
				throw new System.ArgumentNullException("job");

			if (_connection != null)
			{
				// The job number starts at 0, so if GetJob fails before the number is read, the
				// report carries 0.
				int jobNumber = 0;
				try
				{
					jobNumber = job.GetJob().Id.JobNumber;
					_productionUnit.RemoveJob(jobNumber);
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorRemoveJob, e, jobNumber);
				}
			}
		}

		void IProductionUnit.SendOIReply(OIReplyCode replyCode, string projectListPath, string server, string targetComputer, int jobNo)
		{
			if (_connection != null)
			{
				try
				{
					// Only the reply code is translated; the path, server, target computer and job
					// number are passed as given.
					_productionUnit.SendOIReply(MapReplyCode(replyCode), projectListPath, server, targetComputer, jobNo);
				}
				catch (Exception e)
				{
                    Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorSendOIReply, e);
				}
			}
		}

		string IProductionUnit.ServerName
		{
			get
			{
                // Returns the name from the identity cached at construction, so it does not change
                // while this object lives.
                return _serverInfo.ServerName;
			}
		}

		void IProductionUnit.SetJobStatus(int[] jobNumberList, JobAction action)
		{
			if (_connection != null)
			{
				try
				{
					// The number list goes to the core unit unchecked, with the action translated
					// by MapJobAction.
					_productionUnit.SetJobStatus(jobNumberList, MapJobAction(action));
				}
				catch (Exception e)
				{
					// Start failures are logged as ErrorStartJob; Stop and Break failures are
					// logged as ErrorStopJob.
					if (action == JobAction.Start)
                        Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorStartJob, e);
					else
                        Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorStopJob, e);
                }
            }
		}

		void IProductionUnit.UnlockJob(Job job)
		{
			if ((job != null) && (_connection != null))
			{
				try
				{
					_productionUnit.UnlockJob(job.GetJob().Id.JobNumber);
				}
				catch (Exception e)
				{
                    // Unlike LockJob this returns nothing, so a failed unlock is visible only in
                    // the report.
                    Reporting.GetInstance().ReportException(LogMessageId.ErrorUnlockJob, e);
				}
			}
		}

		bool IProductionUnit.UpdateTransferProgress(FileTransferInfo fileTransferInfo)
		{
			// A null transfer info is rejected with BadParam before the core call.
			if (fileTransferInfo == null)
			{
				throw new PublisherException(PublisherError.BadParam);
			}
			
			bool result = false;
			try
			{
				// On success the core unit's answer is returned unchanged; the false default
				// applies only if the reporting call returns.
				result = _productionUnit.UpdateTransferProgress(fileTransferInfo.GetFileTransferInfo());
			}
			catch (Exception e)
			{
                Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorTransferDataFailed, e);
			}
			return result;
		}

		// **********
		// properties
		// **********
        internal ServerInfo Id
		{
			// Identity read once by GetID; null when the core unit had no ServerInfo, which
			// IsEqual does not guard against.
			get
			{
                return _serverInfo;
			}
		}
	}
}

using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using PoINT.Net;
using PoINT.Net.Enums;
using System.IO;
using ClusterInterfaces;
using PoINT.ClusterSvc.Core;

namespace PoINT.ClusterSvc
{	
	/// <summary>
	/// Class to monitor one print job on a production unit.
	/// </summary>
	[Serializable]
	public class ServerJob
	{
		/// <summary>
		/// Construstor of the class
		/// </summary>
		/// <param name="job"></param>
		public ServerJob(Job job)
		{
			serverJob = new Job();
			// The job is copied into a fresh instance, so later updates never touch the caller's
			// object.
			serverJob.Copy(job);
		}
		/// <summary>
		/// The current (last updated) job
		/// </summary>
		public Job Job{get{return serverJob;} set{serverJob = value;}}

		/// <summary>
		/// The status of the job
		/// </summary>
		public ServerJobStatus Status{get{return status;}set{status = value;}}

		/// <summary>
		/// Flag incicating whether the file transfer succeeded
		/// </summary>
		public bool TransferSucceeded
		{
			get{return transferSucceeded;}
			set{transferSucceeded = value;}
		}

		/// <summary>
		/// Flag indicating whether this job should be restarted
		/// </summary>
		public bool Restart
		{
			get
			{
				return restartJob;
			}
			set
			{
				restartJob = value;
			}
		}

		/// <summary>
		/// Flag indicating whether this job is still valid
		/// </summary>
		public bool SrvIdValid
		{
			get
			{
				// A job without an Id is never valid, whatever the flag says.
				return (serverJob.Id != null) && srvIdValid;
			}
			set
			{
				srvIdValid = value;
			}
		}
		
		/// <summary>
		/// The production unit the job is running on
		/// </summary>
		public IProductionUnit Unit
		{
			get
			{
				return unit;
			}
			set
			{
				unit = value;
			}
		}

		/// <summary>
		/// Counter to identify continous connection errors
		/// </summary>
		public int ConnectionErrIntervall
		{
			get
			{
				return connectionErrCounter;
			}
			set
			{
				connectionErrCounter = value;
			}
		}

		/// <summary>
		/// Flag indicating whether there was a connection error
		/// </summary>
		public bool ConnectionError
		{
			get
			{
				return connectionError;
			}
			set
			{
				connectionError = value;
			}
		}

		/// <summary>
		/// Flag indicating whether the logfile was already written
		/// </summary>
		public bool LogFileFetched
		{
			get
			{
				return logFileFetched;
			}
		}

		public bool StoppedByCluster
		{
			get
			{
				return stoppedByCluster;
			}
		}

		/// <summary>
		/// Method to check whether a failover is needed for this job
		/// </summary>
		/// <param name="reasons">The failover reasons on which to test</param>
		/// <returns>True if failover is needed</returns>
		public bool IsFailoverNeeded(FailoverReasons reasons)
		{
			// Set only when every wait state asks for paper selection; an empty wait-state list
			// leaves it false.
			bool onlyWaitState = false;
			bool retVal = false;

			JobCheckResult check = null;

			// A failing check marks a connection error but does not fail over by itself; failover
			// on connection errors depends on the error counter.
			try
			{
				check = unit.CheckJob(serverJob, 0);
			}
			catch
			{
				connectionError = true;
			}

			// Fails over only after at least two counted connection errors and only if the caller
			// allows connection errors as a reason.
			if ((connectionErrCounter >= 2) && ((reasons & FailoverReasons.ConnectionLost) == FailoverReasons.ConnectionLost))
			{
				retVal = true;
			}

			// A job still in transfer without a successful transfer is always restarted, whatever
			// reasons are passed.
			if ((Job.State == JobState.FormatInPreparation) && (!TransferSucceeded))
			{
				restartJob = true;
				retVal = true;
			}

			if (!retVal && (check != null) && (check.Forecast != JobForecast.NoError))
			{
				switch(check.Forecast)
				{
					
					// These forecasts do not cause failover; any other forecast that is not Ok
					// does.
					case JobForecast.NoAppropriateMedia:
					case JobForecast.NoAppropriateBin: 
					case JobForecast.NoAppropriateRecorder:
					case JobForecast.NoAppropriatePrinter :
						break;

					default:
						retVal = true;
						break;
				}
			}

			if (!retVal && check != null)
			{
				if (check.WaitState.Length > 0)
				{
					// Starts true and is cleared by the first wait state that is not a paper
					// selection.
					onlyWaitState = true;
				}

				foreach (WaitState state in check.WaitState)
				{
					if (state.RequestCode != OIRequestCode.InputBinEmpty)
					{
						onlyWaitState = false;
					}
					
					if ((reasons & FailoverReasons.BinEmptyOrFull) == FailoverReasons.BinEmptyOrFull)
					{
						if ((state.RequestCode == OIRequestCode.InputBinEmpty) || 
							(state.RequestCode == OIRequestCode.OutputBinFull) ||
							(state.RequestCode == OIRequestCode.SorterBinFull) ||
							(state.RequestCode == OIRequestCode.RejectBinFull))
						{
							retVal = true;
							continue;
						}
					}
					
					if (((reasons & FailoverReasons.DeviceStopped) == FailoverReasons.DeviceStopped) &&
						((state.RequestCode == OIRequestCode.IrrecoverableError)))
					{
						retVal = true;
						continue;
					}

					if ((reasons & FailoverReasons.OutOfInk) == FailoverReasons.OutOfInk)
					{
						if ((state.RequestCode == OIRequestCode.PrinterError) ||
							(state.RequestCode == OIRequestCode.RecoverableError) ||
							(state.RequestCode == OIRequestCode.DoorIsOpen) ||
							(state.RequestCode == OIRequestCode.PrinterOutOfInk))
						{
							// 3.3.3 in cutted output a stockjam is not a FO reason!
							if (!((state.RequestCode == OIRequestCode.PrinterOutOfInk) && (state.BinNumber == 32)))
							{
								retVal = true;
								continue;
							}
						}
					}
				}
			}

			if (retVal)
			{
				// When the job only waits for paper, it is stopped here; if the unit still reports
				// it busy afterwards, failover is withdrawn. Errors here keep the failover
				// decision.
				if (onlyWaitState)
				{
					try
					{
						Stop(true);
						if (unit.GetJobByJobNumber(serverJob.Id.JobNumber).NumBusy != 0)
						{
							retVal = false;
						}
					}
					catch
					{
					}
				}
			}

			return retVal;

		}

		/// <summary>
		/// Fetches the log at most once; a failed fetch clears the flag so a later call can retry.
		/// </summary>
		internal void FetchLogFile(Stream outputStream)
		{
			if (!logFileFetched)
			{
				try
				{
					// Set flag as early as possible to avoid multiple entrance.
					logFileFetched = true;
					unit.GetJobLogFile(this.Job.Id, outputStream);
				}
				catch
				{
					logFileFetched = false;
				}
			}
		}

		/// <summary>
		/// Both flags are reset before deserialization, so a restored job fetches its log again and
		/// is not treated as stopped by the cluster.
		/// </summary>
		[System.Runtime.Serialization.OnDeserializing]
		internal void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
		{
			logFileFetched = false;
			stoppedByCluster = false;
		}

		internal void Stop(bool stoppedByCluster)
		{
			// An already stopped job is not sent another stop request.
			if (status != ServerJobStatus.Stopped)
			{
				int[] topageno = new int[1] { serverJob.Id.JobNumber };
				// Stoppen innerhalb der Click-Produktion
				this.stoppedByCluster = stoppedByCluster;
				unit.SetJobStatus(topageno, JobAction.Stop);
			}
		}

		internal void Update()
		{
			// A reassigned job is no longer polled.
			if (status != ServerJobStatus.Reassigned)
			{
				if (unit != null)
				{
					try
					{
						Job job = unit.GetJobByJobNumber(this.serverJob.Id.JobNumber);
						// A missing job, or one that no longer matches, invalidates the server id
						// and asks for a restart unless the job is done.
						if ((job != null) && (ClusterJob.AreJobsEqual(this.serverJob, job)))
						{
							// A cluster-initiated stop is forgotten once the unit reports the job
							// in any state other than pending or stopped.
							if ((status == ServerJobStatus.Stopped) && (stoppedByCluster) && 
								(job.State != JobState.Standby) && (job.State != JobState.Stopped))
							{
								stoppedByCluster = false;
							}
							srvIdValid = true;
							serverJob.Copy(job);
							connectionError = false;
						}
						else
						{
							srvIdValid = false;
							if (status != ServerJobStatus.Done)
							{
								Restart = true;
							}
						}
					}
					catch
					{
						connectionError = true;
						Reporting.LogMessage(this, LogType.Error, LogLevel.Error, LogMessageID.ErrorProductionUnitConnectionLost, serverJob.Id.ServerName);
					}
				}
				else
				{
					connectionError = true;
					Reporting.LogMessage(this, LogType.Error, LogLevel.Error, LogMessageID.ErrorConnectToProductionUnitFailed, serverJob.Id.ServerName);
				}
			}
		}
		
		private Job serverJob;
		private ServerJobStatus status = ServerJobStatus.Unassigned;
		private bool transferSucceeded = false;
		private bool restartJob = false;
		private bool srvIdValid = true;
		/// <summary>
		/// Unit and connection state are not serialized and must be set again after
		/// deserialization.
		/// </summary>
		[System.NonSerialized]private IProductionUnit unit;
		[System.NonSerialized]private bool connectionError;
		[System.NonSerialized]private int connectionErrCounter = 0;
		/// <summary>
		/// Optional so that older serialized data without this field can still be read.
		/// </summary>
		[System.Runtime.Serialization.OptionalField(VersionAdded = 2)]private bool logFileFetched = false;
		[System.NonSerialized]private bool stoppedByCluster;
	}
}

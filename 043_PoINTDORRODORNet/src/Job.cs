/*
 * Wraps a native job object from the PoINT.Net layer and exposes its settings, counters and state
 * through this library's own enums and wrapper types. Each property reads or writes the wrapped
 * object directly. Enum values are translated by the private and internal mapping methods in the
 * region at the end, and each flag property sets or clears one bit of the native flag field. Two
 * values live only in this wrapper and are never stored in the native job: a removed marker and a
 * custom message. The ids, media type, server info and print job are returned as new wrapper
 * objects on every read.
 */
namespace PoINT.DORRODOR.Net
{
	using System;
	using Net = PoINT.Net;

	/// <summary>
	/// Job runs the PP on a medium.
	/// </summary>
	public sealed class Job
	{
		/// <summary>
		/// Internal (native) job
		/// </summary>
		private Net.Job _job;

		// added to keep removed jobs in the Job List
		// because the list doesn't handle it
		private bool _removed = false;

		// added for save state
		private string _customMessage;

		/// <summary>
		/// Keeps the given native job as the wrapped object. Every property after this works on
		/// that same object, so changes made here are visible to other code holding it.
		/// </summary>
		internal Job(Net.Job job)
		{
			// A null job is refused here because every member later dereferences _job without
			// checking it again.
			if (job == null)
				throw new ArgumentNullException("job");
			
			// The reference is stored as given, not copied, which is how GetJob can hand back the
			// same object later.
			_job = job;
		}

		/// <summary>
		/// Default ctor
		/// </summary>
		public Job()
		{
			// Starts from a fresh native job carrying whatever defaults its parameterless
			// constructor sets.
			_job = new Net.Job();
		}

		/// <summary>
		/// Builds a native id from a fixed client string, two fixed numbers and the caller's job
		/// number, so jobNumber is the only part that varies between jobs made this way.
		/// </summary>
		public Job(int jobNumber)
		{
			_job = new Net.Job(new Net.Job.JobId("_local_gui_client_", long.MaxValue, 100, jobNumber));
		}

	
		/// <summary>
		/// Builds a ServerInfo wrapper from the native id through an explicit cast to the native
		/// server info type. A new wrapper is created on every read.
		/// </summary>
		internal ServerInfo ServerId
		{
			get
			{
				return new ServerInfo((Net.ServerInfo)_job.Id);
			}
		}

		/// <summary>
		/// Compares identity by native id through IsEqual, not by reference. A null other gives
		/// false, and neither the removed marker nor the custom message is compared.
		/// </summary>
		public bool IsSame(Job other)
		{
			bool same = false;

			if (other != null)
			{
				same = _job.Id.IsEqual(other._job.Id);
			}

			return same;
		}

		/// <summary>
		/// <c>true</c> if the job is removed from PoINT not from list!
		/// </summary>
		public bool IsRemoved
		{
			// The removed marker is held only in this wrapper. Copy(Job) carries it across, but
			// Copy(Net.Job) leaves it as it was.
			get
			{
				return _removed;
			}
			set
			{
				_removed = value;
			}
		}

		/// <summary>
		/// Does the same id comparison against a public JobId by passing its GetId result to
		/// IsEqual. A null jobId gives false without touching the native id.
		/// </summary>
		public bool IsSame(JobId jobId)
		{
			bool same = false;

			if (jobId != null)
			{
				same = _job.Id.IsEqual(jobId.GetId());
			}
			
			return same;
		}

		/// <summary>
		/// Hands out the wrapped native object itself, so any code in the assembly that changes it
		/// also changes this job.
		/// </summary>
		internal Net.Job GetJob()
		{
			return _job;
		}

		/// <summary>
		/// Pulls state from another wrapper in two steps: first the native data through the native
		/// Copy, then the removed marker. The custom message is not copied. A null job leaves this
		/// job completely unchanged.
		/// </summary>
		public void Copy(Job job)
		{
			if (job != null)
			{
				_job.Copy(job._job);
				// Without this step a refreshed job would keep its old removed marker even though
				// the native data changed.
				_removed = job.IsRemoved;
			}
		}

		/// <summary>
		/// Refreshes only the native data, so the removed marker and the custom message keep their
		/// current values. A null job is ignored.
		/// </summary>
		internal void Copy(Net.Job job)
		{
			if (job != null)
				_job.Copy(job);
		}

		#region Properties

		/// <summary>
		/// Get or set the computer name this job runs on.
		/// </summary>
		public string Computer
		{
			get
			{
				return _job.Computer;
			}
			set
			{
				_job.Computer = value;
			}
		}

		/// <summary>
		/// Get the process ID this job runs with.
		/// </summary>
		public int ProcessID
		{
			get
			{
				return _job.ProcessID;
			}
		}

		/// <summary>
		/// Get or set the DefectManagement value of this job.
		/// </summary>
		public DefectManagement DefectManagement
		{
			get
			{
				// Translated through MapToDefectManagement. Any native value other than Undefined,
				// Off or On reads as Undefined.
				return MapToDefectManagement(_job.DefectManagement);
			}
			set
			{
				// Any public value other than the three named ones is written as native Undefined.
				_job.DefectManagement = MapFromDefectManagement(value);
			}
		}

		/// <summary>
		/// gets or sets the "burnProof" flag on this job.
		/// </summary>
		public bool EnableBURNProof
		{
			get
			{
				// Tests a single bit in the shared native flag field. The result is true whenever
				// the BurnProof bit is set, whatever the other bits hold.
				return (_job.Flags & Net.Flags.JobFlags.BurnProof) != 0;
			}
			set
			{
				// Sets or clears only this bit and keeps the rest. For example, with BurnProof and
				// Verification both set, assigning false leaves only Verification. Each flag
				// property below follows the same pattern with its own bit.
				if (value)
					_job.Flags |= Net.Flags.JobFlags.BurnProof;
				else
					_job.Flags &= ~Net.Flags.JobFlags.BurnProof;
			}
		}

		/// <summary>
		/// Gets or sets the "fastMediaCheck" flag on this job.
		/// </summary>
		public bool EnableFastMediaCheck
		{
			get
			{
				return (_job.Flags & Net.Flags.JobFlags.FastMediaCheck) != 0;
			}
			set
			{
				if (value)
					_job.Flags |= Net.Flags.JobFlags.FastMediaCheck;
				else
					_job.Flags &= ~Net.Flags.JobFlags.FastMediaCheck;
			}
		}

		/// <summary>
		/// Gets or sets the "fullMediaCheck" flag in this job.
		/// </summary>
		public bool EnableFullMediaCheck
		{
			get
			{
				return (_job.Flags & Net.Flags.JobFlags.FullMediaCheck) != 0;
			}
			set
			{
				if (value)
					_job.Flags |= Net.Flags.JobFlags.FullMediaCheck;
				else
					_job.Flags &= ~Net.Flags.JobFlags.FullMediaCheck;
			}
		}

		/// <summary>
		/// Gets or sets the "splittable" flag in this job.
		/// </summary>
		public bool IsSplittable
		{
			get
			{
				// Works on the IsSplittable bit in the same way as the other flag properties.
				return (_job.Flags & Net.Flags.JobFlags.IsSplittable) != 0;
			}
			set
			{
				if (value)
					_job.Flags |= Net.Flags.JobFlags.IsSplittable;
				else
					_job.Flags &= ~Net.Flags.JobFlags.IsSplittable;
			}
		}

		/// <summary>
		/// gets or sets the "enableSimulation" flag on this job.
		/// </summary>
		public bool EnableSimulation
		{
			get
			{
				return (_job.Flags & Net.Flags.JobFlags.Simulation) != 0;
			}
			set
			{
				if (value)
					_job.Flags |= Net.Flags.JobFlags.Simulation;
				else
					_job.Flags &= ~Net.Flags.JobFlags.Simulation;
			}
		}


		/// <summary>
		/// Gets or sets the "sorterBin" flag on this job.
		/// </summary>
		public bool EnableSorterBin
		{
			get
			{
				// The property name and the bit it controls differ here: this one tests and
				// toggles UseSorter.
				return (_job.Flags & Net.Flags.JobFlags.UseSorter) != 0;
			}
			set
			{
				if (value)
					_job.Flags |= Net.Flags.JobFlags.UseSorter;
				else
					_job.Flags &= ~Net.Flags.JobFlags.UseSorter;
			}
		}

		/// <summary>
		/// Gets or sets the <c>ExecutionError</c>
		/// </summary>
		public ExecutionError ExecutionError
		{
			get
			{
				// Native errors are translated name for name. A native value with no case in
				// MapExecutionError reads as Internal.
				return MapExecutionError(_job.ExecutionError);
			}
			set
			{
				// A public value with no case in MapToExecutionError is written as native
				// Internal.
				_job.ExecutionError = MapToExecutionError(value);
			}
		}

		/// <summary>
		/// Gets or sets the speed limit.
		/// </summary>
		public int Speed
		{
			get
			{
				// The speed is passed through unchanged, and this wrapper checks no range.
				return _job.Speed;
			}
			set
			{
				_job.Speed = value;
			}
		}

		/// <summary>
		/// gets or sets the "enableVerify" flag on this job.
		/// </summary>
		public bool EnableVerification
		{
			get
			{
				// Works on the Verification bit in the same way as the other flag properties.
				return (_job.Flags & Net.Flags.JobFlags.Verification) != 0;
			}
			set
			{
				if (value)
					_job.Flags |= Net.Flags.JobFlags.Verification;
				else
					_job.Flags &= ~Net.Flags.JobFlags.Verification;
			}
		}

		/// <summary>
		/// Get or set the name of the image file for this job.
		/// </summary>
		public string ImageFile
		{
			get
			{
				return _job.ImageFile;
			}
			set
			{
				_job.ImageFile = value;
			}
		}

		/// <summary>
		/// Get or set the name of the project file for this job.
		/// </summary>
		public string ProjectFile
		{
			get
			{
				return _job.ProjectFile;
			}
			set
			{
				_job.ProjectFile = value;
			}
		}

		/// <summary>
		/// Gets or sets the label type inside the PJL file.
		/// </summary>
		public int LabelType
		{
			get
			{
				return _job.LabelType;
			}
			set
			{
				_job.LabelType = value;
			}
		}

		/// <summary>
		/// Get or set the medium type.
		/// </summary>
		public MediaType MediaType
		{
			get
			{
				// Each read wraps the native media type in a new MediaType object.
				return new MediaType(_job.MediaType);
			}
			set
			{
				// Copies the given media type's data into the native media type that already
				// exists, instead of replacing the reference. A null value throws when
				// GetMediaType is called on it.
				_job.MediaType.Copy(value.GetMediaType());
			}
		}

		/// <summary>
		/// Get the number of copies of the Image file.
		/// </summary>
		public int NumberOfCopies
		{
			get
			{
				// This counter and the ones that follow are written to the native job unchanged,
				// and this wrapper checks no range.
				return _job.NumCopies;
			}
			set
			{
				_job.NumCopies = value;
			}
		}

		/// <summary>
		/// Get the number of successful media this job has produced.
		/// </summary>
		public int NumberOfCompletedMedia
		{
			get
			{
				return _job.NumDone;
			}
			set
			{
				_job.NumDone = value;
			}
		}

		/// <summary>
		/// Get the number of media this job has failed to produce.
		/// </summary>
		public int NumberOfFailedMedia
		{
			get
			{
				return _job.NumBad;
			}
			set
			{
				_job.NumBad = value;
			}
		}

		/// <summary>
		/// Get the number of media this job is processing currently.
		/// </summary>
		public int NumberOfBusyMedia
		{
			get
			{
				return _job.NumBusy;
			}
			set
			{
				_job.NumBusy = value;
			}
		}

		/// <summary>
		/// Number of spare media for a job
		/// </summary>
		public int NumberOfSpareMedia
		{
			get
			{
				return _job.NumSpareDiscs;
			}
			set
			{
				_job.NumSpareDiscs = value;
			}
		}

		/// <summary>
		/// Type of spare media fpr a job
		/// </summary>
		public SpareType SpareType
		{
			get
			{
				// Any native spare type other than Unlimited, Limited or Fixed reads as Unlimited.
				return MapSpareType(_job.SpareType);
			}
			set
			{
				_job.SpareType = MapFromSpareType(value);
			}
		}

		/// <summary>
		/// Gets the job type.
		/// </summary>
		public JobType Type
		{
			get
			{
				// The native Type is cast to the native enum before it is mapped. The mapping is
				// not one-to-one: Toc reads as Image, Publisher reads as Data, and both Copy and
				// CopyDisc read as Copy.
				return MapJobType((Net.Enums.JobType) _job.Type);
			}
			set
			{
				// Writing is lossy as well. Data, Audio, Video, Image and Publisher are all stored
				// as Publisher, so assigning Image and then reading Type gives Data. Copy is
				// stored as CopyDisc.
				_job.Type = (Net.Enums.JobType) MapFromJobType(value);
			}
		}

		/// <summary>
		/// Gets or sets the status of the job.
		/// </summary>
		public JobStatus Status
		{
			get
			{
				// Uses the overload that maps a native state to a public status. A native state
				// with no case reads as Virginal.
				return MapJobStatus(_job.State);
			}
			set
			{
				// Uses the overload that maps a public status to a native state. A status with no
				// case is written as native Virginal.
				_job.State = MapJobStatus(value);
			}
		}
		/// <summary>
		/// Get this job's ID.
		/// </summary>
		public JobId Id
		{
			get
			{
				// The result is null when the native job has no id. Otherwise each call returns a
				// new JobId, so compare ids with IsSame rather than by reference.
				JobId jobId = null;
				
				if (_job.Id != null)
				{
					jobId = new JobId(_job.Id);
				}
					
				return jobId;
			}
		}

		/// <summary>
		/// Get the sdk job's master job ID.
		/// </summary>
		public JobId MasterJobId
		{
			get
			{
				// Follows the same pattern for the master id: the result is null when the native
				// job has none, and otherwise a new JobId is created on every read.
				JobId jobId = null;
				
				if (_job.MasterJobId != null)
				{
					jobId = new JobId(_job.MasterJobId);
				}
					
				return jobId;
			}
		}

		/// <summary>
		/// Get or set the name of the user under which this job was created.
		/// </summary>
		public string User
		{
			get
			{
				return _job.User;
			}
			set
			{
				_job.User = value;
			}
		}

		/// <summary>
		/// Get the print job of this job.
		/// </summary>
		public PrintJob PrintJob
		{
			get
			{
				// A new PrintJob wrapper around the native print job is created on every read.
				return new PrintJob(_job.PrintJob);
			}
		}

		/// <summary>
		/// Gets or sets the <c>DateTime</c> this job was created.
		/// </summary>
		public DateTime CreationTime
		{
			get
			{
				return _job.CreationTime;
			}
			set
			{
				_job.CreationTime = value;
			}
		}

		/// <summary>
		/// Gets the <c>DateTime</c> when this job terminated.
		/// </summary>
		public DateTime TerminationTime
		{
			get
			{
				// Read only here. The value comes straight from the native job.
				return _job.TerminationTime;
			}
		}

		/// <summary>
		/// Get or set the SDK version.
		/// </summary>
		public SdkVersion SdkVersion
		{
			get
			{
				// Any native SDK version other than the two named ones reads as SdkVersion1.
				return MapFromSdkVersion(_job.SdkVersion);
			}
			set
			{
				_job.SdkVersion = MapToSdkVersion(value);
			}
		}

		/// <summary>
		/// Get or set the PJL file path.
		/// </summary>
		public string PjlFilePath
		{
			get
			{
				return _job.PjlFilePath;
			}
			set
			{
				_job.PjlFilePath = value;
			}
		}

		/// <summary>
		/// Get or set the current progress.
		/// </summary>
		public Progress Progress
		{
			get
			{
				// Some names differ between the two enums: native JobCreated pairs with Created,
				// and CdImgCreated pairs with CdImageCreated. Any unlisted value maps to New in
				// both directions.
				return MapFromProgress(_job.Progress);
			}
			set
			{
				_job.Progress = MapToProgress(value);
			}
		}

		/// <summary>
		/// Get or set the progress in percent.
		/// </summary>
		public uint TotalProgress
		{
			get
			{
				// The percentage is passed through as an unsigned value, and this wrapper does not
				// clamp it.
				return _job.TotalProgressInPercent;
			}
			set
			{
				_job.TotalProgressInPercent = value;
			}
		}

		/// <summary>
		/// Held only in this wrapper, never in the native job. Neither Copy overload changes it.
		/// </summary>
		public string CustomMessage
		{
			get
			{
				return _customMessage;
			}
			set
			{
				_customMessage = value;
			}
		}
		#endregion

		#region Mapping functions

		/// <summary>
		/// Translates the three defect management values by name. Any other input keeps the initial
		/// Undefined.
		/// </summary>
		private Net.Enums.DefectManagement MapFromDefectManagement(DefectManagement defectManagement)
		{
			Net.Enums.DefectManagement defMan = Net.Enums.DefectManagement.Undefined;

			switch (defectManagement)
			{
				case DefectManagement.Undefined:
					defMan = Net.Enums.DefectManagement.Undefined;
					break;
				case DefectManagement.Off:
					defMan = Net.Enums.DefectManagement.Off;
					break;
				case DefectManagement.On:
					defMan = Net.Enums.DefectManagement.On;
					break;
			}
			
			return defMan;
		}

		/// <summary>
		/// Does the reverse translation. A native value with no case stays Undefined because of the
		/// initial assignment.
		/// </summary>
		private DefectManagement MapToDefectManagement(Net.Enums.DefectManagement defectManagement)
		{
			DefectManagement defMan = DefectManagement.Undefined;

			switch (defectManagement)
			{
				case Net.Enums.DefectManagement.Undefined:
					defMan = DefectManagement.Undefined;
					break;
				case Net.Enums.DefectManagement.Off:
					defMan = DefectManagement.Off;
					break;
				case Net.Enums.DefectManagement.On:
					defMan = DefectManagement.On;
					break;
			}
			
			return defMan;
		}

		/// <summary>
		/// Starts from Internal, so any native code without a case comes out as Internal rather
		/// than throwing.
		/// </summary>
		static private ExecutionError MapExecutionError(Net.Enums.ExecutionError executionError)
		{
			ExecutionError errorCode = ExecutionError.Internal;

			switch (executionError)
			{
				case Net.Enums.ExecutionError.NoError:
					errorCode = ExecutionError.NoError;
					break;
				case Net.Enums.ExecutionError.NoMemory:
					errorCode = ExecutionError.NoMemory;
					break;
				case Net.Enums.ExecutionError.Syntax:
					errorCode = ExecutionError.Syntax;
					break;
				case Net.Enums.ExecutionError.CannotCreateProjectFile:
					errorCode = ExecutionError.CannotCreateProjectFile;
					break;
				case Net.Enums.ExecutionError.ProjectNotFound:
					errorCode = ExecutionError.ProjectNotFound;
					break;
				case Net.Enums.ExecutionError.IncompatibleProject:
					errorCode = ExecutionError.IncompatibleProject;
					break;
				case Net.Enums.ExecutionError.InputError:
					errorCode = ExecutionError.InputError;
					break;
				case Net.Enums.ExecutionError.InvalidNamesDLevel:
					errorCode = ExecutionError.InvalidNamesDLevel;
					break;
				case Net.Enums.ExecutionError.ExceedingCDSpace:
					errorCode = ExecutionError.ExceedingCDSpace;
					break;
				case Net.Enums.ExecutionError.WriteError:
					errorCode = ExecutionError.WriteError;
					break;
				case Net.Enums.ExecutionError.CompareDiff:
					errorCode = ExecutionError.CompareDiff;
					break;
				case Net.Enums.ExecutionError.PjlFileCorrupt:
					errorCode = ExecutionError.PjlFileCorrupt;
					break;
				case Net.Enums.ExecutionError.NoHDSpace:
					errorCode = ExecutionError.NoHDSpace;
					break;
				case Net.Enums.ExecutionError.IrrecoverableWriteError:
					errorCode = ExecutionError.IrrecoverableWriteError;
					break;
				case Net.Enums.ExecutionError.IOError:
					errorCode = ExecutionError.IOError;
					break;
				case Net.Enums.ExecutionError.JBXFailure:
					errorCode = ExecutionError.JBXFailure;
					break;
				case Net.Enums.ExecutionError.Cancelled:
					errorCode = ExecutionError.Cancelled;
					break;
				case Net.Enums.ExecutionError.Internal:
					errorCode = ExecutionError.Internal;
					break;
				case Net.Enums.ExecutionError.SlotEmpty:
					errorCode = ExecutionError.SlotEmpty;
					break;
				case Net.Enums.ExecutionError.SlotFull:
					errorCode = ExecutionError.SlotFull;
					break;
				case Net.Enums.ExecutionError.Done:
					errorCode = ExecutionError.Done;
					break;
				case Net.Enums.ExecutionError.NotFound:
					errorCode = ExecutionError.NotFound;
					break;
				case Net.Enums.ExecutionError.AccessDenied:
					errorCode = ExecutionError.AccessDenied;
					break;
				case Net.Enums.ExecutionError.BadJob:
					errorCode = ExecutionError.BadJob;
					break;
				case Net.Enums.ExecutionError.Returned:
					errorCode = ExecutionError.Returned;
					break;
				// This is the one pair whose names differ: native NotLiecensed maps to public
				// NotLicensed, and MapToExecutionError pairs them the other way.
				case Net.Enums.ExecutionError.NotLiecensed:
					errorCode = ExecutionError.NotLicensed;
					break;
				case Net.Enums.ExecutionError.FormatError:
					errorCode = ExecutionError.FormatError;
					break;
				case Net.Enums.ExecutionError.UnsupportedMediaType:
					errorCode = ExecutionError.UnsupportedMediaType;
					break;
				case Net.Enums.ExecutionError.ConnectionError:
					errorCode = ExecutionError.ConnectionError;
					break;
				case Net.Enums.ExecutionError.NoSuitableServer:
					errorCode = ExecutionError.NoSuitableServer;
					break;
			}

			return errorCode;
		}

		/// <summary>
		/// Does the reverse of MapExecutionError case for case, and also falls back to native
		/// Internal for any value without a case.
		/// </summary>
		static private Net.Enums.ExecutionError MapToExecutionError(ExecutionError executionError)
		{
			// e.g. used for set status
			Net.Enums.ExecutionError errorCode = Net.Enums.ExecutionError.Internal;

			switch (executionError)
			{
				case ExecutionError.NoError:
					errorCode = Net.Enums.ExecutionError.NoError;
					break;
				case ExecutionError.NoMemory:
					errorCode = Net.Enums.ExecutionError.NoMemory;
					break;
				case ExecutionError.Syntax:
					errorCode = Net.Enums.ExecutionError.Syntax;
					break;
				case ExecutionError.CannotCreateProjectFile:
					errorCode = Net.Enums.ExecutionError.CannotCreateProjectFile;
					break;
				case ExecutionError.ProjectNotFound:
					errorCode = Net.Enums.ExecutionError.ProjectNotFound;
					break;
				case ExecutionError.IncompatibleProject:
					errorCode = Net.Enums.ExecutionError.IncompatibleProject;
					break;
				case ExecutionError.InputError:
					errorCode = Net.Enums.ExecutionError.InputError;
					break;
				case ExecutionError.InvalidNamesDLevel:
					errorCode = Net.Enums.ExecutionError.InvalidNamesDLevel;
					break;
				case ExecutionError.ExceedingCDSpace:
					errorCode = Net.Enums.ExecutionError.ExceedingCDSpace;
					break;
				case ExecutionError.WriteError:
					errorCode = Net.Enums.ExecutionError.WriteError;
					break;
				case ExecutionError.CompareDiff:
					errorCode = Net.Enums.ExecutionError.CompareDiff;
					break;
				case ExecutionError.PjlFileCorrupt:
					errorCode = Net.Enums.ExecutionError.PjlFileCorrupt;
					break;
				case ExecutionError.NoHDSpace:
					errorCode = Net.Enums.ExecutionError.NoHDSpace;
					break;
				case ExecutionError.IrrecoverableWriteError:
					errorCode = Net.Enums.ExecutionError.IrrecoverableWriteError;
					break;
				case ExecutionError.IOError:
					errorCode = Net.Enums.ExecutionError.IOError;
					break;
				case ExecutionError.JBXFailure:
					errorCode = Net.Enums.ExecutionError.JBXFailure;
					break;
				case ExecutionError.Cancelled:
					errorCode = Net.Enums.ExecutionError.Cancelled;
					break;
				case ExecutionError.Internal:
					errorCode = Net.Enums.ExecutionError.Internal;
					break;
				case ExecutionError.SlotEmpty:
					errorCode = Net.Enums.ExecutionError.SlotEmpty;
					break;
				case ExecutionError.SlotFull:
					errorCode = Net.Enums.ExecutionError.SlotFull;
					break;
				case ExecutionError.Done:
					errorCode = Net.Enums.ExecutionError.Done;
					break;
				case ExecutionError.NotFound:
					errorCode = Net.Enums.ExecutionError.NotFound;
					break;
				case ExecutionError.AccessDenied:
					errorCode = Net.Enums.ExecutionError.AccessDenied;
					break;
				case ExecutionError.BadJob:
					errorCode = Net.Enums.ExecutionError.BadJob;
					break;
				case ExecutionError.Returned:
					errorCode = Net.Enums.ExecutionError.Returned;
					break;
				case ExecutionError.NotLicensed:
					errorCode = Net.Enums.ExecutionError.NotLiecensed;
					break;
				case ExecutionError.FormatError:
					errorCode = Net.Enums.ExecutionError.FormatError;
					break;
				case ExecutionError.UnsupportedMediaType:
					errorCode = Net.Enums.ExecutionError.UnsupportedMediaType;
					break;
				case ExecutionError.ConnectionError:
					errorCode = Net.Enums.ExecutionError.ConnectionError;
					break;
				case ExecutionError.NoSuitableServer:
					errorCode = Net.Enums.ExecutionError.NoSuitableServer;
					break;
			}

			return errorCode;
		}

		/// <summary>
		/// Internal static, so other classes in the assembly can translate states too. A native
		/// state with no case yields Virginal.
		/// </summary>
		internal static JobStatus MapJobStatus(Net.Enums.JobState jobState)
		{
			JobStatus jobStatus = JobStatus.Virginal;
			
			switch (jobState)
			{
				case Net.Enums.JobState.Virginal:
					jobStatus = JobStatus.Virginal;
					break;
				case Net.Enums.JobState.Finished:
					jobStatus = JobStatus.Finished;
					break;
				case Net.Enums.JobState.Stopped:
					jobStatus = JobStatus.Stopped;
					break;
				case Net.Enums.JobState.Failed:
					jobStatus = JobStatus.Failed;
					break;
				case Net.Enums.JobState.Standby:
					jobStatus = JobStatus.Standby;
					break;
				case Net.Enums.JobState.FormatInPreparation:
					jobStatus = JobStatus.FormatInPreparation;
					break;
				case Net.Enums.JobState.FormatInProgress:
					jobStatus = JobStatus.FormatInProgress;
					break;
				case Net.Enums.JobState.FormatComplete:
					jobStatus = JobStatus.FormatComplete;
					break;
				case Net.Enums.JobState.RecordingInProgress:
					jobStatus = JobStatus.RecordingInProgress;
					break;
				case Net.Enums.JobState.CleanUp:
					jobStatus = JobStatus.CleanUp;
					break;
				case Net.Enums.JobState.CleanUpFailed:
					jobStatus = JobStatus.CleanUpFailed;
					break;
				case Net.Enums.JobState.CleanUpAborting:
					jobStatus = JobStatus.CleanUpAborting;
					break;
				case Net.Enums.JobState.CleanUpStopping:
					jobStatus = JobStatus.CleanUpStopping;
					break;
				case Net.Enums.JobState.FormatAborting:
					jobStatus = JobStatus.FormatAborting;
					break;
				case Net.Enums.JobState.FormatStopping:
					jobStatus = JobStatus.FormatStopping;
					break;
				case Net.Enums.JobState.RecordingAborting:
					jobStatus = JobStatus.RecordingAborting;
					break;
				case Net.Enums.JobState.RecordingStopping:
					jobStatus = JobStatus.RecordingStopping;
					break;
			}

			return jobStatus;
		}

		/// <summary>
		/// An overload chosen by parameter type. Its cases are listed in a different order, but
		/// each listed status maps to the native state with the same name, and any other status
		/// yields Virginal.
		/// </summary>
		internal static Net.Enums.JobState MapJobStatus(JobStatus status)
		{
			Net.Enums.JobState state = Net.Enums.JobState.Virginal;

			switch (status)
			{
				case JobStatus.Virginal:
					state = Net.Enums.JobState.Virginal;
					break;
				case JobStatus.Finished:
					state = Net.Enums.JobState.Finished;
					break;
				case JobStatus.Failed:
					state = Net.Enums.JobState.Failed;
					break;
				case JobStatus.Standby:
					state = Net.Enums.JobState.Standby;
					break;
				case JobStatus.FormatInPreparation:
					state = Net.Enums.JobState.FormatInPreparation;
					break;
				case JobStatus.FormatInProgress:
					state = Net.Enums.JobState.FormatInProgress;
					break;
				case JobStatus.FormatComplete:
					state = Net.Enums.JobState.FormatComplete;
					break;
				case JobStatus.RecordingInProgress:
					state = Net.Enums.JobState.RecordingInProgress;
					break;
				case JobStatus.CleanUp:
					state = Net.Enums.JobState.CleanUp;
					break;
				case JobStatus.CleanUpFailed:
					state = Net.Enums.JobState.CleanUpFailed;
					break;
				case JobStatus.Stopped:
					state = Net.Enums.JobState.Stopped;
					break;
				case JobStatus.CleanUpAborting:
					state = Net.Enums.JobState.CleanUpAborting;
					break;
				case JobStatus.CleanUpStopping:
					state = Net.Enums.JobState.CleanUpStopping;
					break;
				case JobStatus.FormatAborting:
					state = Net.Enums.JobState.FormatAborting;
					break;
				case JobStatus.FormatStopping:
					state = Net.Enums.JobState.FormatStopping;
					break;
				case JobStatus.RecordingAborting:
					state = Net.Enums.JobState.RecordingAborting;
					break;
				case JobStatus.RecordingStopping:
					state = Net.Enums.JobState.RecordingStopping;
					break;
			}

			return state;
		}

		/// <summary>
		/// A many-to-one translation. Invalid and any value without a case give Unknown, Toc gives
		/// Image, Publisher gives Data, and both copy variants give Copy.
		/// </summary>
		static private JobType MapJobType(Net.Enums.JobType jobType)
		{
			JobType type = JobType.Unknown;
			
			switch (jobType)
			{
				case Net.Enums.JobType.Invalid:
					type = JobType.Unknown;
					break;
				case Net.Enums.JobType.Print:
					type = JobType.Print;
					break;
				case Net.Enums.JobType.Toc:
					type = JobType.Image;
					break;
				case Net.Enums.JobType.Sdk:
					type = JobType.Sdk;
					break;
				case Net.Enums.JobType.DDP:
					type = JobType.DDP;
					break;
				case Net.Enums.JobType.Publisher:
					type = JobType.Data;
					break;
				// Both copy kinds fall through to one public value, so reading cannot tell Copy
				// and CopyDisc apart.
				case Net.Enums.JobType.CopyDisc:
				case Net.Enums.JobType.Copy:
					type = JobType.Copy;
					break;
				case Net.Enums.JobType.Audio:
					type = JobType.Audio;
					break;
				case Net.Enums.JobType.Project:
					type = JobType.Project;
					break;
				case Net.Enums.JobType.QualityCheck:
					type = JobType.QualityCheck;
					break;
			}

			return type;
		}

		/// <summary>
		/// Several public types collapse into native Publisher. Unknown and any value without a
		/// case give Invalid, and Copy is stored as CopyDisc rather than Copy.
		/// </summary>
		static private Net.Enums.JobType MapFromJobType(JobType jobType)
		{
			Net.Enums.JobType netIfaceJobType = Net.Enums.JobType.Invalid;

			switch (jobType)
			{
				case JobType.Unknown:
					netIfaceJobType = Net.Enums.JobType.Invalid;
					break;
				case JobType.Data:
					netIfaceJobType = Net.Enums.JobType.Publisher;
					break;
				case JobType.Audio:
					netIfaceJobType = Net.Enums.JobType.Publisher;
					break;
				case JobType.Video:
					netIfaceJobType = Net.Enums.JobType.Publisher;
					break;
				case JobType.Copy:
					netIfaceJobType = Net.Enums.JobType.CopyDisc;
					break;
				case JobType.Image:
					netIfaceJobType = Net.Enums.JobType.Publisher;
					break;
				case JobType.Print:
					netIfaceJobType = Net.Enums.JobType.Print;
					break;
				case JobType.QualityCheck:
					netIfaceJobType = Net.Enums.JobType.QualityCheck;
					break;
				case JobType.Publisher:
					netIfaceJobType = Net.Enums.JobType.Publisher;
					break;
				case JobType.Sdk:
					netIfaceJobType = Net.Enums.JobType.Sdk;
					break;
				case JobType.Project:
					netIfaceJobType = Net.Enums.JobType.Project;
					break;
				case JobType.DDP:
					netIfaceJobType = Net.Enums.JobType.DDP;
					break;
			}

			return netIfaceJobType;
		}

		/// <summary>
		/// Returns true if an image file is just a temporary (e.g. from copy job's image file).
		/// </summary>
		public bool IsTemporaryImage
		{
			get
			{
				// A read-only pass-through of the native flag.
				return _job.IsImageFileTemporary;
			}
		}

		/// <summary>
		/// Returns true if an PJL file is just a temporary (e.g. from SDK-Jobs).
		/// </summary>
		public bool IsTemporaryPrintFile
		{
			get
			{
				// A read-only pass-through of the native flag for the print file.
				return _job.IsPrintFileTemporary;
			}
		}

		/// <summary>
		/// Returns true if an image file is just a temporary (e.g. from DAT job's image file).
		/// </summary>
		public bool IsTemporaryDatFile
		{
			get
			{
				// A read-only pass-through of the native flag for the DAT file.
				return _job.IsDatFileTemporary;
			}
		}

		/// <summary>
		/// Starts from SdkVersion1, so a native version other than the two named ones reads as
		/// SdkVersion1.
		/// </summary>
		static private SdkVersion MapFromSdkVersion(Net.Enums.SdkVersion ver)
		{
			SdkVersion version = SdkVersion.SdkVersion1;

			switch (ver)
			{
				case Net.Enums.SdkVersion.SdkVersion1:
					version = SdkVersion.SdkVersion1;
					break;
				case Net.Enums.SdkVersion.SdkVersion2:
					version = SdkVersion.SdkVersion2;
					break;
			}

			return version;
		}

		/// <summary>
		/// Does the reverse translation, also falling back to native SdkVersion1.
		/// </summary>
		static private Net.Enums.SdkVersion MapToSdkVersion(SdkVersion ver)
		{
			Net.Enums.SdkVersion version = Net.Enums.SdkVersion.SdkVersion1;

			switch (ver)
			{
				case SdkVersion.SdkVersion1:
					version = Net.Enums.SdkVersion.SdkVersion1;
					break;
				case SdkVersion.SdkVersion2:
					version = Net.Enums.SdkVersion.SdkVersion2;
					break;
			}

			return version;
		}

		/// <summary>
		/// The explicit default branch and the initial value both give New, so an unlisted native
		/// progress reads as New.
		/// </summary>
		static private Progress MapFromProgress(Net.Enums.Progress prog)
		{
			Progress progress = Progress.New;

			switch (prog)
			{
				case Net.Enums.Progress.New:
					progress = Progress.New;
					break;
				case Net.Enums.Progress.JobCreated:
					progress = Progress.Created;
					break;
				case Net.Enums.Progress.CreatingImage:
					progress = Progress.CreatingImage;
					break;
				case Net.Enums.Progress.CdImgCreated:
					progress = Progress.CdImageCreated;
					break;
				case Net.Enums.Progress.JobInProgress:
					progress = Progress.JobInProgress;
					break;
				case Net.Enums.Progress.JobRecording:
					progress = Progress.JobRecording;
					break;
				case Net.Enums.Progress.JobVerifying:
					progress = Progress.JobVerifying;
					break;
				case Net.Enums.Progress.JobPrinting:
					progress = Progress.JobPrinting;
					break;
				case Net.Enums.Progress.Done:
					progress = Progress.Done;
					break;
				default:
					progress = Progress.New;
					break;
			}

			return progress;
		}

		/// <summary>
		/// Does the reverse translation: Created is written as JobCreated, CdImageCreated as
		/// CdImgCreated, and an unlisted value as New.
		/// </summary>
		static private Net.Enums.Progress MapToProgress(Progress prog)
		{
			Net.Enums.Progress progress = Net.Enums.Progress.New;

			switch (prog)
			{
				case Progress.New:
					progress = Net.Enums.Progress.New;
					break;
				case Progress.Created:
					progress = Net.Enums.Progress.JobCreated;
					break;
				case Progress.CreatingImage:
					progress = Net.Enums.Progress.CreatingImage;
					break;
				case Progress.CdImageCreated:
					progress = Net.Enums.Progress.CdImgCreated;
					break;
				case Progress.JobInProgress:
					progress = Net.Enums.Progress.JobInProgress;
					break;
				case Progress.JobRecording:
					progress = Net.Enums.Progress.JobRecording;
					break;
				case Progress.JobVerifying:
					progress = Net.Enums.Progress.JobVerifying;
					break;
				case Progress.JobPrinting:
					progress = Net.Enums.Progress.JobPrinting;
					break;
				case Progress.Done:
					progress = Net.Enums.Progress.Done;
					break;
				default:
					progress = Net.Enums.Progress.New;
					break;
			}

			return progress;
		}

		/// <summary>
		/// Matches by name across the three spare types. Anything else stays Unlimited.
		/// </summary>
		private static SpareType MapSpareType(Net.Enums.SpareType spareType)
		{
			SpareType lSpareType = SpareType.Unlimited;

			switch (spareType)
			{
				case Net.Enums.SpareType.Unlimited:
					lSpareType = SpareType.Unlimited;
					break;
				case Net.Enums.SpareType.Limited:
					lSpareType = SpareType.Limited;
					break;
				case Net.Enums.SpareType.Fixed:
					lSpareType = SpareType.Fixed;
					break;
			}
				
			return lSpareType;
		}
		/// <summary>
		/// Does the reverse translation, with the same Unlimited fallback for values that have no
		/// case.
		/// </summary>
		private static Net.Enums.SpareType MapFromSpareType(SpareType spareType)
		{
			Net.Enums.SpareType lSpareType = Net.Enums.SpareType.Unlimited;

			switch (spareType)
			{
				case SpareType.Unlimited:
					lSpareType = Net.Enums.SpareType.Unlimited;
					break;
				case SpareType.Limited:
					lSpareType = Net.Enums.SpareType.Limited;
					break;
				case SpareType.Fixed:
					lSpareType = Net.Enums.SpareType.Fixed;
					break;
			}
				
			return lSpareType;
		}

		#endregion
	}
}

/*
 * Chooses production units for a cluster job and divides multi-copy jobs among them.
 * GetSuitableTargetUnits asks each unit in the shared UnitManager to check the job. It keeps the
 * units whose forecast and wait states pass, then orders them with
 * SortByEstimatedProductionEndTime so units expected to finish soonest come first. SplitJob
 * receives a unit array and estimates the job on its first unit. When that estimate exceeds the
 * configured minimum time, it spreads the copies over the leading units with consecutive serial
 * number ranges. ServerProductionUnit pairs a unit with its check result and produced-media count
 * so the sort can compare them.
 */
using PoINT.Net;
using PoINT.Net.Enums;
using JobId = PoINT.Net.Job.JobId;
using System.Collections.Generic;
using System;
using ClusterInterfaces;
using PoINT.ClusterSvc.Core;

namespace PoINT.ClusterSvc
{
    /// <summary>
    /// Holds only the UnitManager passed at construction, so each call queries the units afresh and
    /// results reflect their state at call time.
    /// </summary>
    class SimpleJobSplitter : IClusterJobSplitter
    {
        private UnitManager unitManager;

        #region Interface IClusterJobSplitter

        public SimpleJobSplitter(UnitManager managerUnits)
        {
            unitManager = managerUnits;
        }

        /// <summary>
        /// Checks a ServerJob built from the cluster job, whose Job gets a JobId made from the
        /// original Id and 0. Messages also go to the job's log file, and units with errors are
        /// accepted. Any exception, including one from building the ServerJob, yields an empty
        /// array instead of propagating.
        /// </summary>
        IProductionUnit[] IClusterJobSplitter.GetSuitableTargetUnits(ClusterJob clusterJob)
        {
            try
            {
                ServerJob serverJob1 = new ServerJob(clusterJob.Job);
                serverJob1.Job.Id = new JobId(clusterJob.Job.Id, 0);
                return GetSuitableTargetUnits(serverJob1.Job, clusterJob.DataLength, clusterJob.LogFile, true);
            }
            catch
            {
                return new List<IProductionUnit>().ToArray();
            }
        }

        /// <summary>
        /// Same check without a log file, with includeUnitsWithError passed through; unlike the
        /// ClusterJob overload, exceptions from building the ServerJob reach the caller.
        /// </summary>
        IProductionUnit[] IClusterJobSplitter.GetSuitableTargetUnits(ServerJob job, long dataLength, bool includeUnitsWithError)
        {
            ServerJob serverJob1 = new ServerJob(job.Job);
            serverJob1.Job.Id = new JobId(job.Job.Id, 0);
            return GetSuitableTargetUnits(serverJob1.Job, dataLength, null, includeUnitsWithError);
        }

        /// <summary>
        /// Returns the units able to take the job, sorted by estimated end time, and skips a unit
        /// whose CheckJob throws. The outer loop runs once unless sorting throws. In that case both
        /// lists are cleared and every unit is checked again, repeating until a sort succeeds.
        /// </summary>
        private IProductionUnit[] GetSuitableTargetUnits(Job job, long dataLength, string LogFileName, bool includeUnitsWithError)
        {
            bool bCheckDone = true;
            List<IProductionUnit> lSuitableUnits = new List<IProductionUnit>();
            List<ServerProductionUnit> lUnitsToBeChecked = new List<ServerProductionUnit>();

            // The message goes to the job's own log only when a file name is given, and to the
            // general log in every case.
            if (LogFileName != null)
            {
                ClusterInterfaces.Reporting.LogMessage(this, LogFileName, LogType.Info, LogLevel.Normal,
                    LogMessageID.AssigningJobToUnit, job.NumCopies);
            }
            ClusterInterfaces.Reporting.LogMessage(this, LogType.Info, LogLevel.Normal,
                LogMessageID.AssigningJobToUnit, job.NumCopies);

            while (bCheckDone)
            {
                bCheckDone = false;

                lSuitableUnits.Clear();
                lUnitsToBeChecked.Clear();
                JobCheckResult checkResult;
                bool bSureThatFits;

                foreach (ServerProductionUnit unit in unitManager.Units)
                {
                    try
                    {
                        checkResult = unit.Unit.CheckJob(job, dataLength);
                        bSureThatFits = false;


                        if (LogFileName != null)
                        {
                            // StartTime is an offset after file-time zero, not an absolute time.
                            // Subtracting FromFileTimeUtc(0) turns it into a TimeSpan that is
                            // added to now; for example, a StartTime 90 seconds past file-time
                            // zero is logged as now plus 90 seconds.
                            ClusterInterfaces.Reporting.LogMessage(this, LogFileName, LogType.Info, LogLevel.Normal,
                                LogMessageID.EstimatedExecutionTime,
                                unit.ServerInfo.ServerName,
                                DateTime.Now + (checkResult.StartTime - DateTime.FromFileTimeUtc(0)), checkResult.EstimatedTimeInSeconds,
                                checkResult.Forecast, unit.ProducedMedia);
                        }

                        ClusterInterfaces.Reporting.LogMessage(this, LogType.Info, LogLevel.Normal,
                                LogMessageID.EstimatedExecutionTime,
                                unit.ServerInfo.ServerName,
                                DateTime.Now + (checkResult.StartTime - DateTime.FromFileTimeUtc(0)), checkResult.EstimatedTimeInSeconds,
                                checkResult.Forecast, unit.ProducedMedia);

                        // NoError passes unless errors are excluded and a wait state asks for an
                        // intervention. The four listed resource forecasts pass only when
                        // includeUnitsWithError is set, and any other forecast never passes.
                        switch (checkResult.Forecast)
                        {
                            case JobForecast.NoError:
                                {
                                    bSureThatFits = true;
                                    if (checkResult.WaitState.Length > 0 && !includeUnitsWithError)
                                    {
                                        foreach (WaitState state in checkResult.WaitState)
                                        {
                                            if (state.RequestCode != OIRequestCode.NoInterventionRequired)
                                            {
                                                // A state is tolerated only when both parts hold:
                                                // RejectBinFull on any other bin, or bin 32 with
                                                // another request, rejects the unit.
                                                if (state.RequestCode != OIRequestCode.RejectBinFull || state.BinNumber != 32 /*recycle*/)
                                                {
                                                    bSureThatFits = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case JobForecast.OutOfMedia:
                            case JobForecast.OutOfPrinterInk:
                            case JobForecast.OutputBinFull:
                            case JobForecast.RejectBinFull:
                                {
                                    if (includeUnitsWithError)
                                    {
                                        bSureThatFits = true;
                                    }
                                }
                                break;
                        }

                        if (bSureThatFits)
                        {
                            // The new instance rebases StartTime to an absolute time, which the
                            // comparer relies on to compare units.
                            lUnitsToBeChecked.Add(new ServerProductionUnit(unit, checkResult));
                        }
                    }
                    catch
                    {
                    }
                }

                try
                {
                    lUnitsToBeChecked.Sort(new SortByEstimatedProductionEndTime());

                    foreach (var unitToBeChecked in lUnitsToBeChecked)
                    {
                        lSuitableUnits.Add(unitToBeChecked.Unit);
                    }
                }
                catch
                {
                    // Setting the flag restarts the outer loop, which calls CheckJob again on each
                    // unit.
                    bCheckDone = true;
                }
            }

            // An empty array means no unit passed the checks.
            return lSuitableUnits.ToArray();
        }

        /// <summary>
        /// Fills partialJobs with several parts when splitting pays off, or else with one part
        /// holding the whole job on availableUnits[0]. The job is splittable only with more than
        /// one copy and its Splittable flag set. Any exception during splitting falls back to the
        /// single part.
        /// </summary>
        void IClusterJobSplitter.SplitJob(ClusterJob clusterJob, IProductionUnit[] availableUnits, ClusterParameters param, out ServerJob[] partialJobs)
        {
            // Minutes from the parameters converted to seconds; for example, 10 minutes gives 600.
            int nMinProducingTimeInSeconds = param.MinimalExecutionTimeInMinutes * 60;
            bool bSplittable = clusterJob.Job.NumCopies > 1 ? clusterJob.Splittable : false;
            partialJobs = null;

            if (bSplittable == true)
            {
                try
                {
                    ServerJob serverJob = new ServerJob(clusterJob.Job);
                    serverJob.Job.Id = new JobId(clusterJob.Job.Id, 0);

                    // Only the first unit is asked for an estimate, and its per-copy time is
                    // applied to all parts.
                    JobCheckResult checkResult = availableUnits[0].CheckJob(serverJob.Job, clusterJob.DataLength);

                    // If the estimated time is greater than the minimal execution time - the job becomes splittable

                    if (checkResult.EstimatedTimeInSeconds > nMinProducingTimeInSeconds)
                    {
                        //  How long does it take to produce one copy
                        double unitEstimatedTimeInSeconds = (double)checkResult.EstimatedTimeInSeconds / clusterJob.Job.NumCopies;
                        //  In how many parts should the job be split if we want the jobs not longer than the minimal execution time
                        int jobpartsByEstimation = (int)Math.Round(clusterJob.Job.NumCopies / (nMinProducingTimeInSeconds / unitEstimatedTimeInSeconds));

                        // Example: 100 copies estimated at 3600 s take 36 s each, and with a 600 s
                        // minimum a part holds about 16.7 copies. Round(100 / 16.7) gives 6 parts,
                        // which is then capped at the number of units and at the number of copies.
                        if (jobpartsByEstimation > availableUnits.Length)
                        {
                            jobpartsByEstimation = availableUnits.Length;
                        }

                        if (jobpartsByEstimation > clusterJob.Job.NumCopies)
                        {
                            jobpartsByEstimation = clusterJob.Job.NumCopies;
                        }

                        partialJobs = new ServerJob[jobpartsByEstimation];

                        // Serial numbers are handed out consecutively from the job's start values,
                        // so the parts together cover the same range as the whole job.
                        int restCopies = clusterJob.Job.NumCopies;
                        uint nStartSerialNr = clusterJob.Job.PrintJob.StartSerialNumber;
                        ulong nLEStartSerialNumber = clusterJob.Job.PrintJob.LEStartSerialNumber;

                        for (int i = 0; i < jobpartsByEstimation; i++)
                        {
                            // Takes the ceiling of the remaining copies over the remaining parts,
                            // so earlier parts absorb the surplus. Example: 10 copies in 3 parts
                            // give 4, 3 and 3, and with serial start S the parts start at S, S+4
                            // and S+7.
                            int copiesForPartialJobs = restCopies / (jobpartsByEstimation - i);

                            if ((restCopies % (jobpartsByEstimation - i)) != 0)
                            {
                                copiesForPartialJobs++;
                            }

                            partialJobs[i] = new ServerJob(clusterJob.Job);
                            // Part i goes to the i-th unit in the order the array was given.
                            partialJobs[i].Unit = availableUnits[i];
                            partialJobs[i].Job.NumCopies = copiesForPartialJobs;
                            restCopies -= copiesForPartialJobs;

                            if (clusterJob.UsesSerialNumber == true)
                            {
                                // LE serial numbers are assigned here only when the running start
                                // value differs from UInt32.MaxValue.
                                if (nLEStartSerialNumber != UInt32.MaxValue)
                                {
                                    partialJobs[i].Job.PrintJob.LEStartSerialNumber = nLEStartSerialNumber;
                                    nLEStartSerialNumber += (ulong)copiesForPartialJobs;
                                }

                                // StartSerialNumber is set per part only when the job increments
                                // serial numbers.
                                if (clusterJob.Job.PrintJob.IncrementSerialNumber)
                                {
                                    partialJobs[i].Job.PrintJob.StartSerialNumber = nStartSerialNr;
                                    nStartSerialNr += (uint)copiesForPartialJobs;
                                }
                            }

                            // Stops once every copy has been placed.
                            if (restCopies == 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A job whose estimate does not exceed the minimal execution time stays
                        // whole.
                        bSplittable = false;
                    }
                }
                catch
                {
                    bSplittable = false;
                }
            }

            if (bSplittable == false)
            {
                partialJobs = new ServerJob[1];
                partialJobs[0] = new ServerJob(clusterJob.Job);
                partialJobs[0].Unit = availableUnits[0];
                clusterJob.Splitted = false;
            }

            // Splitted becomes true only for more than one part; a split that yields a single part
            // leaves the flag as it was.
            if (partialJobs.Length > 1)
            {
                clusterJob.Splitted = true;
            }
        }

        #endregion Interface IClusterJobSplitter

        #region Private Interna

        /// <summary>
        /// Orders units by estimated production end, meaning start time plus estimated duration.
        /// Units forecasting NoError sort before all others, and within each group the earlier end
        /// comes first. Equal ends fall back to fewer produced media.
        /// </summary>
        public class SortByEstimatedProductionEndTime : IComparer<ServerProductionUnit>
        {
            public SortByEstimatedProductionEndTime()
            {
            }

            #region IComparer<ServerProductionUnit> Members

            int IComparer<ServerProductionUnit>.Compare(ServerProductionUnit x, ServerProductionUnit y)
            {
                int nRes = 0;
                DateTime startTimeX = x.EstimatedResult.StartTime;
                DateTime startTimeY = y.EstimatedResult.StartTime;
                double times = (startTimeX - startTimeY).TotalSeconds;

                // jobs can be started simultaniously
                if (Math.Abs(times) <= 5)
                {
                    // Example: X starts at 10:00:00 for 60 s and Y at 10:00:03 for 50 s. Y is
                    // moved to 10:00:00, ends at 10:00:50, and sorts before X, which ends at
                    // 10:01:00.
                    startTimeY = startTimeX;
                }

                startTimeX = startTimeX.AddSeconds(x.EstimatedResult.EstimatedTimeInSeconds);
                startTimeY = startTimeY.AddSeconds(y.EstimatedResult.EstimatedTimeInSeconds);


                switch (x.EstimatedResult.Forecast)
                {
                    case JobForecast.NoError:
                        if (y.EstimatedResult.Forecast == JobForecast.NoError)
                        {
                            nRes = startTimeX.CompareTo(startTimeY);
                        }
                        else
                        {
                            nRes = -1;
                        }
                        break;
                    default:
                        if (y.EstimatedResult.Forecast == JobForecast.NoError)
                        {
                            nRes = 1;
                        }
                        else
                        {
                            nRes = startTimeX.CompareTo(startTimeY);
                        }
                        break;
                }

                // If producing times are about the same choose the unit with the least produced media
                if (nRes == 0)
                {
                    // Ascending order, so a unit with fewer produced media sorts first.
                    nRes = x.ProducedMedia.CompareTo(y.ProducedMedia);
                }

                return nRes;
            }

            #endregion IComparer<ServerProductionUnit> Members
        }

        #endregion Private Interna

    }

    /// <summary>
    /// Pairs a production unit with a job check result and its produced-media count; instances are
    /// compared by SortByEstimatedProductionEndTime.
    /// </summary>
    class ServerProductionUnit
    {
        #region Internal data

        private IProductionUnit unit;
        private JobCheckResult estimatedResult;
        private int numProducedMedia;
        private ServerInfo serverInfo;

        #endregion Internal data

        #region Contructors

        /// <summary>
        /// Wraps a unit before any check: builds a new ServerInfo from the unit's ServerInfo and
        /// leaves the check result and media count unset.
        /// </summary>
        public ServerProductionUnit(IProductionUnit prodUnit)
        {
            unit = prodUnit;
            serverInfo = new ServerInfo(prodUnit.ServerInfo);
        }

        /// <summary>
        /// Takes the unit and media count from srvUnit and rebuilds the result with StartTime
        /// changed from an offset after file-time zero to now plus that offset. This constructor
        /// does not assign serverInfo.
        /// </summary>
        public ServerProductionUnit(ServerProductionUnit srvUnit, JobCheckResult result)
        {
            unit = srvUnit.Unit;
            estimatedResult = new JobCheckResult(result.Forecast, result.EstimatedTimeInSeconds, DateTime.Now + (result.StartTime - DateTime.FromFileTimeUtc(0)), result.WaitState);
            numProducedMedia = srvUnit.ProducedMedia;
        }

        #endregion Contructors

        #region Properties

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
        /// Null for instances made with the single-argument constructor.
        /// </summary>
        public JobCheckResult EstimatedResult
        {
            get
            {
                return estimatedResult;
            }
        }

        public int ProducedMedia
        {
            get
            {
                return numProducedMedia;
            }
            set
            {
                numProducedMedia = value;
            }
        }

        public ServerInfo ServerInfo
        {
            get
            {
                return serverInfo;
            }
        }

        #endregion Properties
    }
}

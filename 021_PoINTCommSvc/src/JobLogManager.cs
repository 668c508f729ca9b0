using System;
using System.Collections.Generic;
using PoINT.LogViewer;
using PoINT.Net;
using PoINT.Tools.Logging;
using System.IO;
using LogMessage = PoINT.Net.LogMessage;

namespace PoINT.CommSvc
{
    /// <summary>
    /// Keeps, per job number, the path of that job's log file. One instance per process; all map
    /// access goes through _logLock.
    /// </summary>
    internal class JobLogManager
    {
        private static object _padLock = new object();
        private static JobLogManager _jobLogManager;        
        private Dictionary<int, string> _jobNumberLogFileMap;
        private object _logLock = new object();

        private JobLogManager()
        {
            _jobNumberLogFileMap = new System.Collections.Generic.Dictionary<int, string>();
        }


        /// <summary>
        /// Returns a reference to the JobLogManager instance.
        /// 
        /// This is the function that should be called from anywhere to retrieve
        /// a reference to the JobLogManager. It creates a new instance if needed.
        /// </summary>
        /// <returns>A reference to the JobLogManager</returns>
        static private JobLogManager GetInstance()
        {
            // The outer lock alone makes creation single; the inner lock on the same object is
            // re-entrant and adds nothing.
            lock (_padLock)
            {
                if (_jobLogManager == null)
                {
                    lock (_padLock)
                    {
                        _jobLogManager = new JobLogManager();
                    }
                }

                return _jobLogManager;
            }
        }
        /// <summary>
        /// Creates the log file for a given job if necessary.
        /// </summary>
        /// <param name="jobNumber">The job number of the job for which the log file is to be created.</param>
        static public void CreateJobLogFile(int jobNumber)
        {
            JobLogManager  jobLogManager;

            jobLogManager = JobLogManager.GetInstance();
            if (jobLogManager != null)
            {
                string filePath;

                lock (jobLogManager._logLock)
                {
                    // Calling again for a known job keeps the first path, so a job's messages stay
                    // in one file.
                    if (!jobLogManager._jobNumberLogFileMap.ContainsKey(jobNumber))
                    {
                        filePath = GetLogFilePath(jobNumber);

                        jobLogManager._jobNumberLogFileMap[jobNumber] = filePath;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the log file name for a given job.
        /// </summary>
        /// <param name="jobNumber">The job number of the job for which the file name is to be returned.</param>
        /// <returns>The file name of the given job's log file.</returns>
        static public string GetFilePath(int jobNumber)
        {
            string  filePath;
            JobLogManager jobLogManager;

            filePath = null;

            jobLogManager = JobLogManager.GetInstance();
            if (jobLogManager != null)
            {
                lock (jobLogManager._logLock)
                {
                    if (jobLogManager._jobNumberLogFileMap.ContainsKey(jobNumber))
                    {
                        filePath = jobLogManager._jobNumberLogFileMap[jobNumber];
                    }
                }
            }

            return filePath;
        }


        /// <summary>
        /// Removes the persistent log file of a given job.
        /// </summary>
        /// <param name="jobNumber">The job number of the job for which the log file will be removed.</param>
        static public void RemoveJobLogFile(int jobNumber)
        {
            JobLogManager jobLogManager;

            jobLogManager = JobLogManager.GetInstance();
            if (jobLogManager != null)
            {

                string filePath;

                lock (jobLogManager._logLock)
                {
                    // The map entry stays after the file is deleted, so a later WriteLogMessage
                    // for this job recreates the file at the same path.
                    if (jobLogManager._jobNumberLogFileMap.ContainsKey(jobNumber))
                    {
                        filePath = jobLogManager._jobNumberLogFileMap[jobNumber];

                        if (!string.IsNullOrEmpty(filePath))
                        {
                            if (File.Exists(filePath))
                            {
                                File.Delete(filePath);
                            }
                        }
                    }
                }
            }   
        }

        static public void WriteLogMessage(LogMessage logMessage)
        {
            if (logMessage != null)
            {
                JobLogManager jobLogManager;

                jobLogManager = JobLogManager.GetInstance();
                if (jobLogManager != null)
                {
                    string filePath;

                    // Creating the directory and writing happen under _logLock, so two messages
                    // for one job never write to the file at the same time.
                    lock (jobLogManager._logLock)
                    {
                        // Messages for jobs without a CreateJobLogFile call are dropped silently.
                        if (jobLogManager._jobNumberLogFileMap.ContainsKey(logMessage.JobNumber))
                        {
                            filePath = jobLogManager._jobNumberLogFileMap[logMessage.JobNumber];

                            if (!string.IsNullOrEmpty(filePath))
                            {
                                //Check if the complete path to the file is valid
                                //If not, create them
                                if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                                {
                                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                                }

                                ILogFileWriter LogFileHandler;

                                // A new writer for each message; only the file name is kept
                                // between calls.
                                LogFileHandler = new PoINT.LogViewer.LogFileHandler();
                                LogFileHandler.SetFileName(filePath);
                                LogFileHandler.WriteEntry(logMessage.Buffer);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 0, 1 and 2 map to Info, Warning and Error; any other value falls back to Info.
        /// </summary>
        static private LogType MapLogType(uint logType)
        {
            LogType type;

            type = LogType.Info;

            if (logType == 0)
            {
                type = LogType.Info;
            }
            else if (logType == 1)
            {
                type = LogType.Warning;
            }
            else if (logType == 2)
            {
                type = LogType.Error;
            }

            return type;
        }

        static private string GetLogFilePath(int jobNumber)
        {
            string  filePath;

            filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            filePath = Path.Combine(filePath, "PoINT");
            filePath = Path.Combine(filePath, "PoINT Publisher");
            filePath = Path.Combine(filePath, "Logfiles");

            string                  fileName;
            fileName = string.Empty;
            // Make sure to generate a file name that is not already assigned
            do
            {
                // The name has a resolution of one second, e.g. job 7 at 14:05:09 on 3 March 2024
                // gives "Job_7__03_03_24_14-05-09.log". The loop only checks existing files, not
                // names already in the map, so it spins until the clock moves to a free second.
                fileName = string.Format("Job_{1}__{0:dd}_{0:MM}_{0:yy}_{0:HH}-{0:mm}-{0:ss}.log", DateTime.Now, jobNumber);
            }
            while (File.Exists(Path.Combine(filePath, fileName)));

            return Path.Combine(filePath, fileName);
        }
    }
}

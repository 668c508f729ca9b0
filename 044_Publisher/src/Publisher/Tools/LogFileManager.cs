/*
 * Opens an external log viewer process, either on the application log or on a job's log. A job's
 * log is first fetched from its production unit into a new temp file. A lazily created singleton
 * maps each job viewer's process ID to its temp file path, and when such a viewer exits, the entry
 * is removed and the file deleted. Exited can be raised on another thread, so the map has its own
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Publisher.Properties;
using PoINT.DORRODOR.Net;

namespace Publisher.Tools
{
  class LogFileManager
  {
    private Dictionary<int, string> _processIDToLogFileMap;
    private static LogFileManager _logFileManager = null;
    private static object _padLock = new object();
    private static object _dictLock = new object();

    private LogFileManager()
    {
      _processIDToLogFileMap = new Dictionary<int, string>();
    }

    /// <summary>
    /// Creates the single instance on the first call, with the check and the creation both under
    /// _padLock.
    /// </summary>
    private static LogFileManager GetInstance()
    {
      lock (_padLock)
      {
        if (null == _logFileManager)
        {
          lock (_padLock)
          {
            _logFileManager = new LogFileManager();
          }
        }

        return _logFileManager;
      }

    }

    public static void ShowLogFile()
    {
      LogFileManager logFileMan = GetInstance();
      if (null != logFileMan)
      {
        logFileMan.OpenLogViewer(Reporting.LogPath, false);
      }
    }

    public static void ShowJobLog(Job job)
    {
      if (null != job)
      {
        LogFileManager logFileMan = GetInstance();
        if (null != logFileMan)
        {
          // The temp path is chosen before the log is fetched, and the viewer is opened on it even
          // when no production unit is found for the job.
          string logFilePath = GetUniqueTemporaryLogFileName(job.Id.JobNumber);
          if (false == string.IsNullOrEmpty(logFilePath))
          {
            IProductionUnit productionUnit = CommunicationClient.GetInstance().GetProductionUnitById(job);
            if (null != productionUnit)
            {
              productionUnit.GetLogFile(job, logFilePath);
            }
            logFileMan.OpenLogViewer(logFilePath, true);
          }
        }
      }
    }

    /// <summary>
    /// Loops until no file of that name exists in the temp folder. The name only changes once per
    /// second, so a clash keeps looping until the clock reaches the next second. For job 7 the name
    /// is Log_7_, then eight date digits, an underscore and six time digits.
    /// </summary>
    private static string GetUniqueTemporaryLogFileName(int jobNumber)
    {
      string tempPath = Path.GetTempPath();
      string tempFileName = string.Empty;

      do
      {
        // file name has form: 'Log_<JOBNUMBER>_DDMMYYYY_HHMMSS.log'
        tempFileName = String.Format("Log_{1}_{0:dd}{0:MM}{0:yyyy}_{0:HH}{0:mm}{0:ss}.log", DateTime.Now, jobNumber);
      }
      while (File.Exists(Path.Combine(tempPath, tempFileName)));

      return Path.Combine(tempPath, tempFileName);
    }

    private void OpenLogViewer(string logFilePath, bool addToDictionary)
    {
      if (false == string.IsNullOrEmpty(logFilePath))
      {
        // The viewer is expected at LogViewer\LogViewer.exe in the folder above the application's
        // startup folder.
        string logViewerPath = Application.StartupPath;

        // get the path one folder above
        logViewerPath = Path.GetDirectoryName(logViewerPath);
        // add folder 'LogViewer'
        logViewerPath = Path.Combine(logViewerPath, "LogViewer");
        logViewerPath = Path.Combine(logViewerPath, "LogViewer.exe");

        Process logViewer = new Process();
        logViewer.StartInfo.FileName = logViewerPath;

        // Only job logs are temp files: they get /norefresh and are tracked for deletion. The
        // application log is opened without that switch and is never deleted.
        if (addToDictionary)
        {
          // The first argument is the two-letter start of the current culture name, giving /de for
          // de-DE.
          logViewer.StartInfo.Arguments = String.Format(Program.NumberFormat,
            "/{0} \"{1}\" /norefresh",
            Program.CurrentCulture.Name.Substring(0, 2), logFilePath);
        }
        else
        {
          logViewer.StartInfo.Arguments = String.Format(Program.NumberFormat,
            "/{0} \"{1}\"",
            Program.CurrentCulture.Name.Substring(0, 2), logFilePath);
        }

        // Exited is raised only when EnableRaisingEvents is set.
        logViewer.EnableRaisingEvents = true;
        logViewer.Exited += new EventHandler(LogViewer_Exited);

        try
        {
          logViewer.Start();

          // Process.Id can only be read after Start has run.
          if (addToDictionary)
          {
            lock (_dictLock)
            {
              if (false == _processIDToLogFileMap.ContainsKey(logViewer.Id))
              {
                _processIDToLogFileMap[logViewer.Id] = logFilePath;
              }
            }
          }
        }
        catch (Exception)
        {
          // A failed start, such as a missing viewer executable, is reported instead of thrown.
          // The job's temp file is then not tracked.
          Reporting.ReportError(Resources.IDS_ERROR_OPEN_LOGVIEWER_FAILED);
        }
      }
    }

    private void LogViewer_Exited(object sender, EventArgs e)
    {
      string logFilePath = null;

      lock (_dictLock)
      {
        Process process = sender as Process;
        // Viewers opened on the application log have no entry, so logFilePath stays null for them.
        if (null != process && _processIDToLogFileMap.ContainsKey(process.Id))
        {
          // get path to temporary log file and remove the entry from the map
          logFilePath = _processIDToLogFileMap[process.Id];
          _processIDToLogFileMap.Remove(process.Id);
        }
      }

      // The file is removed after the lock is released, so the lock is not held during file I/O.
      StaticTools.SafeRemoveFile(logFilePath);
    }
  }
}

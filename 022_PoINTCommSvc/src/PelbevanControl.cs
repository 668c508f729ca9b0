/*
 * Launches the external helper PoINTBoot.exe and signals it through two named, manual-reset
 * events. StartBootApplication clears both events and starts the process if none is running.
 * ServiceStop sets the stop event and kills the process, and ServiceShutdown sets only the
 * shutdown event. Dispose kills the process and releases the process and both events.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using PoINT.Tools;

namespace PoINT.CommSvc {
    internal class PelbevanControl : IDisposable {
        private const string APP_NAME = "PoINTBoot.exe";
        private const string STOP_EVENT_NAME = @"PoINT_TEACBOOT.STOP";
        private const string SHUTDOWN_EVENT_NAME = @"PoINT_TEACBOOT.SHUTDOWN";

        /// <summary>
        /// Both events are named, so any process that opens the same name sees the Set and Reset
        /// calls made here.
        /// </summary>
        private EventWaitHandle stopEvent = null;
        private EventWaitHandle shutdownEvent = null;
        private System.Diagnostics.Process bootProcess = null;
        private System.Diagnostics.EventLog eventLog = null;

        #region Constructor
        public PelbevanControl(System.Diagnostics.EventLog eventLog) {
            this.bootProcess = null;
            this.eventLog = eventLog;
            this.stopEvent = new EventWaitHandle(false, EventResetMode.ManualReset, STOP_EVENT_NAME);
            this.shutdownEvent = new EventWaitHandle(false, EventResetMode.ManualReset, SHUTDOWN_EVENT_NAME);
        }
        #endregion

        #region StartBootApplication()
        public void StartBootApplication() {
            // A manual-reset event stays signalled, so clearing it first removes a stop or
            // shutdown signal left set by an earlier ServiceStop or ServiceShutdown.
            stopEvent.Reset();
            shutdownEvent.Reset();

            // A process that is still running is reused, so repeated calls start at most one
            // instance. An empty path from GetStartupPath makes Process.Start throw to the caller.
            if (this.bootProcess == null || this.bootProcess.HasExited == true) {
                this.bootProcess = new Process();
                this.bootProcess.StartInfo.CreateNoWindow = true;
                this.bootProcess.StartInfo.FileName = GetStartupPath();
                this.bootProcess.StartInfo.Arguments = "start";
                this.bootProcess.Start();
            }
        }
        #endregion

        #region GetStartupPath()
        private string GetStartupPath() {
            string startupPath = string.Empty;

            try {
                // Example: a StartupPath of C:\App\CommSvr gives C:\App\CDserver\PoINTBoot.exe.
                startupPath = Directory.GetParent(MainClass.StartupPath).FullName;
                startupPath = Path.Combine(startupPath, @"CDserver");
                startupPath = Path.Combine(startupPath, APP_NAME);
            } catch (System.Exception ex) {
                WriteLogEntry(string.Format("Failed to determine PoINTBoot.exe startup path. {0}", ex.Message), EventLogEntryType.Warning);
                startupPath = string.Empty;
            }

            return startupPath;
        }
        #endregion

        #region ServiceStop()
        public void ServiceStop() {
            stopEvent.Set();

            // The process is killed right after the event is set, without waiting for it to exit.
            if (this.bootProcess != null && this.bootProcess.HasExited == false)
                this.bootProcess.Kill();
        }
        #endregion

        #region ServiceShutdown()
        public void ServiceShutdown() {
            shutdownEvent.Set();
        }
        #endregion

        #region IDisposable Member
        /// <summary>
        /// The fields are set to null, so a second call does nothing. After Dispose the object
        /// cannot start the helper again, because the events are gone.
        /// </summary>
        public void Dispose() {
            if (this.bootProcess != null) {
                if (this.bootProcess.HasExited == false)
                    this.bootProcess.Kill();

                this.bootProcess.Close();
                this.bootProcess = null;
            }

            if (this.stopEvent != null) {
                this.stopEvent.Close();
                this.stopEvent = null;
            }

            if (this.shutdownEvent != null) {
                this.shutdownEvent.Close();
                this.shutdownEvent = null;
            }
        }
        #endregion

        #region WriteLogEntry()
        /// <summary>
        /// Any failure, and a null event log, is ignored, so logging never disturbs the caller.
        /// </summary>
        private void WriteLogEntry(string message, System.Diagnostics.EventLogEntryType type) {
            try {
                if (this.eventLog != null)
                    this.eventLog.WriteEntry(message, type);
            } catch (System.Exception) {
            }
        }
        #endregion
    }
}

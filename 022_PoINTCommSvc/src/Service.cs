/*
 * Hosts the communication server as the Windows service PublisherCommunicationServer. It reports
 * its own failures to the Application event log and its progress to the Reporting log file. On
 * start it writes the log header, launches the boot helper when one was created, and builds the
 * ConnectionServer. On stop it stops the helper before disposing the server, and on shutdown it
 * only signals the helper. Each step has its own try block, so a failure is logged and the
 * remaining steps still run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using PoINT.Tools.Logging;

namespace PoINT.CommSvc {
    /// <summary>
    /// Windows service host. It creates the connection server on start and disposes it on stop, and
    /// drives the PELBEVAN boot helper only when the OEM info identifies that edition.
    /// </summary>
    public class Service : System.ServiceProcess.ServiceBase {
        private System.ComponentModel.Container components;
        private System.Diagnostics.EventLog eventLog1;
        private ConnectionServer m_connectionServer;
        private PelbevanControl m_pelbevanBootControl;

        #region Service()
        /// <summary>
        /// The edition check runs once, at construction. A failure there only leaves
        /// m_pelbevanBootControl null, so the service still starts without the helper.
        /// </summary>
        public Service() {
            // This must come first, because the edition check and PelbevanControl both write
            // through eventLog1, which InitializeComponent creates.
            InitializeComponent();
            
            try {
                if (IsPelbevanEdition() == true) {
                    WriteLogMessage("Service: Initializing PELBEVAN Control", EventLogEntryType.Information);
                    m_pelbevanBootControl = new PelbevanControl(this.eventLog1);
                }
            } catch (System.Exception ex) {
                WriteLogMessage(string.Format("Service: Failed to initialize PELBEVAN boot application. {0}", ex.Message), EventLogEntryType.Error);
            }
        }
        #endregion

        #region Service.InitializeComponent()
        private void InitializeComponent() {
            this.eventLog1 = new System.Diagnostics.EventLog();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();

            this.eventLog1.Log = "Application";
            this.eventLog1.Source = "PoINT Publisher Communication Server";
            this.ServiceName = "PublisherCommunicationServer";

            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
        }
        #endregion

        #region WriteLogMessage()
        /// <summary>
        /// Exceptions are swallowed, so a failure to write to the event log never stops the
        /// service.
        /// </summary>
        public void WriteLogMessage(string message, System.Diagnostics.EventLogEntryType logType) {
            try {
                this.eventLog1.WriteEntry(message, logType);
            } catch (System.Exception) {
            }
        }
        #endregion

        #region Service.Dispose()
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Service.OnStart()
        /// <summary>
        /// Reporting must already be initialised. Otherwise WriteInitialLogEntries throws and only
        /// an event-log entry is written.
        /// </summary>
        protected override void OnStart(string[] args) {
            try {
                Reporting.WriteInitialLogEntries();
            } catch (System.Exception ex) {
                WriteLogMessage(ex.Message.ToString(), EventLogEntryType.Error);
            }

            // The field is null when the edition check failed or found another edition, and then
            // the helper step is skipped.
            try {
                if (m_pelbevanBootControl != null)
                    m_pelbevanBootControl.StartBootApplication();
            } catch (System.Exception ex) {
                WriteLogMessage(string.Format("Service: Failed to start PELBEVAN boot application. {0}", ex.Message), System.Diagnostics.EventLogEntryType.Error);
            }

            try {
                Reporting.PrintLog(PoINT.Tools.Logging.LogType.Info, LogLevel.Normal, "Service: Starting Communication Server ...");

                m_connectionServer = new ConnectionServer();

                Reporting.PrintLog(PoINT.Tools.Logging.LogType.Info, LogLevel.Normal, "Service: Communication Server started ...");
            } catch (System.Exception ex) {
                // Left null so that OnStop skips disposing a server that was never built.
                m_connectionServer = null;

                string message = string.Format("Service: Starting the communication server failed. {0}", ex.Message);

                WriteLogMessage(message, System.Diagnostics.EventLogEntryType.Error);
                // The failure is also written to the log file, as Info at LogLevel.Full.
                Reporting.PrintLog(PoINT.Tools.Logging.LogType.Info, LogLevel.Full, message);
            }
        }
        #endregion

        #region Service.OnStop()
        /// <summary>
        /// The helper is stopped before the server is disposed. Each has its own try block, so a
        /// failure in the first does not block the second.
        /// </summary>
        protected override void OnStop() {
            if (m_pelbevanBootControl != null) {
                try {
                    m_pelbevanBootControl.ServiceStop();
                } catch (System.Exception ex) {
                    WriteLogMessage(string.Format("Service: Failed to terminate PELBEVAN boot application. {0}", ex.Message), System.Diagnostics.EventLogEntryType.Error);
                }
            }

            if (m_connectionServer != null) {
                try {
                    m_connectionServer.Dispose();

                    Reporting.PrintLog(PoINT.Tools.Logging.LogType.Info, LogLevel.Normal, "Service: Communication Server stopped ...");
                } catch (System.Exception ex) {
                    string message = string.Format("Service: Stopping the communication server failed. - {0}", ex.Message);

                    WriteLogMessage(message, System.Diagnostics.EventLogEntryType.Error);
                    Reporting.PrintLog(PoINT.Tools.Logging.LogType.Info, LogLevel.Full, message);
                }
            }
        }
        #endregion

        #region Service.OnShutdown()
        /// <summary>
        /// Only the shutdown event is set here: the helper process is not killed and the server is
        /// not disposed in this method.
        /// </summary>
        protected override void OnShutdown() {
            if (m_pelbevanBootControl != null) {
                m_pelbevanBootControl.ServiceShutdown();
            }

            base.OnShutdown();
        }
        #endregion
    
        #region IsPelbevanEdition()
        private bool IsPelbevanEdition() {
            bool result = false;
            string uidPath = string.Empty;

            try {
                // Example: a StartupPath of C:\App\CommSvr gives C:\App\CDserver\UID.dat.
                System.IO.DirectoryInfo info = System.IO.Directory.GetParent(MainClass.StartupPath);

                uidPath = System.IO.Path.Combine(info.FullName, @"CDserver");
                uidPath = System.IO.Path.Combine(uidPath, @"UID.dat");
            } catch (System.Exception ex) {
                // On failure uidPath stays empty and GetOemInfo is still called with it.
                // Exceptions from GetOemInfo reach the constructor's catch.
                WriteLogMessage(string.Format("Service: Failed to determine UID path. {0}", ex.Message), System.Diagnostics.EventLogEntryType.Error);
            }

            PoINT.Tools.OemType oemType = PoINT.Tools.OemInfo.GetOemInfo(uidPath);
            result = (oemType == Tools.OemType.PELBEVAN);

            return result;
        }
        #endregion
    }
}

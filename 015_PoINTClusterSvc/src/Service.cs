/*
 * Runs a Windows service whose startup work happens on a one-shot 200 ms timer, so OnStart returns
 * before that work runs. When the timer fires, under a lock it registers the log handler, creates
 * the RegSvcClient and ClusterSvcHost if absent, and connects the host to the client. Any failure
 * is written to the Application event log and the service stops itself. OnStop disconnects and
 * disposes both objects.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Timers;
using ClusterInterfaces;

namespace PoINT.ClusterSvc
{
	class Service : ServiceBase
	{
		/// <summary>
		/// Only the timer callback takes this lock, so two firings cannot create or connect the
		/// objects twice.
		/// </summary>
		object _padLock = new object();
		RegSvcClient _regSvcClient;
		ClusterSvcHost _clusterSvcHost;

		System.Timers.Timer _startupTimer;

		#region ServiceBase overrides
		public Service()
		{
			InitializeComponent();
			InitStartupTimer();
		}

		void InitStartupTimer()
		{
			_startupTimer = new System.Timers.Timer();
			// With AutoReset off, each Start fires Elapsed once.
			_startupTimer.AutoReset = false;
			_startupTimer.Interval = 200;
			_startupTimer.Elapsed += _startupTimer_Elapsed;
		}

		void _startupTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			lock (_padLock)
			{
				try
				{
					ClusterInterfaces.Reporting.RegisterLogMessageEventHandler(Program.Reporting_LogMessageGenerated);

					if (_regSvcClient == null)
					{
						_regSvcClient = new RegSvcClient();
					}

					if (_clusterSvcHost == null)
					{
						_clusterSvcHost = new ClusterSvcHost();
					}

					if (_regSvcClient != null && _clusterSvcHost != null)
					{
						_clusterSvcHost.Connect(_regSvcClient);
					}
				}
				catch (Exception ex)
				{
					WriteEventLogEntry(string.Format("Failed to start the Load Balancing Service. {0}", ex.Message));
					// Stop() makes the service controller run OnStop, which releases whatever was
					// created before the failure.
					Stop();
				}
			}
		}

		protected override void OnStart(string[] args)
		{
			// Perform initialization in a timer thread whilst the service is running.
			if ((_startupTimer != null) && _startupTimer.Enabled)
			{
				_startupTimer.Stop();
			}
			_startupTimer = new System.Timers.Timer();
			_startupTimer.AutoReset = false;
			_startupTimer.Interval = 200;
			_startupTimer.Elapsed += _startupTimer_Elapsed;

			_startupTimer.Start();
		}

		protected override void OnStop()
		{
			try
			{
				if (_clusterSvcHost != null)
				{
					_clusterSvcHost.Disconnect();
					_clusterSvcHost.Dispose();
					_clusterSvcHost = null;
					// The client is disposed only when a host exists.
					_regSvcClient.Dispose();
					_regSvcClient = null;
				}
			}
			catch (Exception ex)
			{
				WriteEventLogEntry(string.Format("Failed to stop the Load Balancing Service. {0}", ex.Message));
			}
		}

		public void WriteEventLogEntry(string message)
		{
			try
			{
				eventLog1.WriteEntry(message, EventLogEntryType.Error);
			}
			catch (Exception)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Diagnostics.EventLog eventLog1;

		private void InitializeComponent()
		{
			this.eventLog1 = new System.Diagnostics.EventLog();
			((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit ();
			this.eventLog1.Log = "Application";
			this.eventLog1.Source = "PoINT Publisher NG - Cluster Service";
			this.ServiceName = "PublisherClusterService";
			((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit ();
		}
	}
}

using System;
using System.Collections;
using System.Threading;
using System.Net.Sockets;
using System.Net;

using PoINT.Tools.Logging;
using PoINT.DORRODOR.Net;

namespace Publisher.Tools 
{

	/// <summary>
	/// Provides functionalities for actively querying computers for a running registration server instance.
	/// </summary>
	public class ServerQueryWorker : IDisposable
	{
		//Worker thread
		Thread m_worker = null;

		ArrayList m_list   = null;

		ArrayList m_threadPool = null;
		readonly int m_maxThreads;
		
		ManualResetEvent m_resetEvent = null;
		AutoResetEvent m_listEmptyEvent = null;

		private event EventHandler m_threadFinished;

		/// <summary>
		/// Initializes a new instance of the ServerQueryWorker class.
		/// </summary>
		public ServerQueryWorker(EventHandler finishedHandler)
		{
			m_threadFinished = finishedHandler;

			m_threadPool = new ArrayList();

			m_list = new ArrayList();
			// Starts signaled so the first sixteen test threads start without waiting. It is reset
			// once the pool is full and set again each time a worker leaves the pool.
			m_resetEvent = new ManualResetEvent(true);
			m_listEmptyEvent = new AutoResetEvent(false);
			//Calculate number of threads
			m_maxThreads = 16;
			
			m_worker = new Thread(new ThreadStart(ThreadFunc));
			m_worker.Name = "Network Query";
			m_worker.Start();
		}

		/// <summary>
		/// Cleans up unmanaged resources and calls <see cref="Dispose(bool)"/>. 
		/// </summary>
		~ServerQueryWorker()
		{
			Dispose(false);
		}

		#region IDisposable Members

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="ServerQueryWorker"/>
		/// and optionally releases the managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases the unmanaged and managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			//Dispose unmanaged resources
			m_resetEvent.Close();
			m_listEmptyEvent.Close();

			// Take yourself off the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			if(disposing)
				GC.SuppressFinalize(this);
		}

		#endregion

		/// <summary>
		/// Queries all computers of the network for a running registration server.
		/// </summary>
		private void ThreadFunc()
		{
			// Log and resource texts on this thread use the application's culture.
			Thread.CurrentThread.CurrentCulture = Program.CurrentCulture;
			Thread.CurrentThread.CurrentUICulture = Program.CurrentCulture;

			try
			{
				Reporting.WriteLogMessage(LogType.Info, LogLevel.Trace, MessageID.MessageQueryNetwork);

				string[] computers = NativeTools.GetNetworkComputers();

				//Add local host to computer list, if it does not exist, because EnumerateNetworkComputers only
				//returns active computers
				if(!IsLocalMachineInList(computers))
				{
					string[] result = new string[computers.Length + 1];
					Array.Copy(computers, result, computers.Length);
					result[computers.Length] = GetHostName();
					computers = new string[result.Length];
					Array.Copy(result, computers, result.Length);
				}

				//Test all computers if there is a running registration server
				int i=0;
				foreach(string server in computers)
				{
					try
					{
						// A failure for one name is ignored so that the remaining computers are
						// still tested. The index only numbers the workers.
						CreateTestThread(server, i++);
					}
					catch(Exception)
					{
					}
				}

				// Discard signals from moments when the pool was empty during the loop
				lock(m_threadPool)
				{
					m_listEmptyEvent.Reset();
					if(m_threadPool.Count == 0)
					{
						m_listEmptyEvent.Set();
					}
				}

				//Wait until all threads are closed
				m_listEmptyEvent.WaitOne();

				if(m_threadFinished != null)
				{
                    // BeginInvoke runs the caller's handler on a pool thread, so the handler does
                    // not run on this worker. The delegate is passed as state so ThreadFinished
                    // can call EndInvoke on it. BeginInvoke requires the delegate to have exactly
                    // one target.
                    m_threadFinished.BeginInvoke(this, new EventArgs(), new AsyncCallback(ThreadFinished), m_threadFinished);
				}
			}
			catch(ThreadAbortException)
			{
				// An abort skips the finished handler. Only the testing threads still in the pool
				// are aborted.
				Reporting.WriteDebugLogMessage(LogType.Info, "Aborting server search ...");

				//Abort all testing threads
				lock(m_threadPool)
				{
					foreach(TestingWorker worker in m_threadPool)
					{
						worker.Abort();
					}
				}
			}
		}

		/// <summary>
		/// Returns the hostname of the local computer.
		/// </summary>
		string GetHostName()
		{
			string hostName = null;

			try
			{
				hostName = Dns.GetHostName();
			}
			catch(SocketException)
			{
				// Falls back to the NetBIOS machine name when DNS resolution fails.
				hostName = Environment.MachineName;
			}

			return hostName;
		}

		/// <summary>
		/// Returns whether the hostname of this machine is in the given computer list.
		/// </summary>
		bool IsLocalMachineInList(string[] serverList)
		{
			if(serverList == null)
				throw new ArgumentNullException("serverList");

			bool res = false;

			string hostName = GetHostName();

			foreach(string item in serverList)
			{
				// Enumerated names may carry leading backslashes. For example, "\\HOST" matches
				// "host", because the comparison ignores case.
				if(String.Compare(item.Trim(new char[]{'\\'}), hostName, true) == 0)
				{
					res = true;
					break;
				}
			}

			return res;
		}

		/// <summary>
		/// Creates a testing thread for the given server, waiting while the thread pool is full.
		/// </summary>
		void CreateTestThread(string server, int count)
		{
			if(server == null)
				throw new ArgumentNullException("server");

			m_resetEvent.WaitOne();

			lock(m_threadPool)
			{
				// The worker is constructed inside the pool lock, so it is already in the pool
				// before its finish callback can take the lock and remove it.
				m_threadPool.Add(new TestingWorker(server, new ThreadFinishedEventHandler(TestThreadFinished), count));

				// With sixteen threads running, the next CreateTestThread call blocks until
				// TestThreadFinished removes one.
				if(m_threadPool.Count >= m_maxThreads)
				{
					m_resetEvent.Reset();
				}
			}
		}
		
		/// <summary>
		/// Called when a testing thread has finished.
		/// </summary>
		private void TestThreadFinished(object sender, string server)
		{
			//Do nothing, if no thread is available
			if(sender == null)
				return;

            // This callback is started with BeginInvoke and runs on a pool thread, not on the
            // testing thread. Joining here therefore waits for that thread to finish logging and
            // exit, without waiting on itself.
            TestingWorker Sender = (TestingWorker)sender;

			Sender.Join();

			//Add computer to computer list
			if(server != null)
			{
				lock(m_list)
				{
					Reporting.WriteDebugLogMessage(LogType.Info, "Adding server '{0}' to server list.", server);
					m_list.Add(server);
				}
			}

			//Remove thread from pool
			lock(m_threadPool)
			{
				m_threadPool.Remove(Sender);

				//Thread is ready to signal
				m_resetEvent.Set();

				// An empty pool releases ThreadFunc, which is waiting on m_listEmptyEvent before
				// it reports completion.
				if(m_threadPool.Count == 0)
				{
					m_listEmptyEvent.Set();
				}
			}
		}

		/// <summary>
		/// Callback that completes the asynchronous call of the finished handler.
		/// </summary>
		/// <param name="ar"></param>
		static private void ThreadFinished(IAsyncResult ar)
		{
			EventHandler eventHandler = (EventHandler)ar.AsyncState;
			eventHandler.EndInvoke(ar);
		}

		/// <summary>
		/// Returns the computer list.
		/// </summary>
		public string[] GetComputers()
		{
			// Returns a snapshot holding only the servers that answered so far.
			return (string[])m_list.ToArray(typeof(string));
		}

		/// <summary>
		/// Gets the state of the immanent worker thread.
		/// </summary>
		public System.Threading.ThreadState ThreadState
		{
			get { return m_worker.ThreadState; }
		}
		
		/// <summary>
		/// Aborts the immanent worker thread.
		/// </summary>
		public void Abort()
		{
			if(m_worker == null)
				return;

			// Raises ThreadAbortException in ThreadFunc, which aborts the testing threads. Join
			// waits until that cleanup is done.
			m_worker.Abort();
			m_worker.Join();
		}

		/// <summary>
		/// Waits for the immanent worker thread to finish.		/// </summary>
		public void Join(int millisecondsTimeout)
		{
			if(m_worker == null)
				return;

			m_worker.Join(millisecondsTimeout);
		}
		
		#region Nested Thread Class: TestingWorker

		private delegate void ThreadFinishedEventHandler(object sender, string server);

		/// <summary>
		/// Provides functionality to querying computers for a running registration server instance.
		/// </summary>
		private class TestingWorker 
		{
			//Worker thread
			Thread m_worker = null;

			string m_server;

			int m_count;

			ThreadFinishedEventHandler ThreadFinished;

			/// <summary>
			/// Initializes a new instance of the TestingWorker class.
			/// </summary>
			public TestingWorker(string server, ThreadFinishedEventHandler threadFinished, int count)
			{
				if(server == null)
					throw new ArgumentNullException("server");
				if(threadFinished == null)
					throw new ArgumentNullException("threadFinished");
				m_server = server;
				ThreadFinished = threadFinished;
				m_count = count;

				m_worker = new Thread(new ThreadStart(ThreadFunc));
				m_worker.Name = "Network Query (Testing Thread)";
				m_worker.Start();
				// Blocks in 100 ms steps until the new thread has left the Unstarted state.
				while(m_worker.ThreadState == System.Threading.ThreadState.Unstarted)
				{
					Thread.Sleep(100);
				}
			}

			/// <summary>
			/// Queries a computer for a running registration server instance.
			/// </summary>
			private void ThreadFunc()
			{
				try
				{
					Thread.CurrentThread.CurrentCulture = Program.CurrentCulture;
					Thread.CurrentThread.CurrentUICulture = Program.CurrentCulture;
					Reporting.WriteDebugLogMessage(LogType.Info, "Testing for RegistrationServer on '{0}' started at {1:G}.", m_server, DateTime.Now);

					string result = null;

					try
					{
						int port = ApplicationSettings.GetProfileInt("Config.Settings", "PortNumber", 8090);
						// The registration server is contacted by the bare name, without
						// backslashes. The port falls back to 8090 when the setting is absent.
						if(CommunicationClient.GetInstance().IsRegistrationServerAlive(m_server.TrimStart(new char[]{'\\'}), port))
						{
							result = m_server;
							Reporting.WriteDebugLogMessage(LogType.Info, "Testing Server '{0}' succeeded.", m_server);
						}
					}
					catch(Exception ex)
					{
						Reporting.WriteDebugLogMessage(LogType.Warning, "Testing for RegistrationServer on '{0}' failed.", ex, m_server);
					}

					if(ThreadFinished != null)
					{
						//Signal, that the thread has finished working
						ThreadFinished.BeginInvoke(this, result, new AsyncCallback(AsyncThreadFinished), ThreadFinished);
					}
				}
				catch(ThreadAbortException ex)
				{
					// An aborted test never invokes ThreadFinished, so its worker is never removed
					// from the pool.
					Reporting.WriteDebugLogMessage(LogType.Info, "Query for reqistration server on '{0}' aborted.", ex, m_server);
				}
				finally
				{
					Reporting.WriteDebugLogMessage(LogType.Info, "Testing for RegistrationServer on '{0}' finished at {1:G}.", m_server, DateTime.Now);
				}
			}

			/// <summary>
			/// Callback that responds to ThreadFinished event.
			/// </summary>
			/// <param name="ar"></param>
			static private void AsyncThreadFinished(IAsyncResult ar)
			{
				ThreadFinishedEventHandler finished = (ThreadFinishedEventHandler)ar.AsyncState;
				finished.EndInvoke(ar);
			}
			
			/// <summary>
			/// Waits for the immanent worker thread to finish.		/// </summary>
			public void Join()
			{
				m_worker.Join();
			}

			/// <summary>
			/// Aborts the immanent worker thread.
			/// </summary>
			public void Abort()
			{
				m_worker.Abort();
			}
		}

		#endregion
	}
}

namespace PoINT.DORRODOR.Tools
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using Publisher.Tools;
    using System.Diagnostics;
    using Timer = System.Timers.Timer;

    /// <summary>
    /// The LabelIndexer manages the indexed state of the available label files in the Bartender folder.
    /// It also helps in searcing labels from the indexed state.
    /// </summary>
    internal class LabelIndexer : IDisposable
    {
        #region Member Variables
        private const string LABELINDEX_NAME = "LabelIndexer.exe";
        /// <summary>
        /// number of milliseconds corresponding to one second
        /// </summary>
        private const int SECOND = 1000;
        /// <summary>
        /// number of milliseconds corresponding to one minute
        /// </summary>
        private const int MINUTE = 60000;

        /// <summary>
        /// the indexer singleton
        /// </summary>
        private static LabelIndexer __labelIndexer;

        private readonly string _indexPath;
        private Timer _timer;

        /// <summary>
        /// Raised by the label indexer when an operation modifies the indexed state of one or many label files.
        /// </summary>
        public event EventHandler IndexChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Used to instantiate the Label Indexer object and other objects associated with it.
        /// </summary>
        /// <returns>An instance of type LabelIndexer</returns>
        public static LabelIndexer GetInstance()
        {
            if (__labelIndexer == null)
            {
                lock (__padLock)
                {
                    __labelIndexer = new LabelIndexer();
                }
            }
            return __labelIndexer;
        }

        #endregion

        private Hashtable _indexTable = new Hashtable();
        private DateTime _lastWriteTime = DateTime.MinValue;
        private object _lockObject = new object();

        /// <summary>
        /// Default constructor.
        /// </summary>
        private LabelIndexer()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            //create a base path
            _indexPath = Path.Combine(appData, "PoINT");
            _indexPath = Path.Combine(_indexPath, "PoINT Publisher");
            // create the file name
            _indexPath = Path.Combine(_indexPath, "l_index.db");

            _timer = new Timer();
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);

            // start the timer after a serious delay to allow early startup of publisher while the first indexing is performed.
            _timer.Interval = GetInterval();
            // Load the index if the indexer has already been run during last time the system was used. Its the logical thing to do if yes.
            if (File.Exists(_indexPath))
            {
                LoadIndex();
            }
            else // if not, indexing can be performed. this also will lead to update of the file.
            {
                PerformIndexing();
            }
            // start the interval timer
            _timer.Start();
        }

        /// <summary>
        /// Disposes this object
        /// </summary>
        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
        }

        /// <summary>
        /// Initiate the label indexer to index.
        /// </summary>
        private void PerformIndexing()
        {
            if (_timer != null)
            {
                if (_timer.Enabled)
                {
                    _timer.Stop();
                }
                _timer.Interval = 1;
                _timer.Start();
            }
        }

        /// <summary>
        /// Update the label list on each interval, i.e. poll the label files for updates.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _timer.Stop();
            StartIndexer();
            LoadIndex();
            _timer.Interval = GetInterval();
            _timer.Start();
        }

        /// <summary>
        /// Starts the indexing process of labels located in any of the bartender folders.
        /// For an existing instance of the LabelIndexer this method should be called to start
        /// the actual indexing.
        /// If loading the label index (as a quick start before starting the indexing) the index will be loaded when the indexing
        /// process has finished.
        /// </summary>
        public void StartIndexing()
        {
            StartIndexer();
            GetInstance().LoadIndex();
        }

        private static void StartIndexer()
        {

            string indexTool = Path.Combine(System.Windows.Forms.Application.StartupPath, LABELINDEX_NAME);
            Process indexProcess = new Process();
            indexProcess.StartInfo.FileName = indexTool;
            indexProcess.StartInfo.CreateNoWindow = true;
            indexProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            try
            {

                indexProcess.Start(); // Start Indexing process
                indexProcess.WaitForExit();
            }
            catch (Exception e)
            {
                Reporting.WriteLogMessage(global::PoINT.Tools.Logging.LogType.Error, global::PoINT.Tools.Logging.LogLevel.Error, MessageID.ErrorLabelIndexerStartIndexingFailed, e);
            }
        }

        /// <summary>
        /// Loads the persistently stored label listing.
        /// </summary>
        private void LoadIndex()
        {
            lock (_lockObject)
            {
                if (_indexTable == null)
                {
                    _indexTable = new Hashtable();
                }

                try
                {
                    if (!File.Exists(_indexPath))
                    {
                        if (IndexChanged != null)
                        {
                            IndexChanged(this, new EventArgs());
                        }
                        return;
                    }

                    if (_lastWriteTime.Equals(File.GetLastWriteTime(_indexPath)))
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    Reporting.WriteLogMessage(global::PoINT.Tools.Logging.LogType.Error, global::PoINT.Tools.Logging.LogLevel.Normal, MessageID.ErrorLabelIndexerTestIndexFailed, e);
                    if (IndexChanged != null)
                    {
                        IndexChanged(this, new EventArgs());
                    }
                    return;
                }

                try
                {
                    using (FileStream reader = new FileStream(_indexPath, FileMode.Open, FileAccess.Read))
                    {

                        bool owner = false;
                        BinaryFormatter bf = new BinaryFormatter();
                        // put it in the class variable without the caller knowing about it
                        lock (_indexTable)
                        {
                            _indexTable = (Hashtable)bf.Deserialize(reader);
                            if (_indexTable.ContainsKey("MachineId"))
                            {
                                string machineId = (string)_indexTable["MachineId"];
                                if (String.Compare(machineId, Environment.MachineName, true) == 0)
                                {
                                    owner = true;
                                }
                            }
                            if (!owner)
                            {
                                _indexTable.Clear();
                            }
                        }

                        if (owner && IndexChanged != null)
                        {
                            IndexChanged(this, new EventArgs());
                        }
                    }
                }
                catch (Exception e)
                {
                    Reporting.WriteLogMessage(global::PoINT.Tools.Logging.LogType.Error, global::PoINT.Tools.Logging.LogLevel.Normal, MessageID.ErrorLabelIndexerTestIndexFailed, e);
                    if (IndexChanged != null)
                    {
                        IndexChanged(this, new EventArgs());
                    }
                    return;
                }
            }
        }

        public Hashtable IndexTable
        {
            get
            {
                return _indexTable;
            }
        }

        /// <summary>
        /// Retrieves the polling interval from registry or default if needed.
        /// </summary>
        /// <returns></returns>
        private static int GetInterval()
        {
            return Math.Max(MINUTE, ApplicationSettings.GetProfileInt("Config.Settings", "Indexer.Interval", 1800000));
        }

        /// <summary>
        /// private lock object used to guarantee thread-safety.
        /// </summary>
        private static Object __padLock = new Object();

    }
}

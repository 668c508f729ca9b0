/*
 * Runs the admin window for a registration service: it loads the server list, user permissions and
 * cluster parameters through one shared Core object and shows them in three tab pages that the
 * user can edit. Load shows the user and parameter tabs only when the cluster service is
 * installed. Shown either asks for a new service account, when that service runs as LocalSystem,
 * or starts a background load. Each background run takes a flag set of tasks, runs them in a fixed
 * order on a worker thread until the first failure, and hands one response back to the UI thread.
 * There the data goes into the controls, and a restart or an account change chains one more
 * reload. ApplyChanges writes edits back in a set order and then either offers a service restart
 * or reloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PoINT.DORRODOR;
using PoINT.RegSvc.Core;
using PoINT.RegSvc.Admin.Properties;
using HelpProvider = Publisher.Tools.HelpProvider;
namespace PoINT.RegSvc.Admin
{
    public class Form1 : Form
    {
        /// <summary>
        /// Carries the task flags and the shared core to the worker thread, so DoWork reaches the
        /// core only through this object.
        /// </summary>
        private class BackgroundWorkerRequest
        {
            #region Members
            private BackgroundWorkerRequestCode _requestCode;
            private PoINT.RegSvc.Core.Core _core;
            #endregion Members
            #region Construction
            public BackgroundWorkerRequest(PoINT.RegSvc.Core.Core core)
            {
                // DoWork calls the core without a null check, so a missing core is rejected here,
                // on the UI thread.
                if (core == null) throw new ArgumentNullException("core");
                
                _core = core;
            }
            #endregion Construction
            #region Properties
            public BackgroundWorkerRequestCode RequestCode
            {
                get { return _requestCode; }
                set { _requestCode = value; }
            }
            public PoINT.RegSvc.Core.Core Core
            {
                get { return _core; }
            }
            #endregion Properties
        }

        /// <summary>
        /// Built on the worker thread and read in RunWorkerCompleted. The list and parameter fields
        /// stay null for tasks that were not requested or not reached, and SetData skips null
        /// parts.
        /// </summary>
        private class BackgroundWorkerResponse
        {
            #region Members
            private ServerInfo[] _serverInfoList;
            private UserInfo[] _userInfoList;
            private ClusterParameters _parameters;
            private CoreException _exception;
            /// <summary>
            /// Defaults to Success (0), so a new response counts as successful until a step records
            /// a failure.
            /// </summary>
            private BackgroundWorkerResultCode _reasonCode;
            private BackgroundWorkerRequestCode _requestCode;
            #endregion Members
            #region Properties
            public ServerInfo[] ServerInfoList
            {
                get { return _serverInfoList; }
                set { _serverInfoList = value; }
            }

            public UserInfo[] UserInfoList
            {
                get { return _userInfoList; }
                set { _userInfoList = value; }
            }

            public ClusterParameters Parameters
            {
                get { return _parameters; }
                set { _parameters = value; }
            }

            public CoreException Exception
            {
                get { return _exception; }
                set { _exception = value; }
            }

            public BackgroundWorkerResultCode Result
            {
                get { return _reasonCode; }
                set { _reasonCode = value; }
            }

            public BackgroundWorkerRequestCode Request
            {
                get { return _requestCode; }
                set { _requestCode = value; }
            }
            #endregion Properties
        }

        /// <summary>
        /// Each value is its own bit, so one request can carry several tasks, e.g. GetServerList |
        /// GetUserList | GetParameters = 2 | 4 | 8 = 14.
        /// </summary>
        [Flags]
        private enum BackgroundWorkerRequestCode
        {
            NotSet = 0,
            RestartService = 1,
            GetServerList = 2,
            GetUserList = 4,
            GetParameters = 8,
            SetAccount = 16,
        }

        /// <summary>
        /// Holds at most one failure per run, because every later step in DoWork is skipped once
        /// the result is no longer Success.
        /// </summary>
        private enum BackgroundWorkerResultCode
        {
            Success = 0,
            BadParam,
            GetServerListFailed,
            GetUserListFailed,
            GetParametersFailed,
            ServiceRestartFailed,
        }

        #region Members
        /// <summary>
        /// Created in the constructor and used by both the UI thread and the worker; disposed in
        /// Form1_FormClosing.
        /// </summary>
        private PoINT.RegSvc.Core.Core _core;
        /// <summary>
        /// Device-selection setting as last loaded by SetData; ApplyChanges compares the edited
        /// value with it to decide whether a restart is needed.
        /// </summary>
        private bool _initialDeviceSelectionOptionValue;
        /// <summary>
        /// Non-null only between InitBackgroundWorker and RunWorkerCompleted, while a background
        /// run is pending.
        /// </summary>
        private BusyDialog _busyDialog;
        #endregion Members

        #region Construction
        public Form1()
        {
            InitializeComponent();
            // The user and parameter tabs start hidden; Form1_Load adds them back only when the
            // cluster service is installed.
            RemoveClusterServiceTabs();
            _core = new PoINT.RegSvc.Core.Core();
            _initialDeviceSelectionOptionValue = false;
        }
        #endregion Construction

        #region Events
        private void buttonApply_Click(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        /// <summary>
        /// Asks about applying only when a control has unsaved edits; answering No discards them
        /// and closes anyway.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            if(IsModified() && MessageBox.Show(Resources.QuestionApplyChanges, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ApplyChanges();
            }
            Close();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases the shared core when the window closes, including closes started from
            // DisplayUserAccountDialog or RunWorkerCompleted.
            _core.Dispose();
        }

        /// <summary>
        /// Shown fires after Load, so the tab set already matches the installed state before a load
        /// or the account dialog starts.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            this.Cursor = Cursors.AppStarting;
            try
            {
                // check that the cluster service is running as the local system.
                if(_core.IsClusterServiceInstalled && IsClusterServiceRunningAsLocalSystem)
                {
                    // the PoINT RegSvc service account needs to be changed.
                    DisplayUserAccountDialog();
                }
                else
                {
                    // initialize the background worker.
                    InitBackgroundWorker(GetRequiredTasks());
                }
            }
            finally
            {
                // Restored in finally so the wait cursor does not stay if the account check
                // throws.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Displays the User Account dialog.
        /// </summary>
        private void DisplayUserAccountDialog()
        {
            // Records a cancel so that Close runs after the loop has ended.
            bool exitForm = false;
            bool checkLogon = false; 

            // Repeats the dialog until the account is set and a worker run has started; only
            // Cancel leaves the loop by another way.
            while(!checkLogon)
            {
                UserAccountDialog userDlg = new UserAccountDialog();
                if(userDlg.ShowDialog() == DialogResult.OK)
                {
                    // OK with an empty user name changes nothing, and the dialog simply appears
                    // again.
                    if(!String.IsNullOrEmpty(userDlg.UserName))
                    {
                        try
                        {
                            // change the service account.
                            _core.SetClusterAccount(userDlg.UserName, userDlg.Password);
                            // restart the service and update the display.
                            InitBackgroundWorker(BackgroundWorkerRequestCode.SetAccount);
                            // The worker then restarts the service with the new account; if that
                            // restart fails, RunWorkerCompleted calls this method again so a
                            // different password can be entered.
                            checkLogon = true;
                        }
                        catch(CoreException ex)
                        {
                            // A failed account change is reported, then the loop offers the dialog
                            // again.
                            ReportError(Resources.ErrorSetServiceAccount, ex);
                        }
                    }
                }
                else
                {
                    exitForm = true;
                    break;
                }
            }
            if(exitForm)
            {
                // Cancelling the account prompt ends the whole admin window instead of showing
                // data under the old account.
                Close();
            }

        }
        /// <summary>
        /// Reads the installed state once, tells the server control about it, and shows the cluster
        /// tabs when it is set.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            bool isClusterServiceInstalled = _core.IsClusterServiceInstalled;
            serverComputerControl1.IsClusterServerInstalled = isClusterServiceInstalled;
            if(isClusterServiceInstalled)
            {
                AddClusterServiceTabs();
            }
        }
        /// <summary>
        /// Shows a box only when GetErrorMessage returns text, so a null or empty message shows
        /// nothing even when an exception is given.
        /// </summary>
        public static void ReportError(string message, CoreException ce)
        {
            string errorMessage = GetErrorMessage(message, ce);
            if(!String.IsNullOrEmpty(errorMessage))
            {
                MessageBox.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Overload for failures that have no CoreException, such as a log viewer that would not
        /// start.
        /// </summary>
        private void ReportError(string message)
        {
            if(!String.IsNullOrEmpty(message))
            {
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds "message + space + mapped text". For example, a PermissionDenied exception gives
        /// the message followed by the ErrorBadPermission text. An InternalError with socket code 5
        /// also adds " (Socket Error: 5)". An unmapped code leaves only the message, and an empty
        /// message yields an empty string whatever the exception.
        /// </summary>
        private static string GetErrorMessage(string message, CoreException ce)
        {
            StringBuilder error = new StringBuilder();
            
            if(!String.IsNullOrEmpty(message))
            {
                error.Append(message);
                if(ce != null)
                {
                    string errorMessage = MapErrorCodeToMessage(ce.ErrorCode);
                    if(!String.IsNullOrEmpty(errorMessage))
                    {
                        error.AppendFormat(" {0}", errorMessage);
                        // The socket code is added only when the mapped text exists and the error
                        // is InternalError with a nonzero socket code.
                        if(ce.ErrorCode == PoINT.RegSvc.Core.ErrorCode.InternalError && ce.SocketErrorCode != 0)
                        {
                            error.AppendFormat(" (Socket Error: {0})", ce.SocketErrorCode);
                        }
                    }
                }
            }
            return error.ToString();
        }
        /// <summary>
        /// Returns null for any code not listed, which makes GetErrorMessage drop the detail part.
        /// UserNameNotFound and UserAlreadyExists share one text.
        /// </summary>
        private static string MapErrorCodeToMessage(PoINT.RegSvc.Core.ErrorCode errorCode)
        {
            string message = null;

            switch(errorCode)
            {
                case PoINT.RegSvc.Core.ErrorCode.ServiceNotRunning:
                    message = Resources.ErrorServiceNotRunning;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.PermissionDenied:
                    message = Resources.ErrorBadPermission;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.BadParameter:
                    message = Resources.ErrorBadParameter;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.InternalError:
                    message = Resources.ErrorInternal;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.ConnectionClosed:
                    message = Resources.ErrorConnectionClosed;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.UserNameNotFound:
                case PoINT.RegSvc.Core.ErrorCode.UserAlreadyExists:
                    message = Resources.ErrorInvalidUserName;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.UserNoAccess:
                    message = Resources.ErrorNoAccess;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.UserNoPermission:
                    message = Resources.ErrorNoPermission;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.UserSetPrivilegeFailed:
                    message = Resources.ErrorSetPriviledge;
                    break;

                case PoINT.RegSvc.Core.ErrorCode.UserNoConfigAccess:
                    message = Resources.ErrorNoConfigAccess;
                    break;
            }
            return message;
        }
        /// <summary>
        /// Queries the core on every read; true only when the service account name is non-empty and
        /// equals LocalSystem.
        /// </summary>
        private bool IsClusterServiceRunningAsLocalSystem
        {
            get
            {
                bool isLocalSystem = false;
                string accountName = _core.GetClusterAccountName();
                if(!String.IsNullOrEmpty(accountName) && IsLocalSystemAccount(accountName))
                {
                    isLocalSystem = true;
                }
                return isLocalSystem;
            }
        }
        private static bool IsLocalSystemAccount(string account)
        {
            bool isLocalSystem = false;
            if(!String.IsNullOrEmpty(account))
            {
                // Case-insensitive whole-string compare, so "localsystem" matches but a name with
                // a domain or prefix does not.
                isLocalSystem = (String.Compare(account, "LocalSystem", true) == 0);
            }
            return isLocalSystem;
        }
        /// <summary>
        /// Each of the three modified events only refreshes whether Apply is enabled.
        /// </summary>
        private void serverComputerControl1_ServerListModified(object sender, EventArgs e)
        {
            UpdateApplyButton();
        }
        private void userAccountControl1_UserPermissionsModified(object sender, EventArgs e)
        {
            UpdateApplyButton();
        }
        private void parameterControl1_ParameterModified(object sender, EventArgs e)
        {
            UpdateApplyButton();
        }
        #endregion Events

        #region Behaviour
        /// <summary>
        /// The Contains check keeps repeated calls from adding the pages twice; tabPage3 is added
        /// right after tabPage2 to keep the order.
        /// </summary>
        private void AddClusterServiceTabs()
        {
            if(!tabControl1.TabPages.Contains(tabPage2))
            {
                tabControl1.TabPages.Add(tabPage2);
                tabControl1.TabPages.Add(tabPage3);
                serverComputerControl1.IsClusterServerPresent = true;
            }

            // display the 'Show Log Info' link that is right align with the OK button.
            linkLabelShowLog.Visible = true;
        }
        /// <summary>
        /// Writes each modified section in turn; a failure in one section is reported and the later
        /// sections are still tried. The exception is a failed config-path restore, which returns
        /// at once. restartService becomes true when the server list was saved or when the
        /// device-selection option changed.
        /// </summary>
        private void ApplyChanges()
        {
            bool restartService = false;

            // NOTE: Must Set Registration Server List Before Setting Cluster Server List Because
            // the configuration file needs to be written out for the cluster server and the cluster
            // server reads the configuration file. The cluster server is also notified directly
            // in order minimize delay.

            // Registration Server List
            if(serverComputerControl1.IsModified)
            {
                try
                {
                    // set the server list
                    _core.SetServerInfoList(serverComputerControl1.GetServerList());
                    // The flag is cleared before UpdateApplyButton so Apply stays enabled only for
                    // sections that are still unsaved.
                    serverComputerControl1.IsModified = false;
                    UpdateApplyButton();
                    restartService = true;
                }
                catch(CoreException ce)
                {
                    ReportError(Resources.ErrorSetServerList, ce);
                }
            }

            // Set the configuration path before setting the remaining parameters because
            // the parameter set function writes out a new configuration file to that path.
            // The Set Parameter function also restarts the service (if installed) so that
            // the changes the parameters take effect immediately.
            if(parameterControl1.IsConfigPathModified)
            {
                try
                {
                    // Only TmpPath is sent here; the other parameters go out in the SetParameters
                    // step below.
                    _core.SetRegSvcConfigPath(parameterControl1.GetParameters().TmpPath);
                }
                catch(CoreException ce)
                {
                    ReportError(Resources.ErrorSetConfigPath, ce);
                    // Restore the previous value to the display.
                    try
                    {
                        // Reads the path the service actually has and puts it back into the
                        // display while keeping the other displayed parameters.
                        ClusterParameters serviceParameters = _core.GetParameters();
                        ClusterParameters displayParameters = parameterControl1.GetParameters();
                        displayParameters.TmpPath = serviceParameters.TmpPath;
                        parameterControl1.SetParameters(displayParameters);
                    }
                    catch (Exception)
                    {
                        // Don't notify the user of the exception from the getting or setting the parameters
                        // since the ReportError function above has already notified them.
                        // Additionally, this function is being terminated due to a set error.
                        return;
                    }
                }
            }

            // User Def Security Config
            if(userAccountControl1.IsModified)
            {
                try
                {
                    // set the user list
                    _core.SetUserInfoList(userAccountControl1.GetUserList());
                    // Cleared only after a successful save, so a failed save leaves the edits
                    // pending for another Apply.
                    userAccountControl1.IsModified = false;
                    UpdateApplyButton();
                }
                catch(CoreException ce)
                {
                    ReportError(Resources.ErrorSetPermissions, ce);
                }
            }

            // Remaining Parameters
            if(parameterControl1.IsModified)
            {
                try
                {
                    ClusterParameters parameters = parameterControl1.GetParameters();

                    _core.SetParameters(parameters);
                    parameterControl1.IsModified = false;
                    // Example: loaded as true and saved as false gives true != false, so a restart
                    // is offered; |= keeps a true already set by the server list save.
                    restartService |= (_initialDeviceSelectionOptionValue != parameters.IsDeviceSelectionAllowed);
                    UpdateApplyButton();
                }
                catch(CoreException ce)
                {
                    ReportError(Resources.ErrorSetParameters, ce);
                }
            }

            // check if the service should be restarted because one or more parameter has changed.
            if(_core.IsClusterServiceInstalled && restartService != false)
            {
                DialogResult result = MessageBox.Show(Resources.QuestionRestartService, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if(result == DialogResult.Yes)
                {
                    try
                    {
                        // The restart runs on the worker; on success, RunWorkerCompleted chains a
                        // reload of the displayed data.
                        InitBackgroundWorker(BackgroundWorkerRequestCode.RestartService);
                    }
                    catch(CoreException ce)
                    {
                        ReportError(Resources.ErrorRestartService, ce);
                    }
                }
            }
            else
            {
                InitBackgroundWorker(GetRequiredTasks());
            }
        }
        private void UpdateApplyButton()
        {
            // Apply is enabled exactly while at least one of the three controls reports unsaved
            // edits.
            buttonApply.Enabled = IsModified();
        }
        private bool IsModified()
        {
            return serverComputerControl1.IsModified || userAccountControl1.IsModified || parameterControl1.IsModified;
        }
        private void RemoveClusterServiceTabs()
        {
            // Run from the constructor so that only the server tab remains until Form1_Load finds
            // the cluster service.
            tabControl1.TabPages.Remove(tabPage2);
            tabControl1.TabPages.Remove(tabPage3);
            serverComputerControl1.IsClusterServerPresent = false;
            // hide the 'Show Log Info' link that is right aligned with the OK button.
            linkLabelShowLog.Visible = false;
        }
        private void InitBackgroundWorker(BackgroundWorkerRequestCode requestCode)
        {
            // The tabs are disabled before the busy check, and RunWorkerCompleted enables them
            // again. While a run is active, a new request is not queued and returns here.
            tabControl1.Enabled = false;
            if(backgroundWorker1.IsBusy)
            {
                return;
            }
            // The request holds the same core the form uses, so the worker and the UI thread share
            // one Core instance.
            BackgroundWorkerRequest brr = new BackgroundWorkerRequest(_core);
            brr.RequestCode = requestCode;

            // display the busy message and gray-out the form.
            _busyDialog = new BusyDialog();
            // Shown non-modally so the UI thread keeps running and can handle RunWorkerCompleted,
            // which closes it.
            _busyDialog.Show();

            // The request arrives in DoWork as e.Argument.
            backgroundWorker1.RunWorkerAsync(brr);
        }
        /// <summary>
        /// Runs on a worker thread and touches no controls. The steps run in the order restart,
        /// user list, server list, parameters, and each is skipped once Result is not Success.
        /// Example: request 14 with a failing user list gives GetUserListFailed, and ServerInfoList
        /// and Parameters stay null.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorkerResponse reason = new BackgroundWorkerResponse();
            BackgroundWorkerRequest brr = e.Argument as BackgroundWorkerRequest;
            // An argument of another type makes no core calls and returns BadParam.
            if(brr == null)
            {
                reason.Result = BackgroundWorkerResultCode.BadParam;
            }
            else
            {
                // note the request type.
                reason.Request = brr.RequestCode;

                // Result is still its default Success here; the restart runs for a RestartService
                // or SetAccount request.
                if(reason.Result == BackgroundWorkerResultCode.Success && ((brr.RequestCode & BackgroundWorkerRequestCode.RestartService) != 0 || (brr.RequestCode & BackgroundWorkerRequestCode.SetAccount) != 0))
                {
                    try
                    {
                        brr.Core.RestartClusterService();
                    }
                    catch(CoreException ce)
                    {
                        reason.Exception = ce;
                        reason.Result = BackgroundWorkerResultCode.ServiceRestartFailed;
                    }
                }
                if(reason.Result == BackgroundWorkerResultCode.Success && (brr.RequestCode & BackgroundWorkerRequestCode.GetUserList) != 0)
                {
                    try
                    {
                        reason.UserInfoList = brr.Core.GetUserInfoList();
                    }
                    catch(CoreException ce)
                    {
                        reason.Exception = ce;
                        reason.Result = BackgroundWorkerResultCode.GetUserListFailed;
                    }
                }
                if(reason.Result == BackgroundWorkerResultCode.Success && (brr.RequestCode & BackgroundWorkerRequestCode.GetServerList) != 0)
                {
                    try
                    {
                        reason.ServerInfoList = brr.Core.GetServerInfoList();
                    }
                    catch(CoreException ce)
                    {
                        reason.Exception = ce;
                        reason.Result = BackgroundWorkerResultCode.GetServerListFailed;
                    }
                }
                if(reason.Result == BackgroundWorkerResultCode.Success && (brr.RequestCode & BackgroundWorkerRequestCode.GetParameters) != 0)
                {
                    try
                    {
                        reason.Parameters = brr.Core.GetParameters();
                    }
                    catch(CoreException ce)
                    {
                        reason.Exception = ce;
                        reason.Result = BackgroundWorkerResultCode.GetParametersFailed;
                    }
                }
            }
            // Passed to RunWorkerCompleted on the UI thread as e.Result.
            e.Result = reason;
        }
        /// <summary>
        /// Closes the busy dialog first so an error box or the account dialog is not covered by it,
        /// then acts on the result code. BadParam has no case, so that result only re-enables the
        /// tabs.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorkerResponse brr = e.Result as BackgroundWorkerResponse;

            // close the busy message...
            if(_busyDialog != null)
            {
                _busyDialog.Close();
                _busyDialog = null;
            }

            if(brr != null)
            {
                switch(brr.Result)
                {
                    case BackgroundWorkerResultCode.Success:
                        {
                            SetData(brr);

                            // Exact equality, so only a lone RestartService or SetAccount request
                            // chains a reload; the reload's flag set never equals these, so at
                            // most one reload follows.
                            if(brr.Request == BackgroundWorkerRequestCode.RestartService ||
                                brr.Request == BackgroundWorkerRequestCode.SetAccount)
                            {
                                InitBackgroundWorker(GetRequiredTasks());
                            }
                        }
                        break;

                    case BackgroundWorkerResultCode.GetServerListFailed:
                        ReportError(Resources.ErrorGetServerList, brr.Exception);
                        break;

                    case BackgroundWorkerResultCode.GetUserListFailed:
                        ReportError(Resources.ErrorGetUserList, brr.Exception);
                        break;

                    case BackgroundWorkerResultCode.GetParametersFailed:
                        ReportError(Resources.ErrorGetParameters, brr.Exception);
                        break;

                    case BackgroundWorkerResultCode.ServiceRestartFailed:
                        ReportError(Resources.ErrorStartService, brr.Exception);
                        // need to change the account if the user gave us a bad password.
                        if(brr.Request == BackgroundWorkerRequestCode.SetAccount)
                        {
                            // A failed restart after an account change usually means bad
                            // credentials, so the account prompt returns and starts a new run
                            // itself.
                            DisplayUserAccountDialog();
                        }
                        break;
                }

                // close the configuration and admin program if these errors are returned
                if(brr.Exception != null && brr.Exception.ErrorCode == PoINT.RegSvc.Core.ErrorCode.ServiceNotRunning)
                {
                    Close();
                }
            }
            tabControl1.Enabled = true;
        }
        private BackgroundWorkerRequestCode GetRequiredTasks()
        {
            // Example: with the cluster service installed the result is 2 | 4 | 8 = 14; without
            // it, only GetServerList (2), matching the tabs shown.
            BackgroundWorkerRequestCode requestCode = BackgroundWorkerRequestCode.GetServerList;
            if(_core.IsClusterServiceInstalled)
            {
                requestCode |= BackgroundWorkerRequestCode.GetUserList;
                requestCode |= BackgroundWorkerRequestCode.GetParameters;
            }
            return requestCode;
        }
        private void SetData(BackgroundWorkerResponse response)
        {
            // Only non-null parts of the response reach the controls. Loading parameters also
            // resets the device-selection baseline that ApplyChanges compares against.
            ClusterParameters parm = null;
            if(response != null)
            {
                if(response.ServerInfoList != null)
                {
                    serverComputerControl1.SetServerList(response.ServerInfoList);
                }
                if(response.UserInfoList != null)
                {
                    userAccountControl1.SetUserList(response.UserInfoList);
                }
                parm = response.Parameters;
                if(parm != null)
                {
                    parameterControl1.SetParameters(parm);
                    _initialDeviceSelectionOptionValue = parm.IsDeviceSelectionAllowed;
                }
            }
        }

        
        /// <summary>
        /// The help icon and linkLabel1 open the same help topic.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            HelpProvider.DisplayHelp("controlserver1.htm");
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            HelpProvider.DisplayHelp("controlserver1.htm");
        }

        private void linkLabelSelectLanguage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DisplayLanguageSelectionDialog();
        }

        private void linkLabelShowLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DisplayLogFile();
        }
        /// <summary>
        /// Starts the log viewer from a folder beside the application folder and passes it a
        /// two-letter language switch and the quoted log file path. Example: culture "de-DE" gives
        /// arguments like /de "...\ClusterSvc.log", while "fr-CA" becomes "en-US" and so gives /en.
        /// </summary>
        private void DisplayLogFile()
        {
            string executingDir = Application.StartupPath;
            string commonAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            // Set different languages for the log file.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;

            // Force English for languages that check the language the user
            // is typing in against the log file language that has to be English.
            if(culture.Name.StartsWith("fr") || culture.Name.StartsWith("ja"))
            {
                culture = new CultureInfo("en-US");
            }

            System.Diagnostics.Process process = new System.Diagnostics.Process();

            // set the full path to the LogViewer.exe
            // parent directory of the startup directory,
            // into LogViewer(Dir):      ../LogViewer/LogViewer.exe
            executingDir = Path.GetDirectoryName(executingDir);
            executingDir = Path.Combine(executingDir, "LogViewer");
            executingDir = Path.Combine(executingDir, "LogViewer.exe");

            // set the full path to the log file:
            // (commonAppDataDir)/PoINT/PoINT Publisher/ClusterSvc.log
            commonAppDataDir = Path.Combine(commonAppDataDir, "PoINT");
            commonAppDataDir = Path.Combine(commonAppDataDir, "PoINT Publisher");
            commonAppDataDir = Path.Combine(commonAppDataDir, "ClusterSvc.log");

            process.StartInfo.FileName = executingDir;
            // Substring(0, 2) keeps only the language part of the culture name, e.g. "en" from
            // "en-US".
            process.StartInfo.Arguments = String.Format("/{0} \"{1}\"", culture.Name.Substring(0, 2), commonAppDataDir);

            try
            {
                // Any failure to start the process, not only a missing file, leads to the same
                // generic error box.
                process.Start();
            }
            catch
            {
                // the user may have moved the directories, and the expected
                // file isn't there.
                ReportError(Resources.OpenLogViewerFailed);
            }
        }

        /// <summary>
        /// The chosen language is only stored in the registry; the notice tells the user it applies
        /// after a restart. Cancel writes nothing.
        /// </summary>
        private void DisplayLanguageSelectionDialog()
        {
            LanguageSelectionDialog dlg = new LanguageSelectionDialog();
            dlg.SelectedLanguage = LanguageManagement.GetLanguageFromRegistry();
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                LanguageManagement.WriteLanguageToRegistry(dlg.SelectedLanguage);
                MessageBox.Show(Resources.InfoRestartRequired, Resources.LabelNote, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion Behaviour

        #region Windows Form Designer generated code
        private IContainer components;
        private Label label1;
        private Button buttonClose;
        private Button buttonApply;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private ServerComputerControl serverComputerControl1;
        private UserAccountControl userAccountControl1;
        private ParameterControl parameterControl1;
        private BackgroundWorker backgroundWorker1;
        private PictureBox pictureBox1;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabelSelectLanguage;
        private LinkLabel linkLabelShowLog;

        /// <summary>
        /// Disposes only the container made for components; the core is released separately in
        /// Form1_FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds all three tab pages and wires every event handler; tabPage2 and tabPage3 are
        /// added here and then removed by the constructor until Form1_Load decides. buttonClose has
        /// DialogResult.OK, and its Click handler still runs before the form closes.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.label1 = new Label();
            this.buttonClose = new Button();
            this.buttonApply = new Button();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.serverComputerControl1 = new ServerComputerControl();
            this.tabPage2 = new TabPage();
            this.userAccountControl1 = new UserAccountControl();
            this.tabPage3 = new TabPage();
            this.parameterControl1 = new ParameterControl();
            this.backgroundWorker1 = new BackgroundWorker();
            this.linkLabel1 = new LinkLabel();
            this.pictureBox1 = new PictureBox();
            this.linkLabelSelectLanguage = new LinkLabel();
            this.linkLabelShowLog = new LinkLabel();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonClose
            // 
            this.buttonClose.AccessibleDescription = null;
            this.buttonClose.AccessibleName = null;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.BackgroundImage = null;
            this.buttonClose.DialogResult = DialogResult.OK;
            this.buttonClose.Font = null;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.AccessibleDescription = null;
            this.buttonApply.AccessibleName = null;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.BackgroundImage = null;
            this.buttonApply.Font = null;
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new EventHandler(this.buttonApply_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = null;
            this.tabControl1.AccessibleName = null;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = null;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Font = null;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleDescription = null;
            this.tabPage1.AccessibleName = null;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.serverComputerControl1);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // serverComputerControl1
            // 
            this.serverComputerControl1.AccessibleDescription = null;
            this.serverComputerControl1.AccessibleName = null;
            resources.ApplyResources(this.serverComputerControl1, "serverComputerControl1");
            this.serverComputerControl1.BackgroundImage = null;
            this.serverComputerControl1.Font = null;
            this.serverComputerControl1.IsClusterServerInstalled = false;
            this.serverComputerControl1.IsClusterServerPresent = false;
            this.serverComputerControl1.IsModified = false;
            this.serverComputerControl1.Name = "serverComputerControl1";
            this.serverComputerControl1.ServerListModified += new EventHandler(this.serverComputerControl1_ServerListModified);
            // 
            // tabPage2
            // 
            this.tabPage2.AccessibleDescription = null;
            this.tabPage2.AccessibleName = null;
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BackgroundImage = null;
            this.tabPage2.Controls.Add(this.userAccountControl1);
            this.tabPage2.Font = null;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // userAccountControl1
            // 
            this.userAccountControl1.AccessibleDescription = null;
            this.userAccountControl1.AccessibleName = null;
            resources.ApplyResources(this.userAccountControl1, "userAccountControl1");
            this.userAccountControl1.BackgroundImage = null;
            this.userAccountControl1.Font = null;
            this.userAccountControl1.IsModified = false;
            this.userAccountControl1.Name = "userAccountControl1";
            this.userAccountControl1.UserPermissionsModified += new EventHandler(this.userAccountControl1_UserPermissionsModified);
            // 
            // tabPage3
            // 
            this.tabPage3.AccessibleDescription = null;
            this.tabPage3.AccessibleName = null;
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.BackgroundImage = null;
            this.tabPage3.Controls.Add(this.parameterControl1);
            this.tabPage3.Font = null;
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // parameterControl1
            // 
            this.parameterControl1.AccessibleDescription = null;
            this.parameterControl1.AccessibleName = null;
            resources.ApplyResources(this.parameterControl1, "parameterControl1");
            this.parameterControl1.BackgroundImage = null;
            this.parameterControl1.Font = null;
            this.parameterControl1.IsModified = false;
            this.parameterControl1.Name = "parameterControl1";
            this.parameterControl1.ParameterModified += new EventHandler(this.parameterControl1_ParameterModified);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AccessibleDescription = null;
            this.linkLabel1.AccessibleName = null;
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Font = null;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Cursor = Cursors.Hand;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = Resources.help_24x24;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // linkLabelSelectLanguage
            // 
            this.linkLabelSelectLanguage.AccessibleDescription = null;
            this.linkLabelSelectLanguage.AccessibleName = null;
            resources.ApplyResources(this.linkLabelSelectLanguage, "linkLabelSelectLanguage");
            this.linkLabelSelectLanguage.Font = null;
            this.linkLabelSelectLanguage.Name = "linkLabelSelectLanguage";
            this.linkLabelSelectLanguage.TabStop = true;
            this.linkLabelSelectLanguage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelSelectLanguage_LinkClicked);
            // 
            // linkLabelShowLog
            // 
            this.linkLabelShowLog.AccessibleDescription = null;
            this.linkLabelShowLog.AccessibleName = null;
            resources.ApplyResources(this.linkLabelShowLog, "linkLabelShowLog");
            this.linkLabelShowLog.Font = null;
            this.linkLabelShowLog.Name = "linkLabelShowLog";
            this.linkLabelShowLog.TabStop = true;
            this.linkLabelShowLog.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelShowLog_LinkClicked);
            // 
            // Form1
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.linkLabelShowLog);
            this.Controls.Add(this.linkLabelSelectLanguage);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Load += new EventHandler(this.Form1_Load);
            this.Shown += new EventHandler(this.Form1_Shown);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Windows Form Designer generated code
}
}

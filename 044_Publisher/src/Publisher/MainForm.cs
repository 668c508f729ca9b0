/*
 * Hosts the main window, where a navigation tree on the left selects which of thirteen stacked
 * job, device, job-list, tools and quality-check panels in panelSwitch is visible. The
 * m_panelTable lookup maps each NodeId to its panel. The constructor builds that table and
 * authorizes the AV SDK, blocking the disc-recording nodes and menu items when authorization
 * fails. Load restores the window geometry, subscribes to SDK messages and to the
 * CommunicationClient singleton's events, and connects to the configured server through a
 * background delegate while a splash screen shows. Server notifications are marshalled onto the UI
 * thread and passed to the device and job-list panels or to FileTransferManager. Closing can be
 * deferred by a 300 ms timer while file transfers are aborted; the form then unsubscribes and
 * saves its list and window dimensions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PoINT.AVSDK;
using PoINT.DORRODOR.Net;
using PoINT.DORRODOR.Tools;
using PoINT.Tools.Logging;
using Publisher.Common;
using Publisher.Controls;
using Publisher.Controls.TreeClasses;
using Publisher.Dialogs;
using Publisher.Properties;
using Publisher.Tools;
using Publisher.Views;

using JobStatus = PoINT.DORRODOR.Net.JobStatus;
using LogType = PoINT.Tools.Logging.LogType;
using LogLevel = PoINT.Tools.Logging.LogLevel;
using PrintJob = PoINT.DORRODOR.Net.PrintJob;
using TreeNode = Publisher.Controls.TreeClasses.TreeNode;
using HelpProvider = Publisher.Tools.HelpProvider;
using Device = PoINT.DORRODOR.Net.Device;
using Base = PoINT.AVSDK.Base;

namespace Publisher
{
	/// <summary>
	/// Main application window. Its state is the panel table, the lazily created setup,
	/// notification and label pool windows, and the event handler delegates that are attached on
	/// Load and detached on close.
	/// </summary>
	public class MainForm : Form
	{
		#region Private Structures

		/// <summary>
		/// Pairs a navigation NodeId with the panel shown for it. The constructor rejects a null
		/// panel, so the switching loops and LayoutPanels can use Panel without checks.
		/// </summary>
		private struct PanelStruct
		{
			private NodeId m_panelIndex;
			private UserControl m_panel;

			public PanelStruct(NodeId panelIndex, UserControl panel)
			{
				if (panel == null)
					throw new ArgumentNullException("panel");

				m_panelIndex = panelIndex;
				m_panel = panel;
			}

			public NodeId Index { get { return m_panelIndex; } }

			public UserControl Panel { get { return m_panel; } }
		}

		#endregion

		#region Private Fields

		private IContainer components;
		/// <summary>
		/// Filled once in the constructor. No NodeId appears twice, so the first switching loop in
		/// treeViewNavibar_SelectionChanged shows at most one panel. LabelEditor, LogViewer,
		/// LabelPool and Setup have no entry, because the selection handler maps them to Tools or
		/// Tasks before searching.
		/// </summary>
		private readonly PanelStruct[] m_panelTable;
		/// <summary>
		/// Stays null when the SDK is not authorized or subscribing failed; UnregisterAVSDKEvents
		/// uses that to skip the detach.
		/// </summary>
		private AvMessageEventHandler m_avMessageEventHandler = null;
		private Panel panelMain;
		private Splitter splitter1;
		private Panel panelSwitch;
		private Panel panelTree;
		private WelcomePanel panelWelcome;
		private DataJobPanel panelDataJob;
		private CopyJobPanel panelCopyJob;
		private AudioJobPanel panelAudioJob;
		private ImageJobPanel panelImageJob;
		private PrintJobPanel panelPrintJob;
		private DeviceOverviewPanel panelDeviceOverview;
		private DevicePanel panelDevice;
		private JobListOverviewPanel panelJobListOverview;
		private JobListPanel panelJobList;
		private ToolsPanel panelTools;
		/// <summary>
		/// Reused while not disposed. DisplayStatusInfoDialog resets it to null when a newly
		/// created dialog refuses the notification.
		/// </summary>
		ServerNotificationDialog m_notificationDialog;
		/// <summary>
		/// Modeless setup window, reused while not disposed; its Closed event runs
		/// SetupDialog_Closed.
		/// </summary>
		SetupDialog m_setupDialog;
		private VideoJobPanel panelVideoJob;

		/// <summary>
		/// Set once by AuthorizeAVSDK in the constructor and read later by RegisterAVSDKEvents
		/// during Load.
		/// </summary>
		private bool _isAuthorized;

		/// <summary>
		/// These three delegates are stored so that UnregisterCommunicationClientEvents detaches
		/// the handlers that RegisterCommunicationClientEvents attached.
		/// </summary>
		RemoteEventHandler _notificationReceivedHandler;
		ProductionUnitEventHandler _productionUnitAddedHandler;
		ProductionUnitEventHandler _productionUnitRemovedHandler;
		private QualityCheckJobPanel qualityCheckPanel;
		/// <summary>
		/// Single label pool window, created on first use and recreated after it has been disposed.
		/// </summary>
		LabelPool m_labelPool;
		/// <summary>
		/// Runs only during a deferred shutdown. Its Tick checks FileTransferManager every 300 ms.
		/// While the timer is enabled, MainForm_FormClosing treats any close request as arriving
		/// during that wait.
		/// </summary>
		private System.Windows.Forms.Timer timerTerminate;

		/// <summary>
		/// Serializes appends to the per-job debug log files written by PrintJobLog.
		/// </summary>
		private Object tmpLock = new Object();

		#endregion

		#region Control Declarations

		private Publisher.Controls.SideView treeViewNavibar;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripMenuItem menuItem14;
		private System.Windows.Forms.ToolStripMenuItem menuItemTasks;
		private System.Windows.Forms.ToolStripMenuItem menuItemExit;
		private System.Windows.Forms.ToolStripMenuItem menuItemDataJob;
		private System.Windows.Forms.ToolStripMenuItem menuItemCopyJob;
		private System.Windows.Forms.ToolStripMenuItem menuItemImageJob;
		private System.Windows.Forms.ToolStripMenuItem menuItemPrintJob;
		private System.Windows.Forms.ToolStripMenuItem menuItemJobList;
		private System.Windows.Forms.ToolStripMenuItem menuItemDevices;
		internal System.Windows.Forms.ToolStripMenuItem menuItemTools;
		private System.Windows.Forms.ToolStripMenuItem menuItemLabelEditor;
		private System.Windows.Forms.ToolStripMenuItem menuItemLabelPool;
		private System.Windows.Forms.ToolStripMenuItem menuItemLogViewer;
		private System.Windows.Forms.ToolStripMenuItem menuItemAbout;
		private System.Windows.Forms.ToolStripMenuItem menuItemAboutPP;
		private System.Windows.Forms.ToolStripMenuItem menuItemAudioJob;
		private System.Windows.Forms.ToolStripMenuItem menuItemActiveJobs;
		private System.Windows.Forms.ToolStripMenuItem menuItemDeviceOverview;
		private System.Windows.Forms.ToolStripMenuItem menuItemSetup;
		private System.Windows.Forms.ToolStripMenuItem menuItemVideoDisc;

		#endregion

		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.ToolStripMenuItem menuItemQualityCheck;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripSeparator menuItemJobListSeparator;
		private System.Windows.Forms.ToolStripSeparator menuItem2;
		private System.Windows.Forms.ToolStripSeparator menuItem12;
		private System.Windows.Forms.ToolStripSeparator menuItem1;

		#region Construction, Initialization

		/// <summary>
		/// The order of steps matters. InitializeComponent must create the panels before
		/// m_panelTable references them, and AuthorizeAVSDK must run before Load because
		/// RegisterAVSDKEvents reads _isAuthorized.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			components = new Container();

			// The array order is also the search order of the switching loops. Since each NodeId
			// occurs once, the order does not change which panel is shown.
			m_panelTable = new PanelStruct[]
				{
					new PanelStruct(NodeId.Tasks, panelWelcome),
					new PanelStruct(NodeId.Data, panelDataJob),
					new PanelStruct(NodeId.Audio, panelAudioJob),
                    new PanelStruct(NodeId.Video, panelVideoJob),
                    new PanelStruct(NodeId.Copy, panelCopyJob),
					new PanelStruct(NodeId.Image, panelImageJob),
					new PanelStruct(NodeId.Print, panelPrintJob),
					new PanelStruct(NodeId.JoblistOverview, panelJobListOverview),
					new PanelStruct(NodeId.Joblist, panelJobList),                 
					new PanelStruct(NodeId.DeviceOverview, panelDeviceOverview),
					new PanelStruct(NodeId.Device, panelDevice),				
					new PanelStruct(NodeId.Tools, panelTools),
					new PanelStruct(NodeId.QualityCheck, qualityCheckPanel)
				};

			SetProductName();

			// A failed authorization only blocks nodes and menu items; the window still opens.
			AuthorizeAVSDK();

			// Stacks every panel at the same origin and size, so visibility alone decides which
			// panel is seen.
			LayoutPanels();

			InitializeLabelIndexer();
		}

		/// <summary>
		/// Runs its body only when no IndexPaths setting exists, so a stored value is never
		/// replaced. Example: a StartupPath of C:\App\bin gives the index path C:\App\LE_Samples.
		/// </summary>
		private void InitializeLabelIndexer()
		{
			// 
			//  need to initialize a Label Indexer with standard
			//  paths (executable path) to provide support for
			//  label sets with "*" as connection string ... 
			//
			//  If there are some paths stored in the registry (user might have changed them from via the LabelEditor)
			//  don't overwrite them ...
			//
			String pathStr = ApplicationSettings.GetProfileString("Config.Paths", "IndexPaths", String.Empty);

			if (String.IsNullOrEmpty(pathStr))
			{
				// Any exception while computing or writing the path is swallowed. In that case the
				// label indexer is simply not started.
				try
				{
					String baseDir = Application.StartupPath;

					// goto parent dir (Publisher) ...
					if (!String.IsNullOrEmpty(baseDir))
					{
						baseDir = Path.GetDirectoryName(baseDir);

						// ... and append default label config dir ...
						baseDir = Path.Combine(baseDir,"LE_Samples");

						// ... write path setting into the app cfg ...
						ApplicationSettings.WriteProfileValue("Config.Paths", "IndexPaths", baseDir);

						// ... and index all labels in the startup dir:
						PoINT.DORRODOR.Tools.LabelIndexer.GetInstance().StartIndexing();
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Uses the resource texts of the setup and about menu items as format strings, so a {0} in
		/// them becomes Program.ProductName.
		/// </summary>
		private void SetProductName()
		{
			Text = Program.ProductName;

			menuItemSetup.Text = string.Format(menuItemSetup.Text, Program.ProductName);
			menuItemAboutPP.Text = string.Format(menuItemAboutPP.Text, Program.ProductName);
		}

		/// <summary>
		/// Disposes the components container, which holds the timer and other components, before
		/// the base form disposes its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the menu tree and stacks all thirteen view panels inside panelSwitch. It places
		/// the tree panel, splitter and switch panel in panelMain and wires the click,
		/// RecordingStarted, LinkClicked, NodeSelected, Load and FormClosing events to the handlers
		/// below. Texts, sizes and docking come from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.menuItemTasks = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemDataJob = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAudioJob = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemVideoDisc = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemCopyJob = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemImageJob = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemPrintJob = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemQualityCheck = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemJobList = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemActiveJobs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemJobListSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemDevices = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemDeviceOverview = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemLabelEditor = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemLabelPool = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem12 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemLogViewer = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem14 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAboutPP = new System.Windows.Forms.ToolStripMenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.panelSwitch = new System.Windows.Forms.Panel();
			this.qualityCheckPanel = new Publisher.Views.QualityCheckJobPanel();
			this.panelVideoJob = new Publisher.Views.VideoJobPanel();
			this.panelTools = new Publisher.Views.ToolsPanel();
			this.panelJobList = new Publisher.Views.JobListPanel();
			this.panelJobListOverview = new Publisher.Views.JobListOverviewPanel();
			this.panelDevice = new Publisher.Views.DevicePanel();
			this.panelDeviceOverview = new Publisher.Views.DeviceOverviewPanel();
			this.panelPrintJob = new Publisher.Views.PrintJobPanel();
			this.panelImageJob = new Publisher.Views.ImageJobPanel();
			this.panelAudioJob = new Publisher.Views.AudioJobPanel();
			this.panelCopyJob = new Publisher.Views.CopyJobPanel();
			this.panelDataJob = new Publisher.Views.DataJobPanel();
			this.panelWelcome = new Publisher.Views.WelcomePanel();
			this.panelMain = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelTree = new System.Windows.Forms.Panel();
			this.treeViewNavibar = new Publisher.Controls.SideView();
			this.timerTerminate = new System.Windows.Forms.Timer(this.components);
			this.mainMenu.SuspendLayout();
			this.panelSwitch.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.panelTree.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemTasks,
				this.menuItemJobList,
				this.menuItemDevices,
				this.menuItemTools,
				this.menuItemAbout});
			resources.ApplyResources(this.mainMenu, "mainMenu");
			this.mainMenu.Name = "mainMenu";
			// 
			// menuItemTasks
			// 
			this.menuItemTasks.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemDataJob,
				this.menuItemAudioJob,
				this.menuItemVideoDisc,
				this.menuItemCopyJob,
				this.menuItemImageJob,
				this.menuItemPrintJob,
				this.menuItemQualityCheck,
				this.menuItem1,
				this.menuItemSetup,
				this.toolStripMenuItem1,
				this.menuItemExit});
			this.menuItemTasks.Name = "menuItemTasks";
			resources.ApplyResources(this.menuItemTasks, "menuItemTasks");
			// 
			// menuItemDataJob
			// 
			this.menuItemDataJob.Name = "menuItemDataJob";
			resources.ApplyResources(this.menuItemDataJob, "menuItemDataJob");
			this.menuItemDataJob.Click += new System.EventHandler(this.menuItemDataJob_Click);
			// 
			// menuItemAudioJob
			// 
			this.menuItemAudioJob.Name = "menuItemAudioJob";
			resources.ApplyResources(this.menuItemAudioJob, "menuItemAudioJob");
			this.menuItemAudioJob.Click += new System.EventHandler(this.menuItemAudioJob_Click);
			// 
			// menuItemVideoDisc
			// 
			this.menuItemVideoDisc.Name = "menuItemVideoDisc";
			resources.ApplyResources(this.menuItemVideoDisc, "menuItemVideoDisc");
			this.menuItemVideoDisc.Click += new System.EventHandler(this.menuItemVideoDisc_Click);
			// 
			// menuItemCopyJob
			// 
			this.menuItemCopyJob.Name = "menuItemCopyJob";
			resources.ApplyResources(this.menuItemCopyJob, "menuItemCopyJob");
			this.menuItemCopyJob.Click += new System.EventHandler(this.menuItemCopyJob_Click);
			// 
			// menuItemImageJob
			// 
			this.menuItemImageJob.Name = "menuItemImageJob";
			resources.ApplyResources(this.menuItemImageJob, "menuItemImageJob");
			this.menuItemImageJob.Click += new System.EventHandler(this.menuItemImageJob_Click);
			// 
			// menuItemPrintJob
			// 
			this.menuItemPrintJob.Name = "menuItemPrintJob";
			resources.ApplyResources(this.menuItemPrintJob, "menuItemPrintJob");
			this.menuItemPrintJob.Click += new System.EventHandler(this.menuItemPrintJob_Click);
			// 
			// menuItemQualityCheck
			// 
			this.menuItemQualityCheck.Name = "menuItemQualityCheck";
			resources.ApplyResources(this.menuItemQualityCheck, "menuItemQualityCheck");
			this.menuItemQualityCheck.Click += new System.EventHandler(this.menuItemQualityCheck_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Name = "menuItem1";
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// menuItemSetup
			// 
			this.menuItemSetup.Name = "menuItemSetup";
			resources.ApplyResources(this.menuItemSetup, "menuItemSetup");
			this.menuItemSetup.Click += new System.EventHandler(this.menuItemSetup_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// menuItemExit
			// 
			this.menuItemExit.Name = "menuItemExit";
			resources.ApplyResources(this.menuItemExit, "menuItemExit");
			this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
			// 
			// menuItemJobList
			// 
			this.menuItemJobList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemActiveJobs,
				this.menuItemJobListSeparator});
			this.menuItemJobList.Name = "menuItemJobList";
			resources.ApplyResources(this.menuItemJobList, "menuItemJobList");
			// 
			// menuItemActiveJobs
			// 
			this.menuItemActiveJobs.Name = "menuItemActiveJobs";
			resources.ApplyResources(this.menuItemActiveJobs, "menuItemActiveJobs");
			this.menuItemActiveJobs.Click += new System.EventHandler(this.menuItemActiveJobs_Click);
			// 
			// menuItemJobListSeparator
			// 
			this.menuItemJobListSeparator.Name = "menuItemJobListSeparator";
			resources.ApplyResources(this.menuItemJobListSeparator, "menuItemJobListSeparator");
			// 
			// menuItemDevices
			// 
			this.menuItemDevices.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemDeviceOverview,
				this.menuItem2});
			resources.ApplyResources(this.menuItemDevices, "menuItemDevices");
			this.menuItemDevices.Name = "menuItemDevices";
			// 
			// menuItemDeviceOverview
			// 
			this.menuItemDeviceOverview.Name = "menuItemDeviceOverview";
			resources.ApplyResources(this.menuItemDeviceOverview, "menuItemDeviceOverview");
			this.menuItemDeviceOverview.Click += new System.EventHandler(this.menuItemDeviceOverview_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Name = "menuItem2";
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// menuItemTools
			// 
			this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItemLabelEditor,
				this.menuItemLabelPool,
				this.menuItem12,
				this.menuItemLogViewer});
			this.menuItemTools.Name = "menuItemTools";
			resources.ApplyResources(this.menuItemTools, "menuItemTools");
			// 
			// menuItemLabelEditor
			// 
			this.menuItemLabelEditor.Name = "menuItemLabelEditor";
			resources.ApplyResources(this.menuItemLabelEditor, "menuItemLabelEditor");
			this.menuItemLabelEditor.Click += new System.EventHandler(this.menuItemLabelEditor_Click);
			// 
			// menuItemLabelPool
			// 
			this.menuItemLabelPool.Name = "menuItemLabelPool";
			resources.ApplyResources(this.menuItemLabelPool, "menuItemLabelPool");
			this.menuItemLabelPool.Click += new System.EventHandler(this.menuItemLabelPool_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Name = "menuItem12";
			resources.ApplyResources(this.menuItem12, "menuItem12");
			// 
			// menuItemLogViewer
			// 
			this.menuItemLogViewer.Name = "menuItemLogViewer";
			resources.ApplyResources(this.menuItemLogViewer, "menuItemLogViewer");
			this.menuItemLogViewer.Click += new System.EventHandler(this.menuItemLogViewer_Click);
			// 
			// menuItemAbout
			// 
			this.menuItemAbout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem14,
				this.menuItemAboutPP});
			this.menuItemAbout.Name = "menuItemAbout";
			resources.ApplyResources(this.menuItemAbout, "menuItemAbout");
			// 
			// menuItem14
			// 
			this.menuItem14.Name = "menuItem14";
			resources.ApplyResources(this.menuItem14, "menuItem14");
			this.menuItem14.Click += new System.EventHandler(this.menuItemDisplayHelp_Click);
			// 
			// menuItemAboutPP
			// 
			this.menuItemAboutPP.Name = "menuItemAboutPP";
			resources.ApplyResources(this.menuItemAboutPP, "menuItemAboutPP");
			this.menuItemAboutPP.Click += new System.EventHandler(this.menuItemAboutPP_Click);
			// 
			// statusBar
			// 
			resources.ApplyResources(this.statusBar, "statusBar");
			this.statusBar.Name = "statusBar";
			// 
			// panelSwitch
			// 
			this.panelSwitch.BackColor = System.Drawing.Color.White;
			this.panelSwitch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelSwitch.Controls.Add(this.qualityCheckPanel);
			this.panelSwitch.Controls.Add(this.panelVideoJob);
			this.panelSwitch.Controls.Add(this.panelTools);
			this.panelSwitch.Controls.Add(this.panelJobList);
			this.panelSwitch.Controls.Add(this.panelJobListOverview);
			this.panelSwitch.Controls.Add(this.panelDevice);
			this.panelSwitch.Controls.Add(this.panelDeviceOverview);
			this.panelSwitch.Controls.Add(this.panelPrintJob);
			this.panelSwitch.Controls.Add(this.panelImageJob);
			this.panelSwitch.Controls.Add(this.panelAudioJob);
			this.panelSwitch.Controls.Add(this.panelCopyJob);
			this.panelSwitch.Controls.Add(this.panelDataJob);
			this.panelSwitch.Controls.Add(this.panelWelcome);
			resources.ApplyResources(this.panelSwitch, "panelSwitch");
			this.panelSwitch.Name = "panelSwitch";
			// 
			// qualityCheckPanel
			// 
			resources.ApplyResources(this.qualityCheckPanel, "qualityCheckPanel");
			this.qualityCheckPanel.BackColor = System.Drawing.Color.White;
			this.qualityCheckPanel.Name = "qualityCheckPanel";
			this.qualityCheckPanel.RecordingStarted += new System.EventHandler(this.BuilderPanel_RecordingStarted);
			// 
			// panelVideoJob
			// 
			resources.ApplyResources(this.panelVideoJob, "panelVideoJob");
			this.panelVideoJob.BackColor = System.Drawing.Color.White;
			this.panelVideoJob.Name = "panelVideoJob";
			this.panelVideoJob.RecordingStarted += new System.EventHandler(this.BuilderPanel_RecordingStarted);
			// 
			// panelTools
			// 
			resources.ApplyResources(this.panelTools, "panelTools");
			this.panelTools.BackColor = System.Drawing.Color.White;
			this.panelTools.Name = "panelTools";
			this.panelTools.LinkClicked += new Publisher.Views.LinkHandler(this.toolPanel_ButtonClicked);
			// 
			// panelJobList
			// 
			resources.ApplyResources(this.panelJobList, "panelJobList");
			this.panelJobList.BackColor = System.Drawing.Color.White;
			this.panelJobList.Name = "panelJobList";
			// 
			// panelJobListOverview
			// 
			resources.ApplyResources(this.panelJobListOverview, "panelJobListOverview");
			this.panelJobListOverview.BackColor = System.Drawing.Color.White;
			this.panelJobListOverview.Name = "panelJobListOverview";
			// 
			// panelDevice
			// 
			resources.ApplyResources(this.panelDevice, "panelDevice");
			this.panelDevice.BackColor = System.Drawing.Color.White;
			this.panelDevice.Name = "panelDevice";
			// 
			// panelDeviceOverview
			// 
			resources.ApplyResources(this.panelDeviceOverview, "panelDeviceOverview");
			this.panelDeviceOverview.BackColor = System.Drawing.Color.White;
			this.panelDeviceOverview.Name = "panelDeviceOverview";
			// 
			// panelPrintJob
			// 
			resources.ApplyResources(this.panelPrintJob, "panelPrintJob");
			this.panelPrintJob.BackColor = System.Drawing.Color.White;
			this.panelPrintJob.Name = "panelPrintJob";
			this.panelPrintJob.RecordingStarted += new System.EventHandler(this.BuilderPanel_RecordingStarted);
			// 
			// panelImageJob
			// 
			resources.ApplyResources(this.panelImageJob, "panelImageJob");
			this.panelImageJob.BackColor = System.Drawing.Color.White;
			this.panelImageJob.Name = "panelImageJob";
			this.panelImageJob.RecordingStarted += new System.EventHandler(this.BuilderPanel_RecordingStarted);
			// 
			// panelAudioJob
			// 
			resources.ApplyResources(this.panelAudioJob, "panelAudioJob");
			this.panelAudioJob.BackColor = System.Drawing.Color.White;
			this.panelAudioJob.Name = "panelAudioJob";
			this.panelAudioJob.RecordingStarted += new System.EventHandler(this.BuilderPanel_RecordingStarted);
			// 
			// panelCopyJob
			// 
			resources.ApplyResources(this.panelCopyJob, "panelCopyJob");
			this.panelCopyJob.BackColor = System.Drawing.Color.White;
			this.panelCopyJob.Name = "panelCopyJob";
			this.panelCopyJob.RecordingStarted += new System.EventHandler(this.BuilderPanel_RecordingStarted);
			// 
			// panelDataJob
			// 
			resources.ApplyResources(this.panelDataJob, "panelDataJob");
			this.panelDataJob.BackColor = System.Drawing.Color.White;
			this.panelDataJob.Name = "panelDataJob";
			this.panelDataJob.RecordingStarted += new System.EventHandler(this.BuilderPanel_RecordingStarted);
			// 
			// panelWelcome
			// 
			resources.ApplyResources(this.panelWelcome, "panelWelcome");
			this.panelWelcome.BackColor = System.Drawing.Color.White;
			this.panelWelcome.Name = "panelWelcome";
			this.panelWelcome.LinkClicked += new Publisher.Views.LinkHandler(this.welcomPanel_ButtonClicked);
			// 
			// panelMain
			// 
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Controls.Add(this.splitter1);
			this.panelMain.Controls.Add(this.panelSwitch);
			this.panelMain.Controls.Add(this.panelTree);
			this.panelMain.Name = "panelMain";
			// 
			// splitter1
			// 
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;
			// 
			// panelTree
			// 
			this.panelTree.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelTree.Controls.Add(this.treeViewNavibar);
			resources.ApplyResources(this.panelTree, "panelTree");
			this.panelTree.Name = "panelTree";
			// 
			// treeViewNavibar
			// 
			resources.ApplyResources(this.treeViewNavibar, "treeViewNavibar");
			this.treeViewNavibar.BackColor = System.Drawing.Color.WhiteSmoke;
			this.treeViewNavibar.Name = "treeViewNavibar";
			this.treeViewNavibar.SelectedNode = null;
			this.treeViewNavibar.NodeSelected += new Publisher.Controls.SideView.TreeEventHandler(this.treeViewNavibar_SelectionChanged);
			// 
			// timerTerminate
			// 
			this.timerTerminate.Interval = 300;
			this.timerTerminate.Tick += new System.EventHandler(this.timerTerminate_Tick);
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.mainMenu);
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.statusBar);
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.panelSwitch.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			this.panelTree.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Private Event Handlers

		/// <summary>
		/// Joins the text of all message items with " - "; for example, items "A" and "B" give "A -
		/// B". Errors and panics are logged at Normal level, warnings and infos only at Full level,
		/// and other message types are not logged. A panic then shows the severe error dialog and
		/// closes the window.
		/// </summary>
		private void AVSDK_MessageReceived(object sender, AvMessageEventArgs e)
		{
			StringBuilder builder = new StringBuilder();

			foreach (Base.avMsgItem item in e.Messages)
			{
				if (builder.Length > 0)
				{
					builder.Append(" - ");
				}

				builder.Append(item.lpStr);
			}

			switch (e.Type)
			{
				case Base.avMsgType.avMT_Error:
				case Base.avMsgType.avMT_Panic:
					Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.MessageUnlocalizedString,
				                              builder.ToString());
					break;
				case Base.avMsgType.avMT_Warning:
					Reporting.WriteLogMessage(LogType.Warning, LogLevel.Full, MessageID.MessageUnlocalizedString,
				                              builder.ToString());
					break;
				case Base.avMsgType.avMT_Info:
					Reporting.WriteLogMessage(LogType.Info, LogLevel.Full, MessageID.MessageUnlocalizedString,
				                              builder.ToString());
					break;
			}

			// This check comes after logging, so the panic text is already in the log when the
			// dialog offers to open the log viewer.
			if (e.Type== Base.avMsgType.avMT_Panic)
			{
				PanicClose();
			}
		}

		/// <summary>
		/// Each of the seven job panels wired in InitializeComponent raises RecordingStarted. The
		/// window then switches to the active jobs overview, where the new job appears.
		/// </summary>
		private void BuilderPanel_RecordingStarted(object sender, EventArgs e)
		{
			treeViewNavibar.SelectedNode = treeViewNavibar.FindNode(NodeId.JoblistOverview);
		}

		/// <summary>
		/// Has three outcomes. While the terminate timer runs, the close is refused with a notice.
		/// While transfers are pending, the user is asked, and Yes aborts them, detaches events,
		/// disables the UI and starts the timer, which closes the form again later. Otherwise the
		/// form detaches its events, saves layout values and lets the close proceed.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			bool cancel = false;
			bool stillWorking = false;

			// A second close request during the deferred shutdown lands here and is refused, and
			// the wait cursor stays set.
			if (timerTerminate.Enabled)
			{
				Reporting.ReportMessage(Resources.TitleShutdownInProgress, string.Format(Resources.MessageShutdownInProgress, Program.ProductName));

				cancel = true;
				stillWorking = true;
			}
			else if (FileTransferManager.AreTransfersInProgress)
			{
				// Both answers cancel this close. No leaves the application running unchanged and
				// restores the default cursor below.
				DialogResult result = MessageBox.Show(Resources.MessageTransferPending, Resources.TitleTransferPending, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				cancel = true;

				if (result == DialogResult.Yes)
				{
					UnregisterAVSDKEvents();

					UnregisterCommunicationClientEvents();

					FileTransferManager.AbortAll();

					// timerTerminate_Tick stops the timer before it calls Close, so that later
					// pass skips both checks above and reaches the saving branch.
					timerTerminate.Start();

					// Menu, panels and status bar are disabled while transfers are aborted, so the
					// user cannot start new work in the meantime.
					mainMenu.Enabled = false;
					panelMain.Enabled = false;
					statusBar.Enabled = false;

					stillWorking = true;
				}
			}

			// The cursor is reset only when the close was refused without a shutdown under way;
			// during a deferred shutdown it stays a wait cursor.
			if (cancel)
			{
				if (!stillWorking)
				{
					Cursor = Cursors.Default;
				}
			}
			else
			{
				// Detaching first stops SDK messages and server notifications from reaching this
				// form's handlers while it closes.
				UnregisterAVSDKEvents();

				UnregisterCommunicationClientEvents();

				panelJobListOverview.StoreListDimensionsToRegistry();

				panelJobList.StoreListDimensionsToRegistry();

				// Geometry is saved only in the Normal state, so closing while maximized or
				// minimized keeps the previously stored bounds.
				if (WindowState == FormWindowState.Normal)
				{
					ApplicationSettings.WriteProfileValue("Config.Views", "Main.Location.X", Location.X);

					ApplicationSettings.WriteProfileValue("Config.Views", "Main.Location.Y", Location.Y);

					ApplicationSettings.WriteProfileValue("Config.Views", "Main.Size.Width", Width);

					ApplicationSettings.WriteProfileValue("Config.Views", "Main.Size.Height", Height);

					// The tree panel width serves as the splitter position; RestoreWindowPosition
					// applies it again on the next start.
					ApplicationSettings.WriteProfileValue("Config.Views", "Main.Splitter", panelTree.Width);
				}
			}

			e.Cancel = cancel;
		}

		/// <summary>
		/// RestoreWindowPosition reads the values saved on close. AddAdapterPanels fills the tree
		/// and menus from the production units the client already knows, and the events registered
		/// next keep them current.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			RestoreWindowPosition();

			RegisterAVSDKEvents();

			AddAdapterPanels();

			UpdateStatusBarText();

			RegisterCommunicationClientEvents();

			// The splash screen is owned by this form and closed later by the UI-thread half of
			// AsyncPerformConnection.
			SplashScreen splashScreen = new SplashScreen();
			splashScreen.Owner = this;
			splashScreen.Show();

			// The connection runs on a thread-pool thread through the delegate's BeginInvoke. The
			// delegate itself is passed as AsyncState so that EndAsyncPerformConnection can call
			// EndInvoke on it. PublisherError.NotSet stands for "no error yet".
			PerformConnectionDelegate processFinder = new PerformConnectionDelegate(AsyncPerformConnection); 
			processFinder.BeginInvoke(PublisherError.NotSet, splashScreen, new AsyncCallback(EndAsyncPerformConnection), processFinder);

			// delay main interaction to allow splash screen to be displayed properly!
			System.Threading.Thread.Sleep(800);
		}

		/// <summary>
		/// Runs twice. On the background thread the splash screen reports InvokeRequired, so the
		/// method waits, tries to connect and records the code of any PublisherException, then
		/// re-invokes itself on the UI thread with that code. On the UI thread it closes the splash
		/// screen and, on failure, reports the error or asks for a server. Invoke blocks the
		/// background call until this UI part, including any dialog, has finished.
		/// </summary>
		private void AsyncPerformConnection(PublisherError errorCode, SplashScreen splashScreen)
		{
			// The splash screen is asked: Mono raises Load before the form knows its own thread.
			if (splashScreen.InvokeRequired)
			{
				Thread.Sleep(900);
				try
				{
					// true makes ConnectToServer rethrow instead of showing a dialog, so the error
					// code can be carried to the UI thread.
					ConnectToServer(true);
				}
				catch (PublisherException pe)
				{
					errorCode = pe.ErrorCode;
				}

				Invoke(new PerformConnectionDelegate(AsyncPerformConnection), new object[]{ errorCode, splashScreen});

				return;
			}

			splashScreen.Close();

			// NotSet means the background connection attempt raised no PublisherException.
			if (errorCode != PublisherError.NotSet)
			{
				Thread.Sleep(200);

				// Check validity of ServerName, we may only need to disconnect but not to ask for new instance
				string serverName = GetValidatedServerName(null);

				// GetValidatedServerName(null) returns null for a stored name that fails
				// validation. A non-empty result therefore means a usable name is configured and
				// only the error is shown; an empty one opens the server selection dialog.
				if (!String.IsNullOrEmpty(serverName))
				{
					Reporting.ReportError("Unable to connect to server", "The connection to a server could not be established. {0}", Reporting.MapPublisherErrorToMessage(errorCode));
				}
				else
				{
					ServerSelectionDialog serverSelectionDialog = new ServerSelectionDialog();

					if (serverSelectionDialog.ShowDialog(this) == DialogResult.OK)
					{
						// The chosen name is saved before reconnecting because ConnectToServer
						// reads the server name back from the settings.
						ApplicationSettings.WriteProfileValue("Config.Settings", "ServerName", serverSelectionDialog.ServerName);

						using (new HourGlass(this))
						{
							// Without the flag, a failure here is reported in a dialog rather than
							// thrown.
							ConnectToServer();
						}
					}
				}
			}
		}

		/// <summary>
		/// Completion callback on the pool thread. EndInvoke ends the asynchronous call and
		/// rethrows any exception that escaped AsyncPerformConnection.
		/// </summary>
		private void EndAsyncPerformConnection(IAsyncResult ar)
		{
			PerformConnectionDelegate pcd = (PerformConnectionDelegate) ar.AsyncState;
			pcd.EndInvoke(ar);
		}

		/// <summary>
		/// Client events may arrive on another thread, so the handler calls itself again through
		/// Invoke and does the UI work on the form's thread. Pending file transfers for the unit
		/// are dropped together with its tree nodes, menu items and device panels.
		/// </summary>
		private void CommunicationClient_ProductionUnitRemoved(object sender, ProductionUnitEventArgs args)
		{
			if (InvokeRequired)
			{
				Invoke(new ProductionUnitEventHandler(CommunicationClient_ProductionUnitRemoved), sender, args);
				return;
			}

			RemoveAdapterPanels(args.ProductionUnit);
			FileTransferManager.RemovePendingTransfersForProductionUnit(args.ProductionUnit);
			UpdateStatusBarText();
		}

		/// <summary>
		/// Rescans every production unit the client knows rather than only the new one.
		/// AddMenuItems skips devices that are already listed, so existing menu entries are not
		/// duplicated.
		/// </summary>
		private void CommunicationClient_ProductionUnitAdded(object sender, ProductionUnitEventArgs args)
		{
			if (InvokeRequired)
			{
				Invoke(new ProductionUnitEventHandler(CommunicationClient_ProductionUnitAdded), sender, args);
				return;
			}

			AddAdapterPanels();
			UpdateStatusBarText();
		}

		/// <summary>
		/// Shows the about box modally, owned by this window.
		/// </summary>
		private void menuItemAboutPP_Click(object sender, EventArgs e)
		{
			AboutDialog dlg = new AboutDialog();

			dlg.ShowDialog(this);
		}

		/// <summary>
		/// These menu handlers only select a tree node through SelectNode;
		/// treeViewNavibar_SelectionChanged decides which panel is shown for that node.
		/// </summary>
		private void menuItemActiveJobs_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.JoblistOverview);
		}

		private void menuItemAudioJob_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.Audio);
		}

		private void menuItemCopyJob_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.Copy);
		}

		private void menuItemDataJob_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.Data);
		}

		/// <summary>
		/// The per-device items created in AddMenuItems carry a TreeTag for the Device node, and
		/// that tag is looked up in the tree to select the device's node. Items without such a tag
		/// are ignored.
		/// </summary>
		private void menuItemDevice_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

			if (menuItem != null && menuItem.Tag != null)
			{
				TreeTag<Device> tag = menuItem.Tag as TreeTag<Device>;

				if (tag != null)
				{
					treeViewNavibar.SelectedNode =
						treeViewNavibar.FindNode(tag);
				}
			}
		}

		private void menuItemDeviceOverview_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.DeviceOverview);
		}

		/// <summary>
		/// Picks a help page from the NodeId of the selected tree node. For nodes not listed below,
		/// helpFile stays empty and is passed on unchanged.
		/// </summary>
		private void menuItemDisplayHelp_Click(object sender, EventArgs e)
		{
			TreeTag<Device> tag = treeViewNavibar.SelectedNode.Tag as TreeTag<Device>;
			string helpFile = string.Empty;

			switch (tag.NodeId)
			{
				case NodeId.Data:
					helpFile = "Data Disc Job.htm";
					break;
				case NodeId.Audio:
					helpFile = "Create Audio Disc Job.htm";
					break;
				case NodeId.Copy:
					helpFile = "Copy Disc Job.htm";
					break;
				case NodeId.Image:
					helpFile = "Image Job.htm";
					break;
				case NodeId.Print:
					helpFile = "Label Print Job.htm";
					break;
			}

			HelpProvider.DisplayHelp(helpFile);
		}

		/// <summary>
		/// Close runs through MainForm_FormClosing, so the checks for pending transfers also apply
		/// to the Exit menu.
		/// </summary>
		private void menuItemExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void menuItemImageJob_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.Image);
		}

		/// <summary>
		/// Same lookup as menuItemDevice_Click, but for the job-list entries, whose tags name the
		/// Joblist node of a device.
		/// </summary>
		private void menuItemJobList_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

			if (menuItem != null && menuItem.Tag != null)
			{
				TreeTag<Device> tag = menuItem.Tag as TreeTag<Device>;

				if (tag != null)
				{
					treeViewNavibar.SelectedNode =
						treeViewNavibar.FindNode(tag);
				}
			}
		}

		/// <summary>
		/// The label editor, label pool and log viewer nodes have no panel of their own; the
		/// selection handler opens the tool and shows the Tools panel.
		/// </summary>
		private void menuItemLabelEditor_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.LabelEditor);
		}

		private void menuItemLabelPool_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.LabelPool);
		}

		private void menuItemLogViewer_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.LogViewer);
		}

		private void menuItemPrintJob_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.Print);
		}

		private void menuItemQualityCheck_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.QualityCheck);
		}

		private void menuItemServerSelect_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Opens or brings forward the single modeless setup window.
		/// </summary>
		private void menuItemSetup_Click(object sender, EventArgs e)
		{
			DisplaySetupDialog();
		}

		private void menuItemVideoDisc_Click(object sender, EventArgs e)
		{
			SelectNode(NodeId.Video);
		}

		#region Logging stuff

		/// <summary>
		/// Calls are compiled in only in DEBUG builds. The lock serializes appends to the per-job
		/// log file in DORRODOR_LOGS on the desktop.
		/// </summary>
		[Conditional("DEBUG")]
		private void PrintJobLog(Job job)
		{
			if (job != null)
			{
				lock (tmpLock)
				{
					// Each job gets its own file whose name ends with its Id, opened in append
					// mode, so repeated calls for the same job add further blocks to that file.
					string logfilePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

					logfilePath = Path.Combine(logfilePath, "DORRODOR_LOGS");

					if (!Directory.Exists(logfilePath))
						Directory.CreateDirectory(logfilePath);

					string name = job.Id.ToString();

					logfilePath = Path.Combine(logfilePath, string.Format("DORRODOR_Jobs_{0}.log", name));

					using (StreamWriter writer = new StreamWriter(logfilePath, true))
					{
						foreach (string line in PrintFields(job))
						{
							writer.WriteLine(line);
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns a job and its print settings into text lines framed by rows of asterisks. The
		/// block for the print source depends on PrintJob.Type: CommandLine writes label data with
		/// either ODBC or file data, Raw writes raw data, and UserDefined writes the user-defined
		/// data. The record, field, rotation and serial settings follow for every type. A null job
		/// yields an empty array.
		/// </summary>
		static string[] PrintFields(Job job)
		{
			List<string> fields = new List<string>();

			if (job != null)
			{
				fields.Add(string.Format("**********************************************\n"));
				fields.Add(string.Format("* Job infos:"));
				fields.Add(string.Format("*"));
				fields.Add(string.Format("* Id: {0}", job.Id));
				fields.Add(string.Format("* Master Job Id: {0}", job.MasterJobId));
				fields.Add(string.Format("* Process ID: {0}", job.MasterJobId));
				fields.Add(string.Format("* User: '{0}'", job.User));
				fields.Add(string.Format("* Computer: '{0}'", job.Computer));
				fields.Add(string.Format("* Image: '{0}'", job.ImageFile));
				fields.Add(string.Format("* Project: '{0}'", job.ProjectFile));
				fields.Add(string.Format("* Media Type: {0}", job.MediaType.Type));
				fields.Add(string.Format("* Capacity: {0}", job.MediaType.CapacityInBlocks));
				fields.Add(string.Format("* Label type: {0}", job.LabelType));
				fields.Add(string.Format("* Speed: {0}", job.Speed));
				fields.Add(string.Format("* Type: {0}", job.Type));
				fields.Add(string.Format("* Defect Management: {0}", job.DefectManagement));
				fields.Add(string.Format("* Execution Error: {0}", job.ExecutionError));
				fields.Add(string.Format("* Is Image temporary : {0}", job.IsTemporaryImage));
				fields.Add(string.Format("* Is Print temporary : {0}", job.IsTemporaryPrintFile));
				fields.Add(string.Format("* Is 'DAT' temporary : {0}", job.IsTemporaryDatFile));
				fields.Add(string.Format("* State: {0}", job.Status));
				fields.Add(string.Format("* Number of copies: {0}", job.NumberOfCopies));
				fields.Add(string.Format("* Number of busy media: {0}", job.NumberOfBusyMedia));
				fields.Add(string.Format("* Number of bad media: {0}", job.NumberOfFailedMedia));
				fields.Add(string.Format("* Number of completed media: {0}", job.NumberOfCompletedMedia));
				fields.Add(string.Format("* Spare Mode: {0}", job.SpareType));
				fields.Add(string.Format("* Number of spare media: {0}", job.NumberOfSpareMedia));
				fields.Add(string.Format("* Creation Time: {0}", job.CreationTime));
				fields.Add(string.Format("* Termination Time: {0}", job.TerminationTime));
				fields.Add(string.Format("* Progress: {0}", job.Progress));
				fields.Add(string.Format("* Total Progress (in Percent): {0}", job.TotalProgress));
				fields.Add(string.Format("* SDK Version: {0}", job.SdkVersion));
				fields.Add(string.Format("* Print Type: {0}", job.PrintJob.Type));

				if (job.PrintJob.Type == PrintType.CommandLine)
				{
					fields.Add(string.Format("*   Print file (label): '{0}'", job.PrintJob.LabelData.File));
					fields.Add(string.Format("*   Computer (label): '{0}'", job.PrintJob.LabelData.Computer));
					fields.Add(string.Format("*   User (label): '{0}'", job.PrintJob.LabelData.User));
					fields.Add(string.Format("*   Offset (label): '{0}'", job.PrintJob.LabelData.Offset));
					fields.Add(string.Format("*   Length (label): '{0}'", job.PrintJob.LabelData.Length));
					fields.Add(string.Format("*   ODBC Data (label): '{0}'", job.PrintJob.LabelData.IsOdbc));

					if (job.PrintJob.LabelData.IsOdbc)
					{
						fields.Add(string.Format("*     Select statement (data): '{0}'", job.PrintJob.LabelData.Odbc.CmdQuery));
						fields.Add(string.Format("*     User Id (data): '{0}'", job.PrintJob.LabelData.Odbc.UserId));
						// Only whether a password is set is written; the log never contains the
						// password text.
						fields.Add(string.Format("*     Password (data): '{0}'", String.IsNullOrEmpty(job.PrintJob.LabelData.Odbc.UserPassword) ? String.Empty : "********"));
					}
					else
					{
						fields.Add(string.Format("*     Print file (data): '{0}'", job.PrintJob.LabelData.Data.File));
						fields.Add(string.Format("*     Computer (data): '{0}'", job.PrintJob.LabelData.Data.Computer));
						fields.Add(string.Format("*     User (data): '{0}'", job.PrintJob.LabelData.Data.User));
						fields.Add(string.Format("*     Offset (data): '{0}'", job.PrintJob.LabelData.Data.Offset));
						fields.Add(string.Format("*     Length (data): '{0}'", job.PrintJob.LabelData.Data.Length));
					}
				}
				else if (job.PrintJob.Type == PrintType.Raw)
				{
					fields.Add(string.Format("*   Print file (raw): '{0}'", job.PrintJob.RawData.File));
					fields.Add(string.Format("*   Computer (raw): '{0}'", job.PrintJob.RawData.Computer));
					fields.Add(string.Format("*   User (raw): '{0}'", job.PrintJob.RawData.User));
					fields.Add(string.Format("*   Offset (raw): '{0}'", job.PrintJob.RawData.Offset));
					fields.Add(string.Format("*   Length (raw): '{0}'", job.PrintJob.RawData.Length));
				}
				else if (job.PrintJob.Type == PrintType.UserDefined)
				{
					fields.Add(string.Format("*   Print file (cmd) : '{0}'", job.PrintJob.UserDefinedData.File));
					fields.Add(string.Format("*   Computer (cmd): '{0}'", job.PrintJob.UserDefinedData.Computer));
					fields.Add(string.Format("*   User (cmd): '{0}'", job.PrintJob.UserDefinedData.User));
					fields.Add(string.Format("*   Offset (cmd): '{0}'", job.PrintJob.UserDefinedData.Offset));
					fields.Add(string.Format("*   Length (cmd): '{0}'", job.PrintJob.UserDefinedData.Length));
				}
				else if (job.PrintJob.Type == PrintType.CommandLine)
				{
					fields.Add(string.Format("*   Command line: '{0}'", job.PrintJob.CommandLine));
				}

				// These print settings are written for every print type.
				fields.Add(string.Format("*   Record Number: {0}", job.PrintJob.RecordNumber));
				fields.Add(string.Format("*   Increment Record Numbers: {0}", job.PrintJob.IncrementRecordNumbers));
				fields.Add(string.Format("*   Field number: {0}", job.PrintJob.FieldNumber));
				fields.Add(string.Format("*   Value: {0}", job.PrintJob.FieldValue));
				fields.Add(string.Format("*   Enable Print Before: {0}", job.PrintJob.EnablePrintBefore));
				fields.Add(string.Format("*   Enable Rotation: {0}", job.PrintJob.EnableRotation));
				fields.Add(string.Format("*   Rotation Angle: {0}", job.PrintJob.RotationAngle));
				fields.Add(string.Format("*   Serial number: {0}", job.PrintJob.SerialNumber));

				fields.Add(string.Format("*"));
				fields.Add(string.Format("**********************************************\n"));
			}

			return fields.ToArray();
		}

		#endregion

		/// <summary>
		/// Marshals to the UI thread and ignores the ObjectDisposedException that Invoke raises
		/// once the form has been disposed. Status and device changes go to both device panels, job
		/// changes to both job-list panels, and file requests and aborts to FileTransferManager.
		/// Message types not listed are ignored.
		/// </summary>
		private void CommunicationClient_NotificationReceived(object sender, RemoteEventArgs args)
		{
			if (InvokeRequired)
			{
				try { Invoke(new RemoteEventHandler(CommunicationClient_NotificationReceived), sender, args); }
				catch (ObjectDisposedException) { }
				return;
			}

			switch (args.MessageType)
			{
				case MessageType.StatusChanged:
					StatusInfo statusInfo = args.Element as StatusInfo;

					if (statusInfo != null)
					{
						panelDevice.UpdateStatus(statusInfo);
						panelDeviceOverview.UpdateStatus(statusInfo);

						// Status changes may also open or refresh the notification window.
						DisplayStatusInfoDialog(statusInfo);
					}
					break;

				case MessageType.DeviceChanged:
					Device device = args.Element as Device;

					if (device != null)
					{
						panelDevice.UpdateDevice(device);
						panelDeviceOverview.UpdateDevice(device);
						// maybe a PrintFileExtension was found - we need to update the builder panels
						UpdateBuilderPanels();
					}
					break;

				case MessageType.JobAdded:
					Job job = args.Element as Job;

					if (job != null)
					{
						// Only the per-device job list receives args.Value; the overview gets just
						// the job.
						panelJobList.InsertJob(job, args.Value);

						panelJobListOverview.InsertJob(job);
					}
					break;

				case MessageType.JobChanged:

					// An exception while updating a changed job is written to the debug output
					// only and does not leave this handler.
					try
					{
						Job modJob = args.Element as Job;

						if (modJob != null)
						{

							panelJobList.ModifyJob(modJob);
							panelJobListOverview.ModifyJob(modJob);
						}
					}
					catch(Exception ex)
					{
					    Debug.WriteLine(ex.Message);
					}
					break;

				case MessageType.JobListChanged:
					panelJobList.UpdateList();
					panelJobListOverview.UpdateList();
					break;

				case MessageType.JobRemoved:

					// The element is cast to JobId for each call. A job removed on the server also
					// loses any pending transfer.
					panelJobList.RemoveJob(args.Element as JobId);
					panelJobListOverview.RemoveJob(args.Element as JobId);

					FileTransferManager.RemovePendingTransfer(args.Element as JobId);
					break;

				case MessageType.AbortFile:
					// A wrong element type becomes null through the as cast, and AbortFileRequest
					// then does nothing.
					AbortFileRequest(args.Element as JobId);
					break;

				case MessageType.GetFile:
					// A wrong element type becomes null here too, and ProcessFileRequest then
					// starts nothing.
					ProcessFileRequest(args.Element as FileRequest);
					break;
			}
		}

		/// <summary>
		/// Ignores a null id; otherwise asks FileTransferManager to abort the transfer for that
		/// job.
		/// </summary>
		private void AbortFileRequest(JobId jobID)
		{
			if (jobID != null)
			{
				FileTransferManager.AbortTransfer(jobID);
			}
		}

		/// <summary>
		/// Starts a transfer of the requested source file to the target share path for the given
		/// job; a null request is ignored.
		/// </summary>
		private void ProcessFileRequest(FileRequest fileRequest)
		{
			if (fileRequest != null)
			{
				FileTransferManager.BeginTransfer(fileRequest.JobID, fileRequest.SourceFilePath, fileRequest.TargetSharePath);
			}
		}

		/// <summary>
		/// Interactive variant: failures are shown in an error dialog instead of thrown.
		/// </summary>
		private void ConnectToServer()
		{
			ConnectToServer(false);
		}

		/// <summary>
		/// Uses the stored server name, or localhost when none is stored or the stored one fails
		/// validation, and passes it with the value 8090 to the client's SelectRegistrationServer.
		/// Any exception is either rethrown unchanged, keeping its stack, or reported in a dialog.
		/// </summary>
		private void ConnectToServer(bool throwsException)
		{
			try
			{
			 string host = GetValidatedServerName("localhost");

				CommunicationClient.GetInstance().SelectRegistrationServer(host, 8090);
			}
			catch (Exception ex)
			{
			    if (throwsException)
			    {
			        throw;
			    }
			    
                Reporting.ReportError(Resources.ErrorGetConnection, ex);
			}
		}

		/// <summary>
		/// After the modeless setup window closes: if settings changed and the user agrees, the
		/// recording options of six job panels are reset. A changed server triggers a reconnect
		/// with the hourglass shown.
		/// </summary>
		private void SetupDialog_Closed(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new EventHandler(SetupDialog_Closed), sender, e);
				return;
			}

			if (m_setupDialog != null)
			{
				if (m_setupDialog.UpdateRequired)
				{
					DialogResult result = MessageBox.Show(Resources.IDS_QUESTION_CHANGE_SETTINGS,
						Program.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

					if (result == DialogResult.Yes)
					{
						panelDataJob.ResetRecordingOptions();
						panelAudioJob.ResetRecordingOptions();
						panelCopyJob.ResetRecordingOptions();
                        panelVideoJob.ResetRecordingOptions();
						panelImageJob.ResetRecordingOptions();
						panelPrintJob.ResetRecordingOptions();
					}
				}

				if (m_setupDialog.ServerChanged)
				{
					using (new HourGlass(this))
					{
						ConnectToServer();
					}
				}
			}
		}

		/// <summary>
		/// Links on the tools panel open the label editor, label pool or log viewer; null arguments
		/// and other links are ignored.
		/// </summary>
		private void toolPanel_ButtonClicked(object sender, LinkArgs linkArgs)
		{
			if (linkArgs == null)
				return;

			switch (linkArgs.LinkId)
			{
				case LinkId.LinkLabelEditor:
					OpenLabelEditor();
					break;

				case LinkId.LinkLabelPool:
					OpenLabelPool();
					break;

				case LinkId.LinkLogViewer:
					OpenLogViewer();
					break;
			}
		}

		/// <summary>
		/// Maps the selected node's tag to the NodeId of the panel to show, then switches panels.
		/// Some nodes have side effects. Device and Joblist load data first and fall back to Tasks
		/// or JoblistOverview when loading fails. The three tool entries launch their tool and move
		/// the selection to Tools. Setup opens the dialog and returns to Tasks. A node without a
		/// TreeTag&lt;Device&gt; leaves the panels as they are.
		/// </summary>
		private void treeViewNavibar_SelectionChanged(object sender, TreeEventArgs e)
		{
			using (new HourGlass(this))
			{
				TreeNode node = e.Node;

				if (node != null)
				{
					TreeTag<Device> tag = node.Tag as TreeTag<Device>;

					if (tag != null)
					{
						NodeId nodeID = NodeId.Tasks;

						switch (tag.NodeId)
						{
							case NodeId.Copy:
								nodeID = NodeId.Copy;
								break;

							case NodeId.Image:
								nodeID = NodeId.Image;
								break;

							case NodeId.Device:
								// Example: when the device cannot be loaded from the server,
								// nodeID keeps its initial Tasks value and the welcome panel is
								// shown.
								if (panelDevice.UpdateDeviceFromServer(tag.Object))
								{
									nodeID = NodeId.Device;
								}
								break;

							case NodeId.DeviceOverview:
								panelDeviceOverview.UpdateDevice(tag.Object);
								nodeID = NodeId.DeviceOverview;
								break;

							case NodeId.JoblistOverview:
								panelJobListOverview.UpdateList();
								nodeID = NodeId.JoblistOverview;
								break;

							case NodeId.Joblist:
								if (panelJobList.UpdateDevice(tag.Object))
								{
									nodeID = NodeId.Joblist;
								}
								else
								{
									nodeID = NodeId.JoblistOverview;
								}
								break;

							case NodeId.LabelEditor:
								// The selection moves to the Tools node and the Tools panel is
								// shown while the external tool starts.
								treeViewNavibar.SelectedNode = treeViewNavibar.FindNode(NodeId.Tools);
								OpenLabelEditor();
								nodeID = NodeId.Tools;
								break;

							case NodeId.LogViewer:
								treeViewNavibar.SelectedNode = treeViewNavibar.FindNode(NodeId.Tools);
								OpenLogViewer();
								nodeID = NodeId.Tools;
								break;

							case NodeId.LabelPool:
								treeViewNavibar.SelectedNode = treeViewNavibar.FindNode(NodeId.Tools);
								OpenLabelPool();
								nodeID = NodeId.Tools;
								break;

							case NodeId.Tools:
								nodeID = NodeId.Tools;
								break;

							case NodeId.Data:
								nodeID = NodeId.Data;
								break;

							case NodeId.Audio:
								nodeID = NodeId.Audio;
								break;
							case NodeId.Video:
								nodeID = NodeId.Video;
							    break;

							case NodeId.Print:
								nodeID = NodeId.Print;
								break;

							case NodeId.Setup:
								DisplaySetupDialog();
							    nodeID = NodeId.Tasks;
                                SelectNode(NodeId.Tasks);
								break;

							case NodeId.QualityCheck:
								nodeID = NodeId.QualityCheck;
								break;

							default:
								nodeID = NodeId.Tasks;
								break;
						}

						// The target is made visible before the others are hidden, so at no point
						// are all panels hidden. Layout stays suspended until the change is
						// complete.
						panelSwitch.SuspendLayout();

						for (int i = 0; i < m_panelTable.Length; ++i)
						{
							if (m_panelTable[i].Index == nodeID)
							{
								m_panelTable[i].Panel.Visible = true;
								break;
							}
						}

						for (int i = 0; i < m_panelTable.Length; ++i)
						{
							if (m_panelTable[i].Index != nodeID)
							{
								m_panelTable[i].Panel.Visible = false;
							}
						}

						panelSwitch.ResumeLayout(true);
					}
				}
			}
		}

		/// <summary>
		/// Closes only once no transfer is left. The timer is stopped first, so the resulting
		/// MainForm_FormClosing takes its saving branch.
		/// </summary>
		private void timerTerminate_Tick(object sender, EventArgs e)
		{
			if (!FileTransferManager.AreTransfersInProgress)
			{
				timerTerminate.Stop();

				Close();
			}
		}

		/// <summary>
		/// newFocus starts at the Tasks node, so Setup and any link not listed keep the selection
		/// at Tasks; Setup also opens the setup dialog. A link is ignored if its node cannot be
		/// found.
		/// </summary>
		private void welcomPanel_ButtonClicked(object sender, LinkArgs linkArgs)
		{
			if (linkArgs == null)
				return;

			TreeNode newFocus = treeViewNavibar.FindNode(NodeId.Tasks);

			switch (linkArgs.LinkId)
			{
				case LinkId.LinkCopyJob:
					newFocus = treeViewNavibar.FindNode(NodeId.Copy);
					break;

				case LinkId.LinkData:
					newFocus = treeViewNavibar.FindNode(NodeId.Data);
					break;

				case LinkId.LinkAudio:
					newFocus = treeViewNavibar.FindNode(NodeId.Audio);
					break;

				case LinkId.LinkVideo:
					newFocus = treeViewNavibar.FindNode(NodeId.Video);
				    break;

				case LinkId.LinkImageJob:
					newFocus = treeViewNavibar.FindNode(NodeId.Image);
					break;

				case LinkId.LinkPrintJob:
					newFocus = treeViewNavibar.FindNode(NodeId.Print);
					break;

				case LinkId.LinkSetup:
					DisplaySetupDialog();
					break;

				case LinkId.LinkQualityCheck:
					newFocus = treeViewNavibar.FindNode(NodeId.QualityCheck);
					break;
			}

			if (newFocus != null)
			{
				treeViewNavibar.SelectedNode = newFocus;
			}
		}

		#endregion

		#region Private Helpers, Member Functions

		/// <summary>
		/// Adds nodes, menu items and panels for every production unit the client currently knows.
		/// </summary>
		private void AddAdapterPanels()
		{
			foreach (IProductionUnit productionUnit in CommunicationClient.GetInstance().ProductionUnits)
			{
				AddAdapterPanel(productionUnit);
			}
		}

		/// <summary>
		/// Cluster units get only job-list nodes, while single units also get device nodes and menu
		/// entries. Each call then refreshes the overview lists, adds the device's print file
		/// extensions to the indexer setting and refreshes the device lists of all job panels.
		/// </summary>
		private void AddAdapterPanel(IProductionUnit productionUnit)
		{
			if (productionUnit != null)
			{
				if (!productionUnit.IsClusterUnit)
				{
					treeViewNavibar.AddDeviceNodes(productionUnit);
					AddMenuItems(productionUnit);
				}

				treeViewNavibar.AddJoblistNodes(productionUnit);

				panelJobListOverview.UpdateList();

				panelDeviceOverview.AddDevicesForConnection(productionUnit);

				UpdatePrintfileExtensions(productionUnit);

				UpdateBuilderPanels();
			}
		}

		/// <summary>
		/// Adds one entry per device to both the Devices and Job list menus unless an entry for an
		/// equal device already exists. Each menu starts with two designer items, an overview entry
		/// and a separator, so a count above 2 means at least one device is listed. Example: 3
		/// items enables Devices and shows the job list separator.
		/// </summary>
		private void AddMenuItems(IProductionUnit productionUnit)
		{
			if (productionUnit != null && productionUnit.Device != null)
			{
				if (!IsDeviceInMenuDeviceList(productionUnit.Device))
				{
					ToolStripMenuItem deviceSubItem = new ToolStripMenuItem(productionUnit.Device.FullName);

					deviceSubItem.Tag = new TreeTag<Device>(NodeId.Device, productionUnit.Device);

					deviceSubItem.Click += new EventHandler(menuItemDevice_Click);

					menuItemDevices.DropDownItems.Add(deviceSubItem);
				}

				if (!IsDeviceInMenuJobList(productionUnit.Device))
				{
					ToolStripMenuItem deviceSubItem = new ToolStripMenuItem(productionUnit.Device.FullName);

					deviceSubItem.Tag = new TreeTag<Device>(NodeId.Joblist, productionUnit.Device);

					deviceSubItem.Click += new EventHandler(menuItemJobList_Click);

					menuItemJobList.DropDownItems.Add(deviceSubItem);
				}
			}

			menuItemDevices.Enabled = menuItemDevices.DropDownItems.Count > 2;
			menuItemJobListSeparator.Visible = menuItemJobList.DropDownItems.Count > 2;
		}

        /// <summary>
        /// Returns the stored ServerName, or defaultName when none is stored or the stored one
        /// fails StaticTools.IsValidServerName. A name equal to the default, ignoring case, is not
        /// validated. With a null default, an invalid stored name logs the shorter warning and
        /// yields null.
        /// </summary>
        private static string GetValidatedServerName(string defaultName)
        {
            string serverName = ApplicationSettings.GetProfileString("Config.Settings", "ServerName", defaultName);

            if (!String.IsNullOrEmpty(serverName) && String.Compare(serverName, defaultName, true) != 0 && !StaticTools.IsValidServerName(serverName))
            {
                if (String.IsNullOrEmpty(defaultName))
                {
                    Reporting.WriteLogMessage(LogType.Warning, LogLevel.Full, MessageID.MessageUnlocalizedString, "The server name found in the configuration file is not valid.");
                }
                else
                {
                    Reporting.WriteLogMessage(LogType.Warning, LogLevel.Full, MessageID.MessageUnlocalizedString, String.Format("The server name found in the configuration file is not valid. Using server: {0}", defaultName));
                }

                serverName = defaultName;
            }

            return serverName;
        }

		/// <summary>
		/// Only items whose Tag is a TreeTag&lt;Device&gt; are compared, using IsEqual; the
		/// overview entry and the separator have no tag and are skipped. A null device returns
		/// false.
		/// </summary>
		private bool IsDeviceInMenuDeviceList(Device device)
		{
			bool result = false;

			if (device != null)
			{
				foreach (ToolStripItem item in menuItemDevices.DropDownItems)
				{
					ToolStripMenuItem child = item as ToolStripMenuItem;

					if (child != null && child.Tag != null)
					{
						TreeTag<Device> tag = child.Tag as TreeTag<Device>;

						if (tag != null && tag.Object.IsEqual(device))
						{
							result = true;
							break;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same scan as IsDeviceInMenuDeviceList, but over the Job list menu.
		/// </summary>
		private bool IsDeviceInMenuJobList(Device device)
		{
			bool result = false;

			if (device != null)
			{
				foreach (ToolStripItem item in menuItemJobList.DropDownItems)
				{
					ToolStripMenuItem child = item as ToolStripMenuItem;

					if (child != null && child.Tag != null)
					{
						TreeTag<Device> tag = child.Tag as TreeTag<Device>;

						if (tag != null && tag.Object.IsEqual(device))
						{
							result = true;
							break;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// On failure, the Data, Audio, Video and Copy nodes, welcome links and menu items are
		/// blocked. Image, Print and quality-check jobs stay available.
		/// </summary>
		private void AuthorizeAVSDK()
		{
            _isAuthorized = PerformAuthorization();

			if (!_isAuthorized)
			{
				treeViewNavibar.BlockNode(NodeId.Data);
				treeViewNavibar.BlockNode(NodeId.Audio);
                treeViewNavibar.BlockNode(NodeId.Video);
				treeViewNavibar.BlockNode(NodeId.Copy);

				panelWelcome.DisableAVSDKLinks();

				menuItemDataJob.Enabled = false;
				menuItemAudioJob.Enabled = false;
				menuItemCopyJob.Enabled = false;
			    menuItemVideoDisc.Enabled = false;
			}
		}

		/// <summary>
		/// Authorizes the AVSDK.
		/// </summary>
		/// <returns>True on success false otherwise.</returns>
		private static bool PerformAuthorization()
		{
			// result starts true, so a first AvAuthorize call that succeeds needs no further step.
			bool result = true;
			AvMessageEventHandler handler = null;
			string message = null;

			try
			{
				// tempoarily register event handler to catch authorization messages
				if (handler == null)
				{
					// The anonymous handler captures message, so the last SDK message raised
					// during authorization can be used in the catch block below.
					handler = delegate(object sender, AvMessageEventArgs e)
					{
						StringBuilder builder = new StringBuilder();

						foreach (Base.avMsgItem item in e.Messages)
						{
							if (builder.Length > 0)
							{
								builder.Append(" - ");
							}

							builder.Append(item.lpStr);
						}

						message = builder.ToString();
					};
				}

				// The subscription is only temporary; the finally block removes it even when
				// authorization throws.
				AvSDK.GetInstance().MessageReceived += handler;

				try
				{
					Authorization sdkAuthorization = new Authorization();
					Base.avErr errorCode = Base.avErr.AVE_NO_ERROR;

					// When the first attempt fails, the UID path is set to the startup folder and
					// authorization is tried once more. When AvSetUidPath returns false, result
					// turns false only for an error code other than AVE_NO_ERROR and
					// ErrAlreadyConfigured.
					if (!Base.AvCommon.AvAuthorize(sdkAuthorization.GetByteArray()))
					{
						if (Base.AvCommon.AvSetUidPath(IntPtr.Zero, ref errorCode, Application.StartupPath))
						{
                            result = Base.AvCommon.AvAuthorize(sdkAuthorization.GetByteArray());
                        }
                        else if (errorCode != Base.avErr.AVE_NO_ERROR && errorCode != Base.avErr.ErrAlreadyConfigured)
                        {
                            result = false;
						}
					}

					AvDeviceInfoArray devices = AvSDK.GetInstance().Devices;
					
					if (!result)
					{
						Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.MessageUnlocalizedString,
							String.Format("Failed to authorize AVSDK. {0}", Reporting.MapAvErrorCodeToMessage(errorCode)));
					}
				}
				finally
				{
					AvSDK.GetInstance().MessageReceived -= handler;
				}
			}
			catch (Exception ex)
			{
			    // An SDK message caught during the attempt is preferred over the exception text in
			    // the log entry.
			    if (String.IsNullOrEmpty(message))
			    {
			        message = ex.Message;
			    }
                
                Reporting.WriteLogMessage(LogType.Error, LogLevel.Normal, MessageID.MessageUnlocalizedString,
                    String.Format("Failed to authorize AVSDK. {0}", message));
                result = false;
			}

			return result;
		}

		/// <summary>
		/// Keeps a single modeless setup window. A disposed window is replaced by a new one with
		/// its own Closed handler, a hidden one is shown again, and a visible one is brought to the
		/// front.
		/// </summary>
		private void DisplaySetupDialog()
		{
			using (new HourGlass(this))
			{
				if (m_setupDialog == null || m_setupDialog.IsDisposed)
				{
					m_setupDialog = new SetupDialog();
					m_setupDialog.Closed += new EventHandler(this.SetupDialog_Closed);
					m_setupDialog.Show(this);
				}
				else
				{
					if (!m_setupDialog.Visible)
						m_setupDialog.Show(this);
					else m_setupDialog.BringToFront();
				}
			}
		}

		/// <summary>
		/// A new notification window is kept only if SetNotification accepts the status; otherwise
		/// the field is cleared so the next status creates a fresh window. An existing window is
		/// brought forward only when it accepts.
		/// </summary>
		private void DisplayStatusInfoDialog(StatusInfo statusInfo)
		{
			if (statusInfo != null)
			{
				if (m_notificationDialog == null || m_notificationDialog.IsDisposed)
				{
					m_notificationDialog = new ServerNotificationDialog();

					if (m_notificationDialog.SetNotification(statusInfo))
					{
						m_notificationDialog.Show();
					}
					else
					{
						m_notificationDialog = null;
					}
				}
				else
				{
					if (m_notificationDialog.SetNotification(statusInfo))
					{
						m_notificationDialog.BringToFront();
					}
				}
			}
		}

		/// <summary>
		/// Places every panel at (0,0) with panelSwitch's client size. For example, a 600x400
		/// client area gives thirteen 600x400 panels on top of each other.
		/// </summary>
		private void LayoutPanels()
		{
			panelSwitch.SuspendLayout();

			Size clientSize = panelSwitch.ClientSize;

			foreach (PanelStruct panelStruct in m_panelTable)
			{
				panelStruct.Panel.Location = new Point(0, 0);
				panelStruct.Panel.Size = clientSize;
			}

			panelSwitch.ResumeLayout(true);
		}

		/// <summary>
		/// Starts LabelEditor.exe from a LabelEditor folder next to the startup folder. For
		/// example, StartupPath C:\App\bin launches C:\App\LabelEditor\LabelEditor.exe. A failure
		/// to start it is reported as an error.
		/// </summary>
		private void OpenLabelEditor()
		{
			using (new HourGlass(this))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath);
				dirInfo = dirInfo.Parent;

				String editorDir = Path.Combine(dirInfo.FullName, "LabelEditor");

				String editorPath = Path.Combine(editorDir, "LabelEditor.exe");

				Process procLE = new Process();

				procLE.StartInfo.FileName = editorPath;

				try
				{
					procLE.Start();
				}
				catch (Exception)
				{
					Reporting.ReportError(Resources.IDS_ERROR_OPEN_LABELEDITOR_FAILED);
				}
			}
		}

		/// <summary>
		/// Keeps a single label pool window: it is created on first use or after disposal, and
		/// otherwise brought to the front.
		/// </summary>
		private void OpenLabelPool()
		{
			using (new HourGlass(this))
			{
				if (m_labelPool == null || m_labelPool.IsDisposed)
				{
					m_labelPool = new LabelPool();
					m_labelPool.Show();
				}
				else
				{
					m_labelPool.BringToFront();
				}
			}
		}

		/// <summary>
		/// Public so code outside this form can also show the log file.
		/// </summary>
		public void OpenLogViewer()
		{
			using (new HourGlass(this))
			{
				LogFileManager.ShowLogFile();
			}
		}

		/// <summary>
		/// Subscribes only when authorized. A failure is logged at Debug level and clears the
		/// handler, so UnregisterAVSDKEvents has nothing to detach.
		/// </summary>
		private void RegisterAVSDKEvents()
		{
			try
			{
				if (_isAuthorized)
				{
					m_avMessageEventHandler = new AvMessageEventHandler(AVSDK_MessageReceived);

					if (m_avMessageEventHandler != null)
					{
						AvSDK.GetInstance().MessageReceived += m_avMessageEventHandler;
					}
				}
			}
			catch (Exception ex)
			{
				Reporting.WriteLogMessage(LogType.Error, LogLevel.Debug, MessageID.MessageUnlocalizedString,
					String.Format("Failed to register AVSDK message events. {0}", ex.Message));

				m_avMessageEventHandler = null;
			}
		}

		/// <summary>
		/// Creates and attaches the three client handlers; the fields keep them for
		/// UnregisterCommunicationClientEvents.
		/// </summary>
		private void RegisterCommunicationClientEvents()
		{
			_notificationReceivedHandler = new RemoteEventHandler(CommunicationClient_NotificationReceived);
			_productionUnitAddedHandler = new ProductionUnitEventHandler(CommunicationClient_ProductionUnitAdded);
			_productionUnitRemovedHandler = new ProductionUnitEventHandler(CommunicationClient_ProductionUnitRemoved);

			if (_notificationReceivedHandler != null)
			{
				CommunicationClient.GetInstance().NotificationReceived += _notificationReceivedHandler;
			}

			if (_productionUnitAddedHandler != null)
			{
				CommunicationClient.GetInstance().ProductionUnitAdded += _productionUnitAddedHandler;
			}

			if (_productionUnitRemovedHandler != null)
			{
				CommunicationClient.GetInstance().ProductionUnitRemoved += _productionUnitRemovedHandler;
			}
		}

		/// <summary>
		/// Reverses AddAdapterPanel for one unit: tree nodes, overview entries, device panels and
		/// menu items go, and the device lists of the job panels are refreshed.
		/// </summary>
		private void RemoveAdapterPanels(IProductionUnit productionUnit)
		{
			using (new HourGlass(this))
			{
				treeViewNavibar.RemoveDeviceNodes(productionUnit);
				treeViewNavibar.RemoveJoblistNodes(productionUnit);
				panelJobListOverview.UpdateList();
				panelDeviceOverview.RemovePanelsForProductionUnit(productionUnit);
				RemoveMenuItems(productionUnit);
				UpdateBuilderPanels();
			}
		}

		/// <summary>
		/// Removing items while enumerating DropDownItems would invalidate the enumeration, so each
		/// pass removes at most one match and the scan restarts until a pass finds none. For
		/// example, three matching items take four passes. An item is removed when its device
		/// belongs to the given unit or the client no longer knows any unit for it.
		/// </summary>
		private void RemoveMenuItems(IProductionUnit productionUnit)
		{
			if (productionUnit != null)
			{
				bool done = false;

				while (!done)
				{
					done = true;

					foreach (ToolStripItem item in menuItemJobList.DropDownItems)
					{
						ToolStripMenuItem child = item as ToolStripMenuItem;

						if (child != null && child.Tag != null)
						{
							TreeTag<Device> tag = child.Tag as TreeTag<Device>;

							IProductionUnit pu = CommunicationClient.GetInstance().GetProductionUnitById(tag.Object);

							if (pu == null || pu.IsEqual(productionUnit))
							{
								menuItemJobList.DropDownItems.Remove(child);

								done = false;
								break;
							}
						}
					}
				}

				done = false;

				while (!done)
				{
					done = true;

					foreach (ToolStripItem item in menuItemDevices.DropDownItems)
					{
						ToolStripMenuItem child = item as ToolStripMenuItem;

						if (child != null && child.Tag != null)
						{
							TreeTag<Device> tag = child.Tag as TreeTag<Device>;

							IProductionUnit pu = CommunicationClient.GetInstance().GetProductionUnitById(tag.Object);

							if (pu == null || pu.IsEqual(productionUnit))
							{
								menuItemDevices.DropDownItems.Remove(child);

								done = false;
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks up the node for nodeId and makes it the tree's selection.
		/// </summary>
		private void SelectNode(NodeId nodeId)
		{
			TreeNode node = treeViewNavibar.FindNode(NodeId.Tasks);
			node = treeViewNavibar.FindNode(nodeId);
			treeViewNavibar.SelectedNode = node;
		}

		/// <summary>
		/// Refreshes the device choices of all seven job panels after units or devices change.
		/// </summary>
		private void UpdateBuilderPanels()
		{
			panelDataJob.UpdateDeviceList();
			panelAudioJob.UpdateDeviceList();
		    panelVideoJob.ConnectionStatusChanged();
            panelCopyJob.UpdateDevices();
			panelImageJob.UpdateDevices();
			panelPrintJob.UpdateDevices();
            qualityCheckPanel.UpdateDevices();
		}

		/// <summary>
		/// Adds the device's print extensions to the semicolon-separated Indexer.Extensions setting
		/// (default ".plf"), comparing case-insensitively and adding a leading dot where missing.
		/// Example: a stored ".plf" with device extensions "PLF" and "lbl" gives ".plf;.lbl". The
		/// setting is rewritten and the label index rebuilt only when something was added.
		/// </summary>
		private void UpdatePrintfileExtensions(IProductionUnit productionUnit)
		{
			if (productionUnit != null)
			{
				// first create a list of the allready registered PrintFileExtensions ...

				string existingExts = ApplicationSettings.GetProfileString("Config.Settings",
				                                                           "Indexer.Extensions", ".plf");

				// The trimmed entries are used only for comparing; the stored string is kept
				// unchanged as the start of the new list.
				string[] existingExtensions = existingExts.Split(new Char[]{';'},StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < existingExtensions.Length; i++)
				{
					existingExtensions[i] = existingExtensions[i].Trim();
				}

				StringBuilder newExtList = new StringBuilder();

				if (existingExts.Length > 0)
				{
					newExtList.AppendFormat(existingExts);
				}

				bool refreshLabelIndex = false;

				// now check if the new device has some other ones and append them to the list ...

				Device dev = productionUnit.Device;

				String[] supportedPrintFileExts = dev != null ? dev.SupportedPrintExtensions : null;

				if (dev != null && supportedPrintFileExts != null)
				{

					foreach (string newPrintFileExtension in supportedPrintFileExts)
					{

						String newExtension = newPrintFileExtension;

                        // Device extensions may come without a dot; "lbl" becomes ".lbl" so it
                        // matches the stored form.
                        if (!newExtension.StartsWith("."))
                        {
                            newExtension = "." + newPrintFileExtension;
                        }
                        
                        bool alreadyContained = false;
                            
                        foreach (string oldExtension in existingExtensions)
						{
                            if (String.Compare(newExtension, oldExtension, true) == 0)
							{
								alreadyContained = true;
								break;
							}
						}
						
						if (!alreadyContained)
						{
							// A separator is inserted only when the list is non-empty and does not
							// already end with one.
							if (newExtList.Length > 0 && !(newExtList.ToString().EndsWith(";")))
							{
								newExtList.AppendFormat(String.Format(";{0}", newExtension));
							}
							else
							{
								newExtList.AppendFormat(newExtension);
							}

							refreshLabelIndex = true;
						}
					}
				}
				if (refreshLabelIndex)
				{
					ApplicationSettings.WriteProfileValue("Config.Settings", "Indexer.Extensions", newExtList.ToString());

					// the PrintFileExtension list changed so we need to update the LabelIndex
					LabelIndexer.GetInstance().StartIndexing();
				}
			}
		}

		/// <summary>
		/// Shows "not connected" when the client knows no production unit. Otherwise it shows the
		/// configured server name in upper case, for example "srv01" becomes "SRV01", or a plain
		/// connected text when no name is stored.
		/// </summary>
		private void UpdateStatusBarText()
		{
			if (CommunicationClient.GetInstance().ProductionUnits.Length == 0)
			{
				statusBar.Text = Resources.IDS_NOTCONNECTED;
			}
			else
			{
				string server = ApplicationSettings.GetProfileString("Config.Settings", "ServerName", null);

				if (!String.IsNullOrEmpty(server))
				{
					statusBar.Text = String.Format(Resources.ConnectedToDevice_Capitalized, server.ToUpper());
				}
				else
				{
					statusBar.Text = Resources.Connected;
				}
			}
		}

		/// <summary>
		/// Detaches the SDK message handler only if RegisterAVSDKEvents attached one.
		/// </summary>
		private void UnregisterAVSDKEvents()
		{
			if (m_avMessageEventHandler != null)
			{
				AvSDK.GetInstance().MessageReceived -= m_avMessageEventHandler;
			}
		}

		/// <summary>
		/// Detaches each stored client handler that is not null.
		/// </summary>
		private void UnregisterCommunicationClientEvents()
		{
			if (_notificationReceivedHandler != null)
			{
				CommunicationClient.GetInstance().NotificationReceived -= _notificationReceivedHandler;
			}

			if (_productionUnitAddedHandler != null)
			{
				CommunicationClient.GetInstance().ProductionUnitAdded -= _productionUnitAddedHandler;
			}

			if (_productionUnitRemovedHandler != null)
			{
				CommunicationClient.GetInstance().ProductionUnitRemoved -= _productionUnitRemovedHandler;
			}
		}


		/// <summary>
		/// Shows the severe error dialog modally, opens the log viewer if the user asked for it,
		/// then closes. The close still passes through MainForm_FormClosing and its transfer
		/// checks.
		/// </summary>
		private void PanicClose()
		{
			SevereErrorDialog dialog = new SevereErrorDialog();

			dialog.ShowDialog();

			if (dialog.OpenLogViewer)
			{
				OpenLogViewer();
			}

			Close();
		}

		/// <summary>
		/// Uses the current designer values as defaults, so a first start without stored settings
		/// keeps the designed bounds. The stored splitter value is applied as the tree panel width,
		/// defaulting to the tree control's width.
		/// </summary>
		private void RestoreWindowPosition()
		{
			Point location = new Point();
			location.X = ApplicationSettings.GetProfileInt("Config.Views", "Main.Location.X", Location.X);
			location.Y = ApplicationSettings.GetProfileInt("Config.Views", "Main.Location.Y", Location.Y);

			Size size = new Size();
			size.Width = ApplicationSettings.GetProfileInt("Config.Views", "Main.Size.Width", Width);
			size.Height = ApplicationSettings.GetProfileInt("Config.Views", "Main.Size.Height", Height);

			int s = ApplicationSettings.GetProfileInt("Config.Views", "Main.Splitter", treeViewNavibar.Width);

			Location = location;
			Size = size;
			panelTree.Width = s;
		}

		#endregion

	    /// <summary>
	    /// One signature serves both halves of AsyncPerformConnection: the background BeginInvoke
	    /// call and the UI-thread Invoke.
	    /// </summary>
	    private delegate void PerformConnectionDelegate(PublisherError errorCode, SplashScreen splashScreen);
	}
}

/*
 * Pairs a module identifier with the path of its resource library, the form in which
 * ILogSetup.SetResources receives its list.
 */
namespace PoINT.LogViewer
{
	public class ResourceInfo
	{
		#region Member Variables

		private string				_libraryPath;
		private ModuleIdentifier	_moduleID;

		#endregion
		#region Constructor

		/// <summary>
		/// Both values stay settable through the properties after construction.
		/// </summary>
		public ResourceInfo(ModuleIdentifier moduleID, string libraryPath)
		{
			_moduleID = moduleID;
			_libraryPath = libraryPath;
		}

		#endregion
		#region Properties

		public ModuleIdentifier ModuleID
		{
			get { return _moduleID; }
			set { _moduleID = value; }
		}
    
		public string LibraryPath
		{
			get { return _libraryPath; }
			set { _libraryPath = value; }
		}

		#endregion
	}
}

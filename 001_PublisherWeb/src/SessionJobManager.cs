using System.Collections.Generic;

namespace Publisher.Web
{
	/// <summary>
	/// Provides a Singleton instance of the session job manager.
	/// </summary>
	public class SessionJobManager
	{
		/// <summary>
		/// Singleton instance.
		/// </summary>
		static SessionJobManager _singletonJobManager = null;

		/// <summary>
		/// Padlock object.
		/// </summary>
		static object _padlock = new object();

		/// <summary>
		/// The last id number.
		/// </summary>
		int _id;

		/// <summary>
		/// The job id to job map.
		/// </summary>
		Dictionary<int, ProductionJob> _sessionJobMap;

		/// <summary>
		/// Forbid creation of another SessionJobManager.
		/// </summary>
		private SessionJobManager()
		{
			_id = 0;
			// Ids start at 1 and are never reused, because no job is ever removed from the map.
			_sessionJobMap = new Dictionary<int, ProductionJob>();
		}

		/// <summary>
		/// Provides access to the job manager instance.
		/// </summary>
		/// <returns>The session job manager.</returns>
		public static SessionJobManager GetInstance()
		{
			SessionJobManager instance;

			// The lock makes lazy creation safe when several requests run at once. There is one
			// instance per application domain, and every session shares it.
			lock (_padlock)
			{
				if (_singletonJobManager == null)
				{
					_singletonJobManager = new SessionJobManager();
				}

				instance = _singletonJobManager;
			}

			return instance;
		}

		/// <summary>
		/// Adds a job to the job instance.
		/// </summary>
		/// <param name="job">The job to add.</param>
		/// <returns>The associated job Id.</returns>
		public int AddJob(ProductionJob job)
		{
			if (job == null)
			{
				throw new System.ArgumentNullException("job");
			}

			int id = -1;
			lock (_padlock)
			{
				id = GetNextAvailableId();
				_sessionJobMap.Add(id, job);
			}

			return id;
		}

		/// <summary>
		/// Returns an available job id.
		/// </summary>
		/// <returns>The next free job id.</returns>
		private int GetNextAvailableId()
		{
			int availableId = -1;
			// The lock here nests inside AddJob's lock on the same object. Monitor locks are
			// re-entrant, so this does not deadlock.
			lock (_padlock)
			{
				do
				{
					_id++;
				}
				while (_sessionJobMap.ContainsKey(_id));

				availableId = _id;
			}
			return availableId;
		}

		/// <summary>
		/// Returns a job from its job id.
		/// </summary>
		/// <param name="id">The job id.</param>
		/// <returns>The job if found, null otherwise.</returns>
		public ProductionJob GetJob(int id)
		{
			ProductionJob job = null;

			lock (_padlock)
			{
				if (_sessionJobMap.ContainsKey(id))
				{
					job = _sessionJobMap[id];
				}
			}

			return job;
		}

		/// <summary>
		/// Indicates if a job data or print data signature needs to be parsed.
		/// </summary>
		/// <param name="id">The job id.</param>
		/// <returns>True if the job uses embedded data, False otherwise.</returns>
		public bool IsJobUsingEmbeddedData(int id)
		{
			bool res = false;

			lock (_padlock)
			{
				// An unknown id returns false instead of throwing.
				if (_sessionJobMap.ContainsKey(id))
				{
					res = _sessionJobMap[id].UseEmbeddedData;
				}
			}

			return res;
		}
	}
}

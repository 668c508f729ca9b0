/*
 * Remotable object that creates a ClusterSvcListQuery. The null lease keeps it alive indefinitely.
 */
using System;

using PoINT.RegSvc;

namespace PoINT.RegSvc
{
	public class RegistrationCore : MarshalByRefObject
	{
		private ClusterSvcListQuery _query = null;

		public RegistrationCore()
		{
			_query = new ClusterSvcListQuery();
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

	}//class RegistrationCore
}//namespace PoINT.RegSvc

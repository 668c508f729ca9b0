/*
 * Supplies the registration service client through one shared factory: the explicit IFactory
 * method hands requests to a custom factory once one is set, and otherwise to a RegSvcClient built
 * on first use and reused afterwards.
 */
using PoINT.DORRODOR.Net;

namespace PoINT.DORRODOR.Net
{
	internal class InternalFactory : IFactory
	{
		private static object __padLock = new object();
		private IRegistrationServiceClient _regSvcClient;
		private static IFactory __customFactory;
		private static InternalFactory __singleInstance;
		private object _padLock = new object();

		private InternalFactory()
		{
		}

		IRegistrationServiceClient IFactory.GetRegSvcClient()
		{
			if (__customFactory != null)
			{
				return __customFactory.GetRegSvcClient();
			}
			return GetRegSvcClient();
		}

		/// <summary>
		/// Stored in a static field, so it redirects every caller from then on; passing null
		/// restores the built-in client.
		/// </summary>
		internal void SetCustomFactory(IFactory factory)
		{
			__customFactory = factory;
		}

		/// <summary>
		/// Create the singleton instance (thread safe).
		/// </summary>
		/// <returns>the single and only instance of this class</returns>
		internal static InternalFactory GetInstance()
		{
			if (__singleInstance == null)
			{
				lock (__padLock)
				{
					if (__singleInstance == null)
					{
						__singleInstance = new InternalFactory();
					}
				}
			}
			return __singleInstance;
		}

		private IRegistrationServiceClient GetRegSvcClient()
		{
			if (_regSvcClient == null)
			{
				lock (_padLock)
				{
					// Checked again under the lock so that two racing threads build only one
					// client.
					if (_regSvcClient == null)
					{
						_regSvcClient = new RegSvcClient();
					}
				}
			}
			return _regSvcClient;
		}
	}
}

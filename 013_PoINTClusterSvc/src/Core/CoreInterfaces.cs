using PoINT.Net;
using System.Runtime.Remoting;

namespace PoINT.ClusterSvc.Core
{
    /// <summary>
    /// Event handler shape used for typed custom events.
    /// </summary>
    internal delegate void CustomEventHandler<T>(object sender, CustomEventArgs<T> args);

    /// <summary>
    /// Implemented by objects that want to be told when a remoted object has disconnected.
    /// </summary>
    internal interface IObjectDisposedListener
    {
        void TriggerObjectDisconnectedEvent(object obj);
    }

    internal interface IClientRequestHandler
    {
        IProductionUnit[] GetProductionUnits();
        void UpdateLicense();
    }
}

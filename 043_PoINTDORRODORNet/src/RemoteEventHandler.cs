namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Represents the method that handles the Publisher's Remote Events.
    /// </summary>
    public delegate void RemoteEventHandler(object sender, RemoteEventArgs args);

    /// <summary>
    /// Represents the method that handles the Publisher's ProductionUnitEvent.
    /// </summary>
    public delegate void ProductionUnitEventHandler(object sender, ProductionUnitEventArgs args);
}

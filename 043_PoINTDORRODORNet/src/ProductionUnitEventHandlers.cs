namespace PoINT.DORRODOR.Net
{
    /// <summary>
    /// Raised with the affected production unit when it is added or removed.
    /// </summary>
    public delegate void ProductionUnitEventHandler(object sender, ProductionUnitEventArgs e);

    public delegate void RemoteEventHandler(object sender, ProductionUnitEventArgs e);

    public delegate void CommSvcConnectionEventHandler(object sender, CommSvcConnectionEventArgs args);

    public delegate void FileRequestEventHandler(object sender, FileRequestEventArgs e);
}

using System;
using System.Collections.Generic;
using PoINT.Net;

namespace PoINT.DORRODOR.Net
{
  /// <summary>
  /// This class represents a list of all connections with all instances of PoINT Publisher NG Server.
  /// </summary>
  internal sealed class ConnectionManager
  {
    #region Members

    /// <summary>
    /// This member stores a list of all ProductionUnit instances. Each ProductionUnit instance
    /// represents one device instance on all Publisher NG connections.
    /// </summary>
    /// <remarks>The access to this instance must be synchronized by using the _padLock object.</remarks>
    private List<ProductionUnit> _productionUnitList;

    /// <summary>
    /// This member stores a list of CommSvcClient instances. Each CommSvcClient instance
    /// represents one connection to the Publisher NG services.
    /// </summary>
    private List<CommSvcConnection> _connectionList;
    private object _padLock = new object();

    #endregion

    #region Event Handler

    /// <summary>
    /// This event occurs after a new production unit has been added.
    /// </summary>
    internal event ProductionUnitEventHandler ProductionUnitAdded;
    internal event ProductionUnitEventHandler ProductionUnitRemoved;

    #endregion

    #region Constructor

    internal ConnectionManager()
    {
      _productionUnitList = new List<ProductionUnit>();

      _connectionList  = new List<CommSvcConnection>();

      PoINT.DORRODOR.Net.Reporting.GetInstance().ConnectionErrorOccurred += new EventHandler(CommunicationClient_ConnectionErrorOccurred);
    }

    /// <summary>
    /// Raised by Reporting on a connection error; every connection that fails its alive check is
    /// removed together with its production units.
    /// </summary>
    private void CommunicationClient_ConnectionErrorOccurred(object sender, EventArgs args)
    {
      bool bFinished = false;
      do
      {
        bFinished = true;

        // Check, if connections are still connected.
        foreach( CommSvcConnection commSvcConnection in _connectionList )
        {
          if( !commSvcConnection.IsAlive() )
          {
            // Remove the connection and start a new enumeration, because the 
            // enumerated list has been modified.
            RemoveConnection(commSvcConnection);
            bFinished = false;
            break;
          }
        }
      }
      while( !bFinished );
    }
    #endregion

    #region Internal Methods

    /// <summary>
    /// Each production unit gets its own add event in turn, and the connection is added to the list
    /// only after all units succeeded; failures are reported and rethrown.
    /// </summary>
    internal void AddConnection( CommSvcConnection connection )
    {
      if( connection != null )
      {
        try
        {
          // There is a new connection up and running
          // so we need to add a new production unit instance for each device instance.
          foreach (PoINT.Net.IProductionUnit productionUnit in connection.ProductionUnits)
          {
            ProductionUnit newProductionUnit = new ProductionUnit(productionUnit, connection.GetConnection());
            lock(_padLock)
            {
              _productionUnitList.Add(newProductionUnit);
            }

            TriggerProductionUnitAddedEvent(newProductionUnit);
          }

          _connectionList.Add( connection );
        }
        catch( Exception e )
        {
            Reporting.GetInstance().ReportExceptionAndRethrow( LogMessageId.ErrorCreateConnection, e );
        }
      }
    } // AddConnection

    /// <summary>
    /// Production units are matched to the connection by reference equality of their underlying
    /// IConnection.
    /// </summary>
    internal void RemoveConnection( CommSvcConnection connection )
    {
      // There has been removed a connection. We need to remove the ProductionUnit instances
      // that are available via this connection.
      bool bFinished = false;
      List<ProductionUnit> removedProductionUnitList = new List<ProductionUnit>();
      do
      {
        bFinished = true;

        lock(_padLock)
        {
          foreach( ProductionUnit productionUnit in _productionUnitList )
          {
            if( productionUnit.GetConnection() == connection.GetConnection() )
            {
              _connectionList.Remove( connection );
              _productionUnitList.Remove(productionUnit);

              removedProductionUnitList.Add(productionUnit);

              // After removing an item from the list we need to start the enumeration over.
              bFinished = false;
              // The list was changed, so the enumeration restarts; this repeats until no unit of
              // this connection is left.
              break;
            }
          }
        }
      }
      while( !bFinished );

      // Also removes the connection when it had no production units, which the loop above never
      // reaches.
      _connectionList.Remove( connection );

      // Events fire after the lock is released so handlers can read ProductionUnits without
      // deadlocking.
      foreach (ProductionUnit productionUnit in removedProductionUnitList)
      {
        TriggerProductionUnitRemovedEvent(productionUnit);
      }

    } // RemoveConnection

    public void AddJob( Job job, bool startImmediatly )
    {
      if( job == null )
      {
        throw new ArgumentNullException( "job" );
      }

      CommSvcConnection commSvcConnection = null;
      
      // Jobs are accepted only with exactly one connection; with none or several there is no way
      // to choose a server, so it throws.
      if( _connectionList.Count != 1 )
      {
        throw new PublisherException(PublisherError.NoSuitableServer);
      }

      commSvcConnection = _connectionList[0];

      if( commSvcConnection == null )
      {
        return;
      }

      // Copy all information from the JobIdCore instance to the current instance
      // This object will contain all the job ids, that we add by using the AddJob method.
      PoINT.Net.Job iJob = job.GetJob();
      try
      {
        // The job is read back from the server by its returned id so the caller's Job gets the
        // values the server assigned.
        PoINT.Net.Job.JobId clonedJobId = commSvcConnection.AddJob(iJob, startImmediatly);
        iJob = commSvcConnection.GetJobByJobId( clonedJobId );
        if( iJob != null )
        {
          job.Copy( iJob );
        }
      }
      catch( Exception e )
      {
          Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorAddJob, e);
      }
    } // AddJob

    #endregion

    #region Public Properties

    /// <summary>
    /// This property gets a list of all ProductionUnit instances that are available via all
    /// connections.
    /// </summary>
    public ProductionUnit[] ProductionUnits
    {
      get
      {
        ProductionUnit[] productionUnitList;
        lock(_padLock)
        {
          // Returns a snapshot copy so callers may enumerate it while the list changes.
          productionUnitList = _productionUnitList.ToArray();
        }

        return productionUnitList;
      }
    }

    private ProductionUnit GetProductionUnitById(PoINT.Net.ServerInfo serverInfo)
    {
      ProductionUnit productionUnit = null;

      if( serverInfo != null )
      {
        foreach( ProductionUnit currentProductionUnit in this.ProductionUnits )
        {
          if( (currentProductionUnit.Id != null ) &&
            ( serverInfo.IsEqual( currentProductionUnit.Id.GetInfo() ) ) )
          {
            productionUnit = currentProductionUnit;
            break;
          }
        }
      }

      return productionUnit;
    }

    public ProductionUnit GetProductionUnitById(ServerInfo serverInfo)
    {
      ProductionUnit productionUnit = null;
      if (serverInfo != null)
      {
        productionUnit = GetProductionUnitById(serverInfo.GetInfo() );
      }

      return productionUnit;
    }

    public ProductionUnit GetProductionUnitById(StatusInfo statusInfo)
    {
      ProductionUnit productionUnit = null;
      if (statusInfo != null)
      {
        productionUnit = GetProductionUnitById(statusInfo.Id);
      }

      return productionUnit;
    }

    public ProductionUnit GetProductionUnitById(Device device)
    {
      ProductionUnit productionUnit = null;
      if (device != null)
      {
        productionUnit = GetProductionUnitById(device.Id);
      }

      return productionUnit;
    }

    public ProductionUnit GetProductionUnitById(Job job)
    {
      ProductionUnit productionUnit = null;
      if (job != null)
      {
        productionUnit = GetProductionUnitById(job.ServerId);
      }

      return productionUnit;
    }

    public ProductionUnit GetProductionUnitById(JobId jobId)
    {
      ProductionUnit productionUnit = null;

      if( jobId != null )
      {
        // The id returned by GetId is cast to ServerInfo, so it must really be one or an
        // InvalidCastException follows.
        productionUnit = GetProductionUnitById( (PoINT.Net.ServerInfo) jobId.GetId() );
      }

      return productionUnit;
    }
    #endregion

    #region Private Methods

    private void TriggerProductionUnitAddedEvent(ProductionUnit productionUnit)
    {
      if ((productionUnit != null) && (this.ProductionUnitAdded != null))
      {
        this.ProductionUnitAdded(this, new ProductionUnitEventArgs(productionUnit));
      }
    }

    private void TriggerProductionUnitRemovedEvent(ProductionUnit productionUnit)
    {
      if ((productionUnit != null) && (this.ProductionUnitRemoved != null))
      {
        this.ProductionUnitRemoved(this, new ProductionUnitEventArgs(productionUnit));
      }
    }

    /// <summary>
    /// Reconciles local units with the server's current list: units the server no longer has are
    /// removed, new ones are added, then events fire outside the lock.
    /// </summary>
    internal void UpdateProductionUnits(CommSvcConnection commSvcConnection)
    {
      if (commSvcConnection != null)
      {
        try
        {
          List<ProductionUnit> removedProductionUnitList = new List<ProductionUnit>();
          List<ProductionUnit> addedProductionUnitList = new List<ProductionUnit>();

          PoINT.Net.IProductionUnit[] productionUnitList;
          lock(_padLock)
          {
            // The remote call runs inside _padLock, so a slow server blocks all other readers of
            // the unit list.
            productionUnitList = commSvcConnection.ProductionUnits;

            // Find production units that have been removed after connection has been lost.
            foreach (ProductionUnit productionUnit in _productionUnitList)
            {
              if ((productionUnit.GetConnection() == commSvcConnection.GetConnection()) &&
                  !IsProductionUnitInServerList(productionUnit, productionUnitList))
              {
                removedProductionUnitList.Add(productionUnit);
              }
            }

            foreach (ProductionUnit productionUnit in removedProductionUnitList)
            {
              _productionUnitList.Remove(productionUnit);
            }

            // Find all new production units after connection to server has been established.
            foreach (PoINT.Net.IProductionUnit productionUnit in productionUnitList)
            {
              if (!IsProductionUnitInList(productionUnit))
              {
                // There is a new connection up and running
                // so we need to add a new production unit instance for each device instance.
                ProductionUnit newProductionUnit = new ProductionUnit(productionUnit, commSvcConnection.GetConnection());
                _productionUnitList.Add(newProductionUnit);
                addedProductionUnitList.Add(newProductionUnit);
              }
            }
          }

          foreach (ProductionUnit productionUnit in removedProductionUnitList)
          {
            TriggerProductionUnitRemovedEvent(productionUnit);
          }

          foreach (ProductionUnit productionUnit in addedProductionUnitList)
          {
            TriggerProductionUnitAddedEvent(productionUnit);
          }

        }
        catch (Exception e)
        {
            Reporting.GetInstance().ReportExceptionAndRethrow(LogMessageId.ErrorCreateConnection, e);
        }
      }
    }

    private bool IsProductionUnitInList(PoINT.Net.IProductionUnit productionUnit)
    {
      bool bFound = false;

      if (productionUnit != null)
      {
        try
        {
          lock(_padLock)
          {
            foreach (ProductionUnit existingProductionUnit in _productionUnitList)
            {
              if (existingProductionUnit.Id.IsEqual(productionUnit.ServerInfo))
              {
                bFound = true;
                break;
              }
            }
          }
        }
        catch
        {
        }
      }

      return bFound;
    }

    private bool IsProductionUnitInServerList(ProductionUnit productionUnit, PoINT.Net.IProductionUnit[] productionUnitList)
    {
      bool bFound = false;

      if (productionUnit != null && productionUnitList != null)
      {
        try
        {
          foreach (PoINT.Net.IProductionUnit existingProductionUnit in productionUnitList)
          {
            if (productionUnit.Id.IsEqual(existingProductionUnit.ServerInfo))
            {
              bFound = true;
              break;
            }
          }
        }
        catch
        {
        }
      }

      return bFound;
    }
    #endregion
  }

} // PoINT.DORRODOR.Net

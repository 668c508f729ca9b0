/*
 * Keeps one shared list of production units, each wrapping a network production unit and counting
 * the media it has produced. A lazily created single instance guards the list with one static
 * lock. UpdateUnitList refreshes the list and reuses wrappers for servers already known, so their
 * counts survive. Units returns a snapshot, and units are matched by server info with comparison
 * errors ignored.
 */
using System.Collections.Generic;

namespace PoINT.ClusterSvc
{
    class UnitManager
    {
        /// <summary>
        /// Used both for creating the instance and for every access to unitList.
        /// </summary>
        static object padLock = new object();

        static UnitManager instance;

        List<ServerProductionUnit> unitList;

        private UnitManager()
        {
            unitList = new List<ServerProductionUnit>();
        }

        public static UnitManager GetInstance()
        {
            // The outer test skips the lock once the instance exists, and the inner test stops two
            // racing threads from each creating one.
            if (instance == null)
            {
                lock (padLock)
                {
                    if (instance == null)
                    {
                        instance = new UnitManager();
                    }
                }
            }

            return instance;
        }

        public ServerProductionUnit[] Units
        {
            get
            {
                ServerProductionUnit[] ret;

                lock (padLock)
                {
                    // Returns a copy, so callers can iterate without holding the lock while the
                    // list is replaced.
                    ret = unitList.ToArray();
                }

                return ret;
            }
        }

        public void UpdateUnitList(PoINT.Net.IProductionUnit[] units)
        {
            lock (padLock)
            {
                List<ServerProductionUnit> tmpList = new List<ServerProductionUnit>();

                foreach (PoINT.Net.IProductionUnit unit in units)
                {
                    bool found = false;
                    ServerProductionUnit spu = null;

                    // check if unit was already known
                    foreach (ServerProductionUnit u in unitList)
                    {
                        try
                        {
                            if (u.ServerInfo.IsEqual(unit.ServerInfo))
                            {
                                found = true;
                               
                                // Reusing the existing wrapper keeps its ProducedMedia count
                                // across refreshes.
                                tmpList.Add(u);
                                spu = u;
                                break;
                            }
                        }
                        catch { }
                    }

                    // add new server
                    if (!found)
                    {
                        ServerProductionUnit svrUnit = new ServerProductionUnit(unit);
                        tmpList.Add(svrUnit);
                    }
                    else if (spu != null)
                    {
                        // Once removed, a second entry for the same server in units no longer
                        // matches and gets a new wrapper.
                        unitList.Remove(spu);
                    }
                }

                // set new list
                unitList.Clear();
                // Known units not present in units are dropped here, along with their counts.
                unitList.AddRange(tmpList);
            }
        }

        public void IncrementNoOfProducedMedia(PoINT.Net.IProductionUnit unit, int numMedia)
        {
            lock (padLock)
            {
                ServerProductionUnit svrUnit = GetServerProductionUnit(unit);

                if (svrUnit != null)
                {
                    // If the unit is not in the list, the count is dropped.
                    svrUnit.ProducedMedia += numMedia;
                }
            }
        }

        /// <summary>
        /// Callers must hold padLock. Returns the first unit whose server info matches, or null.
        /// </summary>
        private ServerProductionUnit GetServerProductionUnit(PoINT.Net.IProductionUnit unit)
        {
            foreach (ServerProductionUnit u in unitList)
            {
                try
                {
                    if (u.ServerInfo.IsEqual(unit.ServerInfo))
                    {
                        return u;
                    }
                }
                catch { }
            }
            return null;
        }
    }
}

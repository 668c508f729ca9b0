/*
 * Lists the integers the comm service reports through QueryInstances. The constructor creates a
 * publisher client and connects it. GetServerList queries that client and returns the values as an
 * array, throwing PublisherException on any result other than Sent.
 */
using System.Collections.Generic;
using PoINT.CommSvc.Net;

namespace PoINT.CommSvc
{
    internal sealed class EnumerationAdapter : AdapterBase
    {
        //----------------------------------------------------------------------
        // Construction/Destruction ==============================================
        //----------------------------------------------------------------------
		
		//----------------------------------------------------------------------
		// CEnumerationAdapter
		//
		// Notes          : -
		// Arguments      : -
		// Return Value   : -
		//----------------------------------------------------------------------
        public EnumerationAdapter() : base("EnumerationAdapter")
        {
            // The client is created with the base log callback and stored before Connect, which
            // needs m_client to be set.
            this.m_client = PublisherClientFactory.GetNewInstance(new PipeLogEntryHandler(PipeLogMessage_Received));
            try
            {
                this.Connect();
            }
            catch (PoINT.Net.PublisherException)
            {
                // A failed connect escapes the constructor as a PublisherException, so no adapter
                // instance is returned to the caller.
                throw;
            }
        }

        public int[] GetServerList()
        {
            List<int> list = new List<int>();
            // QueryInstances fills the list. If the mapped result is not Sent, TestPipeResult
            // throws and whatever was added to the list is discarded.
            PoINT.Net.Enums.ErrorCodes result = AdapterBase.MapErrorCode(this.m_client.QueryInstances(list));
            this.TestPipeResult(result);
            // An empty reply yields an empty array, not null.
            return list.ToArray();
        }
    }
}

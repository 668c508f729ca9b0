/*
 * Hands out job numbers from one shared counter and recognises job IDs whose server name and
 * number mark the local GUI client.
 */
using PoINT.DORRODOR.Net;

namespace Publisher.Tools
{
  sealed class JobIDGenerator
  {
    static int UNIQUE_JOB_NUMBER;

    private JobIDGenerator()
    {

    }

    public static int GetNextJobNumber()
    {
      // The counter is incremented atomically and starts at 0, so the first call returns 1.
      return System.Threading.Interlocked.Increment(ref UNIQUE_JOB_NUMBER);
    }

    public static bool IsLocalID(JobId jobID)
    {
      bool isLocal = false;
      if (null != jobID)
      {
        isLocal = string.Compare("_local_gui_client_", ((ServerInfo)jobID).ServerName) == 0 && 100 == ((ServerInfo)jobID).ServerNumber;
      }
      return isLocal;
    }
  }
}

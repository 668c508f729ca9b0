/*
 * Event argument types for progress reporting. ProgressMessageArgs carries a required identifier
 * plus mutable job details that the raiser fills in, and ThreadFinishedEventArgs reports only
 * whether a thread's work succeeded.
 */
using System;
using PoINT.DORRODOR.Net;
using Publisher.Tools;

namespace Publisher.Common
{
	public class ProgressMessageArgs : EventArgs
	{
       private object m_id;
       private string m_fileName;
       private string m_message;
       private int m_percentDone;
       private JobType m_type;
       private TransferStatus m_status;
       private DateTime m_creationTime;

       /// <summary>
       /// Only the id is checked, and it can't be changed later. Every other property keeps its
       /// default (null strings, zero percent, default enum values, DateTime.MinValue) until it is
       /// set.
       /// </summary>
       public ProgressMessageArgs(object id)
       {
          if(id == null)
          {
             throw new ArgumentNullException("id");
          }

          m_id = id;
       }

       public object Id
       {
          get 
          {
             return m_id;
          }
       }

       public string FileName
       {
          get 
          {
             return m_fileName;
          }
          set
          {
             m_fileName = value;
          }
       }

       /// <summary>
       /// No range check is made, so values below 0 or above 100 are stored unchanged.
       /// </summary>
       public int PercentDone
       {
          get 
          {
             return m_percentDone;
          }
          set
          {
             m_percentDone = value;
          }
       }

       public string Message
       {
          get 
          {
             return m_message;
          }
          set
          {
             m_message = value;
          }
       }

       public JobType Type
       {
          get 
          {
             return m_type;
          }
          set
          {
             m_type = value;
          }
       }

       public TransferStatus Status
       {
          get 
          {
             return m_status;
          }
          set
          {
             m_status = value;
          }
       }

       public DateTime CreationTime
       {
          get
          {
             return m_creationTime;
          }
          set
          {
             m_creationTime = value;
          }
       }
    }

    public class ThreadFinishedEventArgs : EventArgs
    {
        /// <summary>
        /// The result is fixed at construction, since Succeeded has no setter.
        /// </summary>
        public ThreadFinishedEventArgs(bool succeeded)
        {
            this.succeeded = succeeded;
        }

        public bool Succeeded
        {
            get { return succeeded; }
        }

        private bool succeeded;
    }   
}

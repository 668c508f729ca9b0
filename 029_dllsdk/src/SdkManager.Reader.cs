using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using static PoINT.IO.File;
using PoINT.DORRODOR.Net;
using Publisher.SDK;

using PoINT.Tools;
using PoINT.Tools.Logging;

namespace dllsdk
{
    internal partial class SdkManager
    {
        private const int MAX_PATH = 260;

        //
        // Constructor
        //
        public SdkManager(string language)
        {
            m_language = language;
            m_jobList = new List<PoINT.DORRODOR.Net.Job>();
            m_jobLink = new List<JobLink>();
            if (thread2HandlerMap == null)
                thread2HandlerMap = new Dictionary<Thread, ProgressEventHandler>();

            // The core hands its messages back with this handle as the object pointer.
            m_pSM = GCHandle.ToIntPtr(GCHandle.Alloc(this));
        }

        public virtual string CustomErrorMessage
        {
            // A job list carries no messages of its own, so the client shows its standard texts.
            get { return null; }
        }

        public virtual string CustomSuccessMessage
        {
            get { return null; }
        }

        public virtual TerminationMode TerminationMode
        {
            // Nothing in a job list asks for a message box at the end.
            get { return TerminationMode.Silent; }
        }

        //
        //  Read a job list into jobs for the server
        //
        public virtual unsafe void LoadFile(string fileName, string serverName)
        {
            WriteLogEntry(LogType.Info, String.Format("SdkManager::LoadFile(): {0} for {1}", fileName, serverName));

            sbyte* pFile = stackalloc sbyte[MAX_PATH];
            ManagedToUnmanagedString(Path.GetFullPath(fileName), pFile, MAX_PATH);

            CJobList* pList = null;
            PjlErr err = NativeMethods.LoadJobList(pFile, &pList, m_pSM.ToPointer(), s_logCallback);
            if (err != PjlErr.PJL_ERR_NO_ERROR)
                throw new SdkException(MapToSdkErrorCode(err));

            // A list read before is given up.
            FreeResources();
            m_jobLink.Clear();
            m_jobList.Clear();
            m_pJobList = pList;

            for (int i = 0; i < pList->numberOfJobs; i++)
            {
                CJobDef* pJ = &pList->jobs[i];
                PoINT.DORRODOR.Net.Job job = new PoINT.DORRODOR.Net.Job();
                job.Type = JobType.Sdk;
                job.ImageFile = new string(pJ->imageFile);
                job.NumberOfCopies = pJ->numberOfCopies;
                job.PjlFilePath = Path.GetFullPath(fileName);
                PrJob_t2PrintJob(&pJ->printJob, job.PrintJob);

                m_jobList.Add(job);
                m_jobLink.Add(new JobLink(job, pJ));
            }
        }

        //
        //  Take the server's state of a job into its job definition
        //
        public virtual unsafe bool UpdateJob(PoINT.DORRODOR.Net.Job job)
        {
            // Jobs of other clients are not in the list.
            CJobDef* pJ = FindJobDef(job.Id);
            if (pJ == null)
                return false;

            CopyStati2CJobDef(job, pJ);
            return true;
        }

        //
        //  Write a job's image to the server's target file
        //
        public virtual unsafe void WriteImage(string fileName, JobId jobId, ProgressEventHandler h)
        {
            CJobDef* pJ = FindJobDef(jobId);
            if (pJ == null)
            {
                WriteLogEntry(LogType.Error, "SdkManager::WriteImage(): Cannot find SDK Job");
                throw new SdkException(SdkErrorCode.InvalidArguments);
            }

            sbyte* pFile = stackalloc sbyte[MAX_PATH];
            ManagedToUnmanagedString(fileName, pFile, MAX_PATH);

            // The core reports progress without telling whose writing it is; it calls back on
            // the writing thread, so the thread finds the handler.
            lock (thread2HandlerMap)
                thread2HandlerMap[Thread.CurrentThread] = h;
            PjlErr err;
            try
            {
                err = NativeMethods.WriteImage(pJ, pFile, new ProgressEventHandler(WriteImageProgress));
            }
            finally
            {
                lock (thread2HandlerMap)
                    thread2HandlerMap.Remove(Thread.CurrentThread);
            }
            if (err != PjlErr.PJL_ERR_NO_ERROR)
                throw new SdkException(MapToSdkErrorCode(err));
        }

        //
        //  An operator intervention the server asks for one of the jobs
        //
        public virtual unsafe void SetInterventionCode(OperatorInterventionCode interventionCode, uint attribute, JobId jobId, string oiFromServerName)
        {
            CJobDef* pJ = FindJobDef(jobId);
            if (pJ == null)
                return;

            pJ->interventionCode = (int)interventionCode;
            pJ->interventionAttribute = attribute;
            WriteLogEntry(interventionCode == OperatorInterventionCode.NoInterventionRequired ? LogType.Info : LogType.Warning,
                String.Format("Job {0} on {1}: operator intervention {2} ({3})", jobId.JobNumber, oiFromServerName, interventionCode, attribute));
        }

        public virtual void Scramble(ref byte[] block, JobId jobId)
        {
            // The key is taken from the block itself; the job only says whose block it is.
            Scrambeling.Scramble(block, (uint)block.Length);
        }

        public virtual bool GetCDTextBuffer(ref byte[] block, JobId jobId)
        {
            // A job list carries no CD-Text, so no job has a buffer to hand out.
            return false;
        }

        //
        //  True when every job of the list is done without an error
        //
        public virtual unsafe bool JobsCompletedSuccessfully()
        {
            if (m_pJobList == null)
                return false;

            for (int i = 0; i < m_pJobList->numberOfJobs; i++)
            {
                CJobDef* pJ = &m_pJobList->jobs[i];
                if (pJ->progress != 8 || pJ->jobError != 0)
                    return false;
            }
            return true;
        }

        //
        //  Turn a message of the core (its name and tab-separated arguments) into text
        //
        public virtual bool TranslateLiMessageToLanguage(string liMessage, out string naturalMessage, out LogType logType)
        {
            string[] parts = liMessage.Split('\t');
            string text = NativeMethods.GetLiMessageText(m_language, parts[0], out logType);
            if (text == null)
            {
                naturalMessage = liMessage;
                return false;
            }

            object[] args = new object[parts.Length - 1];
            Array.Copy(parts, 1, args, 0, args.Length);
            naturalMessage = String.Format(text, args);
            return true;
        }

        private void ReleaseManaged()
        {
            foreach (JobLink link in m_jobLink)
                link.Dispose();
            m_jobLink.Clear();
            m_jobList.Clear();
            if (m_pSM != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(m_pSM).Free();
                m_pSM = IntPtr.Zero;
            }
            FreeResources();
        }

        private unsafe void FreeResources()
        {
            if (m_pJobList != null)
            {
                NativeMethods.FreeJobList(m_pJobList);
                m_pJobList = null;
            }
        }

        #region Private methods

        private static bool WriteImageProgress(long bytesTransferred, long totalBytes)
        {
            ProgressEventHandler h;
            lock (thread2HandlerMap)
                thread2HandlerMap.TryGetValue(Thread.CurrentThread, out h);
            return h != null && h(bytesTransferred, totalBytes);
        }

        //
        //  The core's messages arrive here, with the manager's handle as pObj
        //
        private static unsafe void LogCallback(void* pObj, sbyte* pMsg)
        {
            SdkManager manager = (SdkManager)GCHandle.FromIntPtr(new IntPtr(pObj)).Target;
            string text;
            LogType logType;
            manager.TranslateLiMessageToLanguage(new string(pMsg), out text, out logType);
            ((IMsgCallback)manager).WriteLogEntry(logType, text);
        }
        #endregion

        #region Fields

        // The language of the client's messages
        private string m_language;

        // Kept for the life of the process, since the core holds it as a function pointer.
        private static unsafe GetLogCbDelegate s_logCallback = new GetLogCbDelegate(LogCallback);
        #endregion
    }
}

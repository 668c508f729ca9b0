// Stand-in for the native SDK core's job-list reader (no job-list format of the original survives).
// A job list is plain text, one keyword a line (case ignored), values in double quotes or bare:
//   JOB "image"            starts a job: the image file to record
//   NUMBEROFCOPIES n       copies (1 if not given)
//   PRINTFILE "file"       print the raw print file
//   PRINTBTW "label"       print the BarTender label ...
//   PRINTBTD "data"        ... merged with this data file
//   COMMANDLINE "text"     print by this command line
//   STARTSERNUM n          the first serial number
//   ROTATE, PRINTBEFORE    rotate the print; print before recording
// Empty lines and lines starting with # are skipped; file names are taken relative to the list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace dllsdk
{
    internal unsafe class JobListParser
    {
        private string m_fileName;
        private void* m_pObj;
        private GetLogCbDelegate m_logCb;
        private List<CJobDef> m_jobs = new List<CJobDef>();

        public JobListParser(string fileName, void* pObj, GetLogCbDelegate logCb)
        {
            m_fileName = fileName;
            m_pObj = pObj;
            m_logCb = logCb;
        }

        /// <summary>
        /// Reads the list; the first line the format does not allow ends the reading.
        /// </summary>
        public PjlErr Read()
        {
            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(m_fileName, Encoding.Default);
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException || ex is UnauthorizedAccessException || ex is ArgumentException)
            {
                Log("PJL_MSG_OPEN_FAILED", m_fileName, ex.Message);
                return PjlErr.PJL_ERR_OPEN_DATAFILE;
            }
            catch (IOException ex)
            {
                Log("PJL_MSG_READ_FAILED", m_fileName, ex.Message);
                return PjlErr.PJL_ERR_READ_DATAFILE;
            }

            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (!ReadLine(line))
                {
                    Log("PJL_MSG_BAD_LINE", m_fileName, i + 1, line);
                    return PjlErr.PJL_ERR_INVALID_ARGS;
                }
            }
            if (m_jobs.Count == 0)
            {
                Log("PJL_MSG_NO_JOB", m_fileName);
                return PjlErr.PJL_ERR_INVALID_ARGS;
            }
            Log("PJL_MSG_LIST_LOADED", m_fileName, m_jobs.Count);
            return PjlErr.PJL_ERR_NO_ERROR;
        }

        /// <summary>
        /// The jobs read, all queued, in a list of native memory (freed by FreeJobList).
        /// </summary>
        public CJobList* CreateJobList()
        {
            CJobList* pList = (CJobList*)Marshal.AllocHGlobal(sizeof(CJobList));
            pList->numberOfJobs = m_jobs.Count;
            pList->numberOfQueuedJobs = m_jobs.Count;
            pList->jobs = (CJobDef*)Marshal.AllocHGlobal(m_jobs.Count * sizeof(CJobDef));
            for (int i = 0; i < m_jobs.Count; i++)
            {
                pList->jobs[i] = m_jobs[i];
            }
            return pList;
        }

        private bool ReadLine(string line)
        {
            int space = line.IndexOf(' ');
            string keyword = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
            string value = space < 0 ? String.Empty : line.Substring(space).Trim(' ', '\t', '"');

            CJobDef job;
            bool valid;
            if (keyword == "JOB")
            {
                job = new CJobDef();
                job.numberOfCopies = 1;
                job.queued = 1;
                valid = value.Length > 0 && SetPath(value, job.imageFile);
                m_jobs.Add(job);
                return valid;
            }
            // Every other line belongs to the job started last.
            if (m_jobs.Count == 0)
                return false;
            job = m_jobs[m_jobs.Count - 1];
            valid = SetField(&job, keyword, value);
            m_jobs[m_jobs.Count - 1] = job;
            return valid;
        }

        private bool SetField(CJobDef* pJ, string keyword, string value)
        {
            PrJob_t* p = &pJ->printJob;
            long number;
            switch (keyword)
            {
                case "NUMBEROFCOPIES":
                    return Int32.TryParse(value, out pJ->numberOfCopies) && pJ->numberOfCopies > 0;
                case "PRINTFILE":
                    p->kind = (int)PrJobKind.PR_JOB_RAW;
                    return value.Length > 0 && SetPath(value, p->raw.file);
                case "PRINTBTW":
                    p->kind = (int)PrJobKind.PR_JOB_BARTENDER;
                    return value.Length > 0 && SetPath(value, p->barTender.file);
                case "PRINTBTD":
                    // Record numbers count on through the data, as with a label file and its data.
                    p->whereFlags = 1;
                    return value.Length > 0 && SetPath(value, p->barTender.btd.file);
                case "COMMANDLINE":
                    p->kind = (int)PrJobKind.PR_JOB_COMMANDLINE;
                    return value.Length > 0 && SetString(value, p->free.text, 256);
                case "STARTSERNUM":
                    // The core keeps the number before the first one.
                    if (!Int64.TryParse(value, out number) || number < 1)
                        return false;
                    p->serialNumber = number - 1;
                    return true;
                case "ROTATE":
                    p->serialChaining = 1;
                    return value.Length == 0;
                case "PRINTBEFORE":
                    p->storeLayouts = 1;
                    return value.Length == 0;
            }
            return false;
        }

        private bool SetPath(string value, sbyte* buffer)
        {
            string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(m_fileName)), value);
            return SetString(path, buffer, 260);
        }

        /// <summary>
        /// Copies value with its terminator into the buffer of size bytes; false if it does not fit.
        /// </summary>
        private static bool SetString(string value, sbyte* buffer, int size)
        {
            byte[] bytes = Encoding.Default.GetBytes(value);
            if (bytes.Length >= size)
                return false;
            Marshal.Copy(bytes, 0, (IntPtr)buffer, bytes.Length);
            buffer[bytes.Length] = 0;
            return true;
        }

        /// <summary>
        /// Hands a message (its name and tab-separated arguments) to the log callback.
        /// </summary>
        private void Log(string name, params object[] args)
        {
            StringBuilder message = new StringBuilder(name);
            foreach (object arg in args)
            {
                message.Append('\t').Append(arg);
            }
            IntPtr pMsg = Marshal.StringToHGlobalAnsi(message.ToString());
            try
            {
                m_logCb(m_pObj, (sbyte*)pMsg);
            }
            finally
            {
                Marshal.FreeHGlobal(pMsg);
            }
        }
    }
}

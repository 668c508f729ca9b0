/*
 * Immutable carrier for one file-data request: the constructor stores six values and the
 * properties return them unchanged. Only the two strings are validated and must be non-null. Empty
 * strings and a zero address, length, handle or job id are accepted as given.
 */
using System;

namespace PoINT.CommSvc.Net
{
    public class DataFileRequest
    {
        string m_fileName;
        string m_targetPath;
        ulong  m_dataAddress;
        ulong  m_dataLength;
        ulong  m_authHandle;
        int    m_jobId;

        public DataFileRequest(string fileName, string targetPath, ulong dataAddress, ulong dataLength, ulong authHandle, int jobId)
		{
            if (fileName == null) {
                throw new ArgumentNullException("fileName");
            }
			if (targetPath == null) {
                throw new ArgumentNullException("targetPath");
            }

            m_fileName = fileName;
            m_targetPath = targetPath;
            // The address and length are stored as plain numbers, and nothing here reads or checks
            // the memory they describe.
            m_dataAddress = dataAddress;
            m_dataLength = dataLength;
            m_authHandle = authHandle;
            m_jobId = jobId;
        }

        public string FileName {
            get { return m_fileName; }
        }

        public string TargetPath {
            get { return m_targetPath; }
        }

        public ulong DataAddress {
            get { return m_dataAddress; }
        }

        public ulong DataLength {
            get { return m_dataLength; }
        }

        public ulong AuthenticationHandle {
            get { return m_authHandle; }
        }

        public int JobId {
            get { return m_jobId; }
        }
    }
}

/*
 * Holds a share's local directory and its network share path, and derives full file paths from
 * both once FileName is set. GetShareInfo builds it with the local path first and the UNC path
 * second.
 */
namespace PoINT.CommSvc
{
    public class SharePathInfo
    {
        private string _directoryName;
        private string _shareName;
        private string _fileName;

        public SharePathInfo(string directoryName, string shareName)
        {
            _directoryName = directoryName;
            _shareName = shareName;
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public string LocalPath
        {
            get { return _directoryName; }
        }

        public string SharePath
        {
            get { return _shareName; }
        }

        public string LocalFileName
        {
            get
            {
                // A null or empty FileName gives null rather than the bare directory. Example:
                // C:\base\DORRODOR_user1 with FileName job.xml gives
                // C:\base\DORRODOR_user1\job.xml.
                if (string.IsNullOrEmpty(_fileName) == false)
                {
                    return System.IO.Path.Combine(_directoryName, _fileName);
                }

                return null;
            }
        }

        public string ShareFileName
        {
            get
            {
                // The same rule holds for the share path: \\SRV\DORRODOR_user1 and job.xml give
                // \\SRV\DORRODOR_user1\job.xml.
                if (string.IsNullOrEmpty(_fileName) == false)
                {
                    return System.IO.Path.Combine(_shareName, _fileName);
                }

                return null;
            }
        }
    }
}

// Stands in for Tools::NT::Sharing::CNetShare, the native wrapper over the Windows share table of the
// local server (NetShareAdd, NetShareDel, NetShareGetInfo, NetShareSetInfo of netapi32.dll). The shares
// are kept in a file, one line each (name, path, remark, permissions), so they outlive the process as
// Windows shares do; each call leaves the NERR or Win32 status that Windows returns in Status.
using System;
using System.Collections.Generic;
using System.IO;
using Tools.NT.Security;

namespace Tools.NT.Sharing
{
    internal class CNetShare
    {
        private const uint NERR_Success = 0;
        private const uint ERROR_ACCESS_DENIED = 5;
        private const uint ERROR_INVALID_NAME = 123;
        private const uint NERR_UnknownDevDir = 2116;
        private const uint NERR_DuplicateShare = 2118;
        private const uint NERR_NetNameNotFound = 2310;
        // NNLEN, the longest share name Windows takes.
        private const int MaxNameLength = 80;

        private static readonly string __tableFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine("NetShare", "shares.txt"));
        private static readonly char[] __invalidNameChars = "\"/\\[]:|<>+=;,?*".ToCharArray();
        private static object __padLock = new object();

        private string _name;
        private string _localPath;
        private uint _status;

        public uint Status
        {
            get { return _status; }
        }

        /// <summary>
        /// The path of the share last added or queried (shi502_path); null after Release.
        /// </summary>
        public string LocalPath
        {
            get { return _localPath; }
        }

        /// <summary>
        /// NetShareAdd refuses callers outside the administrator-level groups with
        /// ERROR_ACCESS_DENIED before any other check. This stub checks the name and path first,
        /// and reports access denied only when its table file cannot be written.
        /// </summary>
        public bool Add(string name, string path, CSecurityDescriptor descriptor, string remark)
        {
            if (!IsValidName(name))
            {
                return Fail(ERROR_INVALID_NAME);
            }
            if (!Directory.Exists(path))
            {
                return Fail(NERR_UnknownDevDir);
            }
            lock (__padLock)
            {
                List<string[]> table = ReadTable();
                if (IndexOf(table, name) != -1)
                {
                    return Fail(NERR_DuplicateShare);
                }
                table.Add(new string[] { name, path, remark ?? string.Empty, descriptor.ToString() });
                if (!WriteTable(table))
                {
                    return false;
                }
            }
            return Succeed(name, path);
        }

        public bool GetInfo(string name)
        {
            lock (__padLock)
            {
                List<string[]> table = ReadTable();
                int index = IndexOf(table, name);
                if (index == -1)
                {
                    return Fail(NERR_NetNameNotFound);
                }
                return Succeed(table[index][0], table[index][1]);
            }
        }

        public bool Delete(string name)
        {
            lock (__padLock)
            {
                List<string[]> table = ReadTable();
                int index = IndexOf(table, name);
                if (index == -1)
                {
                    return Fail(NERR_NetNameNotFound);
                }
                table.RemoveAt(index);
                if (!WriteTable(table))
                {
                    return false;
                }
            }
            _localPath = null;
            _status = NERR_Success;
            return true;
        }

        /// <summary>
        /// Replaces the permissions of the share last added or queried (NetShareSetInfo level 1501).
        /// </summary>
        public bool SetSecurity(CSecurityDescriptor descriptor)
        {
            lock (__padLock)
            {
                List<string[]> table = ReadTable();
                int index = IndexOf(table, _name);
                if (index == -1)
                {
                    return Fail(NERR_NetNameNotFound);
                }
                table[index][3] = descriptor.ToString();
                if (!WriteTable(table))
                {
                    return false;
                }
            }
            _status = NERR_Success;
            return true;
        }

        /// <summary>
        /// Drops the share information the object holds (NetApiBufferFree).
        /// </summary>
        public void Release()
        {
            _name = null;
            _localPath = null;
        }

        private static bool IsValidName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > MaxNameLength || name.IndexOfAny(__invalidNameChars) != -1)
            {
                return false;
            }
            foreach (char c in name)
            {
                if (char.IsControl(c))
                {
                    return false;
                }
            }
            return true;
        }

        private static int IndexOf(List<string[]> table, string name)
        {
            // Share names are not case-sensitive.
            return table.FindIndex(delegate(string[] share) { return string.Compare(share[0], name, true) == 0; });
        }

        private static List<string[]> ReadTable()
        {
            List<string[]> table = new List<string[]>();
            if (File.Exists(__tableFile))
            {
                foreach (string line in File.ReadAllLines(__tableFile))
                {
                    if (line.Length > 0)
                    {
                        table.Add(line.Split('\t'));
                    }
                }
            }
            return table;
        }

        private bool WriteTable(List<string[]> table)
        {
            List<string> lines = new List<string>();
            foreach (string[] share in table)
            {
                lines.Add(string.Join("\t", share));
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(__tableFile));
                // Only UnauthorizedAccessException is turned into a status here, and any other I/O
                // failure is thrown to the caller. The netapi32 calls report their failures as a
                // returned status instead.
                File.WriteAllLines(__tableFile, lines.ToArray());
            }
            catch (UnauthorizedAccessException)
            {
                // Changing the share table needs administrator rights.
                return Fail(ERROR_ACCESS_DENIED);
            }
            return true;
        }

        private bool Succeed(string name, string path)
        {
            _name = name;
            _localPath = path;
            _status = NERR_Success;
            return true;
        }

        private bool Fail(uint status)
        {
            _status = status;
            return false;
        }
    }
}

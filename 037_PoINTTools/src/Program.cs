/*
 * Runs one indexing pass unless another copy of the program is already running. It returns exit
 * code 1 when a copy is running or any step throws, and 0 otherwise.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace PoINT.Tools
{
    class Program
    {
        /// <summary>
        /// Точка входа программы
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            int retValue = 0;

            if (IsInstanceRunning())
            {
                retValue = 1;
            }

            else
            {
                try
                {
                    // Construction loads the settings and the index and may throw, so it sits
                    // inside the same try as the run.
                    LabelIndexer indexer = new LabelIndexer();
                    indexer.PerformIndexRun();
                }

                catch (Exception e)
                {
                    retValue = 1;
                }
            }

            return retValue;
        }

        static bool IsInstanceRunning()
        {
            bool retValue = false;
            // Other processes that carry this process's name count as copies; the current process
            // is excluded by comparing Id.
            Process current = Process.GetCurrentProcess();

            try
            {
                Process[] processByName = Process.GetProcessesByName(current.ProcessName);

                // Under Mono other copies are named after the runtime (mono-sgen): they are the
                // runtime's processes that have this program among their modules.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    processByName = Array.FindAll(Process.GetProcessesByName(
                        Path.GetFileNameWithoutExtension(current.MainModule.FileName)),
                        p => HasModule(p, current.MainModule.ModuleName));
                }

                foreach (Process p in processByName)
                {
                    if (current.Id != p.Id)
                    {
                        retValue = true;
                    }
                }
            }

            catch
            {
                // If processes cannot be listed, the program assumes there is no other copy and
                // goes on to index.
                retValue = false;
            }

            return retValue;
        }

        static bool HasModule(Process process, string moduleName)
        {
            try
            {
                foreach (ProcessModule module in process.Modules)
                {
                    // Module names are compared without regard to case.
                    if (string.Compare(module.ModuleName, moduleName, true) == 0)
                    {
                        return true;
                    }
                }
            }

            catch
            {
                // A process that ends or cannot be read meanwhile is no copy of this program.
            }

            return false;
        }
    }
}

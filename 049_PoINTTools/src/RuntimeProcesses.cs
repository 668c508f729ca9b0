using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace PoINT.Tools
{
  /// <summary>
  /// Under Mono every program runs as a process of the runtime (mono-sgen), so another instance of a
  /// program is found among the runtime's processes by the program's module.
  /// </summary>
  public static class RuntimeProcesses
  {
    /// <summary>
    /// Processes of the runtime running the current program; a process that ends or cannot be read
    /// meanwhile is skipped.
    /// </summary>
    public static Process[] GetByModule(Process current)
    {
      List<Process> result = new List<Process>();

      string moduleName = current.MainModule.ModuleName;
      string runtimeName = Path.GetFileNameWithoutExtension(current.MainModule.FileName);

      foreach (Process p in Process.GetProcessesByName(runtimeName))
      {
        try
        {
          foreach (ProcessModule module in p.Modules)
          {
            if (String.Compare(module.ModuleName, moduleName, true) == 0)
            {
              result.Add(p);
              break;
            }
          }
        }
        catch (Exception)
        {
        }
      }

      return result.ToArray();
    }
  }
}

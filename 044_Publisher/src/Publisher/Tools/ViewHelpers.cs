/*
 * Decides whether a job's print settings can be used. An embedded print file always passes.
 * Otherwise the path taken for the print type must exist and, when a device is given, be an
 * advanced, raw or device command-line file. A job with no path passes only if printing is off. A
 * failed check writes an info line to the debug log, while a null job returns false without
 * logging.
 */
using System;
using System.IO;
using PoINT.Tools.Logging;
using PoINT.DORRODOR.Tools;
using Publisher.Controls;

namespace Publisher.Tools
{
  class ViewHelpers
  {
    private ViewHelpers()
    { 
    
    }

    public static bool IsPrintfileValidAndSupported(PoINT.DORRODOR.Net.Job job, PoINT.DORRODOR.Net.Device device)
    {
      bool isValidAndSupported = false;

      if (null != job)
      {
        if (PrintControl.PrintJobInfo.ContainsEmbeddedPrintFile(job.PrintJob))
        {
          isValidAndSupported = true;
        }
        else 
        {
          string printFilePath = GetPrintFilePathFromJob(job);
          if (false == string.IsNullOrEmpty(printFilePath))
          {
            isValidAndSupported = File.Exists(printFilePath);

            if (isValidAndSupported)
            {
              // The label info is read from the file before the device check; with no device, any
              // existing file passes.
              PrintLabelInfo printInfo = new PrintLabelInfo(printFilePath);
              if (null == device)
              {
                isValidAndSupported = true;
              }
              else
              {
                isValidAndSupported = printInfo.IsAdvancedFile || printInfo.IsRawFile || (printInfo.IsCommandLineFile(device));
              }

            }
          }
          else //no print file path set
          {
            // A missing path comes from a print type other than Advanced, UserDefined or Raw, or
            // from an empty path in one of those. Only PrintType.Off passes then.
            isValidAndSupported = job.PrintJob.Type == PoINT.DORRODOR.Net.PrintType.Off; 
          }
        }
      }
      if (!isValidAndSupported && null != job)
      {
        Reporting.WriteDebugLogMessage(LogType.Info, "The print job structure contains invalid settings. The print file is not set. (Job Type: {0})", job.PrintJob.Type.ToString());
      }
      return isValidAndSupported;
    }
    /// <summary>
    /// Advanced jobs keep the path in LabelData, cast to PrintFileInfo. UserDefined and Raw keep it
    /// in their own data blocks, and any other type yields null.
    /// </summary>
    private static string GetPrintFilePathFromJob(PoINT.DORRODOR.Net.Job job)
    {
      string PrintFilePath = null;
      if (null != job)
      {
        switch (job.PrintJob.Type)
        {
          case PoINT.DORRODOR.Net.PrintType.Advanced:
            PrintFilePath = ((PoINT.DORRODOR.Net.PrintJob.PrintFileInfo)job.PrintJob.LabelData).File;
            break;
          case PoINT.DORRODOR.Net.PrintType.UserDefined:
            PrintFilePath = job.PrintJob.UserDefinedData.File;
            break;
          case PoINT.DORRODOR.Net.PrintType.Raw:
            PrintFilePath = job.PrintJob.RawData.File;
            break;
        }
      }

      return PrintFilePath;
    }


  }
}

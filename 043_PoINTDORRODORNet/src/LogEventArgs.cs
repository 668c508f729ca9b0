/*
 * Defines two event-argument types. The first is a log entry that carries a LogMessageId, a reason
 * code and an inner exception alongside the base log data. The second is a file request that tells
 * a handler which file to move where and lets it report failure back. The file request converts
 * the PoINT.Net file type and job id into this library's own FileType and JobId.
 */
using System;
using PoINT.Tools.Logging;

namespace PoINT.DORRODOR.Net
{
  public class ClientLogEventArgs : LogEventArgs
  {
    #region Members
    
    private LogMessageId _logId;
    private ErrorReasonCode _reasonCode;
    private Exception _innerException;
    #endregion

    #region Constructor

    public ClientLogEventArgs( LogType type, LogLevel level, string message, params object[] args ) : base(type, level, message, args )
    {
    }

    /// <summary>
    /// Messages identified by LogMessageId pass an empty text to the base class and keep the id in
    /// _logId. When the text constructor is used, LogId stays at its default value.
    /// </summary>
    public ClientLogEventArgs( LogType type, LogLevel level, LogMessageId logId, params object[] args ) : base(type, level, String.Empty, args )
    { 
      _logId = logId;
    }
    #endregion

    #region Public Properties

    public LogMessageId LogId
    {
      get
      {
        return _logId;
      }
    }

    /// <summary>
    /// Returns the format arguments given to either constructor, as stored by the base class.
    /// </summary>
    public object[] Arguments
    {
      get
      {
        return base.Arguments;
      }
    }

    public ErrorReasonCode Reason
    {
      get
      {
        return _reasonCode;
      }

      set
      {
        _reasonCode = value;
      }
    }
    
    public Exception InnerException
    {
      get
      {
        return _innerException;
      }

      set
      {
        _innerException = value;
      }
    }
    #endregion
  }

  public sealed class FileRequestEventArgs : EventArgs
  {

    #region Members

    private PoINT.Net.Enums.FileType _fileType;   
    private JobId _jobId;
    private string _sourceFile;
    private string _targetPath;
    private bool bFailed;

    #endregion
    #region Constructor
    public FileRequestEventArgs(string sourceFile, string targetPath, PoINT.Net.Enums.FileType fileType, PoINT.Net.Job.JobId jobId)
    {
      // An empty path is rejected the same way as null, with ArgumentNullException; sourceFile may
      // be null or empty.
      if( string.IsNullOrEmpty( targetPath ) )
      {
        throw new ArgumentNullException( "targetPath" );
      }

      _fileType = fileType;
      _sourceFile = sourceFile;
      _targetPath = targetPath;
      // A null jobId leaves JobId null; otherwise a new JobId is built from the given one.
      if (jobId != null)
      {
        _jobId = new JobId(jobId);
      }
    }
    #endregion

    #region Public Properties
    public FileType FileType
    {
      get
      {
        return MapFileType( _fileType );
      }
    }
    
    public string SourceFile
    {
      get
      {
        return _sourceFile;
      }
    }

    public string TargetPath
    {
      get
      {
        return _targetPath;
      }
    }

    public JobId JobId
    {
      get
      {
        return _jobId;
      }
    }

    public bool TransferFailed
    {
      get 
      {
        return bFailed;
      }

      // Starts false; a handler can set it to mark the transfer as failed.
      set
      {
        bFailed = value;
      }
    }
    #endregion

    #region Private Methods
    
    private static FileType MapFileType( PoINT.Net.Enums.FileType fileType )
    {
        FileType mappedType;

        switch (fileType)
        {
            case PoINT.Net.Enums.FileType.Image:
                mappedType = FileType.Image;
                break;

            case PoINT.Net.Enums.FileType.Print:
                mappedType = FileType.Print;
                break;

            case PoINT.Net.Enums.FileType.Dat:
                mappedType = FileType.DAT;
                break;

            case PoINT.Net.Enums.FileType.Project:
                mappedType = FileType.Project;
                break;

            // Any value other than the four listed is reported as Image.
            default:
                mappedType = FileType.Image;
                break;
        }

        return mappedType;
    }
    #endregion
  }
}

/*
 * Holds native pointers to a log file and a log file writer, both null after construction, and
 * passes each non-null one to its Module1 release function when disposed. Public Dispose goes
 * through Dispose(bool), which releases the writer before the log file.
 */
namespace PoINT.LogViewer
{
   using System;

   public unsafe class BufferedLogFileWriter : IBufferedLogFileWriter, IDisposable
   {
      /// <summary>
      /// A null pointer means there is nothing to release.
      /// </summary>
      private ILogFile* pLogFile;
      private global::ILogFileWriter* pWriter;

      public BufferedLogFileWriter()
      {
         this.pLogFile = null;
         this.pWriter = null;
      }

      private void ReleaseNativeObjects()
      {
         if (this.pWriter != null)
         {
            Module1.LfaReleaseLogFileWriter(this.pWriter);
         }
         if (this.pLogFile != null)
         {
            Module1.LfaReleaseLogFile(this.pLogFile);
         }
      }

      /// <summary>
      /// Release happens only when disposing is true; with false, nothing is done.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (this.pWriter != null)
            {
               Module1.LfaReleaseLogFileWriter(this.pWriter);
            }
            if (this.pLogFile != null)
            {
               Module1.LfaReleaseLogFile(this.pLogFile);
            }
         }
      }

      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }
   }
}

/*
 * Runs a native copy job on its own thread and reports the resulting alcErr to subscribers.
 * StartCopyJob stores the parameters and starts the thread. CreateCopyJob makes the native call
 * and hands the result to each CopyFinished handler asynchronously. IsBusy and Abort both act on
 * that one thread field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Publisher.DiscReader
{
    internal class ThreadFinishedEventArgs
    {
        private NativeMethods.alcErr err;

        public ThreadFinishedEventArgs(NativeMethods.alcErr err)
        {
            this.err = err;
        }

        public NativeMethods.alcErr ErrorCode
        {
            get { return err; }
        }
    }

    internal delegate void ThreadFinishedEventHandler(object sender, ThreadFinishedEventArgs args);

    internal class CopyThread
    {
        private Thread thread;
        /// <summary>
        /// Kept in a field because the argument-less thread procedure passes it by reference to the
        /// native call.
        /// </summary>
        private NativeMethods.alcCopyJob copyParameters;

        private ThreadFinishedEventHandler copyFinished = null;
        public event ThreadFinishedEventHandler CopyFinished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { copyFinished += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { copyFinished -= value; }
        }

        public void StartCopyJob(NativeMethods.alcCopyJob copyParameters)
        {
            this.copyParameters = copyParameters;

            // No second thread is started while a previous job is still running.
            if (thread == null ||
                thread.ThreadState == ThreadState.Stopped ||
                thread.ThreadState == ThreadState.Unstarted)
            {
                thread = new Thread(new ThreadStart(this.CreateCopyJob));
                thread.Start();
            }
        }

        private void CreateCopyJob()
        {
            NativeMethods.alcErr error = NativeMethods.alcErr.ACE_NO_ERROR;
            try
            {
                
                error = NativeMethods.AlcStartCopyJob(ref copyParameters);
            }
            catch (ThreadAbortException)
            {
                // A Thread.Abort issued through Abort surfaces here and is reported as cancelled.
                error = NativeMethods.alcErr.ACE_CANCELLED;
            }
            catch (Exception)
            {
                // Any other exception is reported as an internal error rather than escaping the
                // thread.
                error = NativeMethods.alcErr.ACE_INTERNAL;
            }

            // raise CopyFinished event
            if (copyFinished != null)
            {
                // Handlers are called asynchronously on thread-pool threads; BeginInvoke needs
                // exactly one subscriber, so each handler of the list is invoked on its own.
                foreach (ThreadFinishedEventHandler handler in copyFinished.GetInvocationList())
                {
                    handler.BeginInvoke(this, new ThreadFinishedEventArgs(error), new AsyncCallback(EndInvokeCopyFinished), handler);
                }
            }

        }

        private static void EndInvokeCopyFinished(IAsyncResult ar)
        {
            // The handler travels as the state object, so EndInvoke completes the call on the same
            // delegate and rethrows any exception the handler raised.
            ThreadFinishedEventHandler handler = (ThreadFinishedEventHandler)ar.AsyncState;

            handler.EndInvoke(ar);
        }

        public void Abort()
        {
            if (thread != null)
            {
                thread.Abort();
            }
        }

        public bool IsBusy
        {
            get
            {
                // True from the moment the thread starts until it stops, including while the
                // native call runs.
                return ((thread != null) &&
                    thread.ThreadState != ThreadState.Stopped &&
                    thread.ThreadState != ThreadState.Unstarted);
            }
        }
    }
}

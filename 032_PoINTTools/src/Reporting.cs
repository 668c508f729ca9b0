/*
 * Routes error messages from the library to the handlers attached through
 * WindowsShareManagerFactory.ErrorReported. A lazily created singleton holds a multicast
 * MessageHandler event. PostError formats the message and invokes every registered handler with a
 * category, which callers here set to the reporting method's name. When no handler is registered,
 * the message is formatted and then dropped.
 */
using System;

namespace PoINT.Tools
{
    //*********************************************************************************
    //* MessageHandler
    //*********************************************************************************
    public delegate void MessageHandler(string category, string message);

    //*********************************************************************************
    //* Reporting
    //*********************************************************************************
    internal class Reporting
    {
        /// <summary>
        /// Single instance, created on first use; __padLock serialises its creation.
        /// </summary>
        private static Reporting __reporting;
        private static object __padLock = new object();
        
        //*********************************************************************************
        //* Error Handler
        //*********************************************************************************
        private event MessageHandler _errorHandler;

        //*********************************************************************************
        //* Constructor
        //*********************************************************************************
        private Reporting()
        {
        }

        //*********************************************************************************
        //* GetInstance
        //*********************************************************************************
        private static Reporting GetInstance()
        {
            // Double-checked creation: the outer test skips the lock once the instance exists, and
            // the inner test stops a second instance when two threads pass the outer test
            // together.
            if (Reporting.__reporting == null)
            {
                // only one thread can get in here at a time
                lock (Reporting.__padLock)
                {
                    if (Reporting.__reporting == null)
                    {
                        Reporting.__reporting = new Reporting();
                    }
                }
            }
            return Reporting.__reporting;
        }


        //*********************************************************************************
        //* Public methods
        //*********************************************************************************
        public static void PostError(string category, string message, params object[] args)
        {
            string errorMessage = string.Empty;
            
            try 
            {
                // The message is a composite format string. A mismatch, such as "{1}" with only
                // one argument, throws FormatException, and the fallback text with the stack trace
                // is delivered instead.
                errorMessage = string.Format(message, args);
            }
            catch(Exception e) 
            {
                errorMessage = string.Format("Dbg: Building a message failed! Stack Trace: {0}", e.StackTrace);
            }

            // Handlers run synchronously on the posting thread, so an exception thrown by a
            // handler propagates into the code that reported the error.
            if( Reporting.GetInstance()._errorHandler != null)
            {
                Reporting.GetInstance()._errorHandler(category, errorMessage);
            }
        }

        /// <summary>
        /// Adding the same handler twice makes it run twice for each error; each unregister call
        /// removes one registration.
        /// </summary>
        public static void RegisterErrorHandler(MessageHandler messageHandler)
        {
            Reporting.GetInstance()._errorHandler += messageHandler;
        }
        public static void UnregisterErrorHandler(MessageHandler messageHandler)
        {
            Reporting.GetInstance()._errorHandler -= messageHandler;
        }
    }
}

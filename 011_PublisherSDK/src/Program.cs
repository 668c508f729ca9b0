/*
 * Entry point that checks the command line, runs SdkLogic with the parser, and turns the outcome
 * into the process exit code. Invalid arguments show a message box and return CommandLineError (7)
 * without starting any processing. A false result from StartProcessing gives Error (1).
 * SdkException and PublisherException codes go through the two mapping helpers, and any other
 * exception gives FatalError (5).
 */
using PoINT.DORRODOR.Net;

namespace Publisher.SDK
{
    class Program
    {
        /// <summary>
        /// These numbers are returned from Main as the process exit code, so changing one changes
        /// what a caller of the process sees.
        /// </summary>
        private enum ExitCode : int
        {
            NoError = 0,
            Error = 1,
            LogfileError = 2,
            ComputerNotFound = 3,
            ServerNotFound = 4,
            FatalError = 5,
            LogonError = 6,
            CommandLineError = 7,
        };

        static int Main(string[] args)
        {
            ExitCode exitCode = ExitCode.NoError;
            CommandLineParser parser = new CommandLineParser(args);
            if (!parser.AreArgumentsValid)
            {
                parser.PrintHelp();
                exitCode = ExitCode.CommandLineError;
            }
            else
            {
                try
                {
                    // The using block disposes SdkLogic before any of the catch blocks below runs,
                    // including when StartProcessing throws.
                    using (SdkLogic sdkLogic = new SdkLogic(parser))
                    {
                        if (!sdkLogic.StartProcessing())
                        {
                            exitCode = ExitCode.Error;
                        }
                    }
                }
                catch (SdkException sdkEx)
                {
                    // OK and the logfile error have their own codes; every other SDK code gives
                    // Error (1).
                    exitCode = MapSdkExceptionError(sdkEx.ErrorCode);
                }
                catch (PublisherException publisherEx)
                {
                    exitCode = MapPublisherExceptionError(publisherEx.ErrorCode);
                }
                catch
                {
                    exitCode = ExitCode.FatalError;
                }
            }
            return (int)exitCode;
        }

        /// <summary>
        /// NoPermission gives LogonError (6), ConnectionFailed and NoSuitableServer give
        /// ServerNotFound (4), and every other code gives Error (1).
        /// </summary>
        private static ExitCode MapPublisherExceptionError(PublisherError publisherError)
        {
            ExitCode exitCode = ExitCode.NoError;
            switch (publisherError)
            {
                case PublisherError.NoPermission: 
                    exitCode = ExitCode.LogonError;
                    break;
                case PublisherError.ConnectionFailed:
                case PublisherError.NoSuitableServer:
                    exitCode = ExitCode.ServerNotFound;
                    break;
                default:
                    exitCode = ExitCode.Error;
                    break;
            }
            return (exitCode);
        }

        /// <summary>
        /// An SdkException carrying NoError makes Main return 0 even though processing ended with
        /// an exception.
        /// </summary>
        private static ExitCode MapSdkExceptionError(SdkErrorCode sdkExceptionError)
        {
            ExitCode exitCode = ExitCode.NoError;
            switch (sdkExceptionError)
            {
                case SdkErrorCode.NoError:
                    exitCode = ExitCode.NoError;
                    break;
                case SdkErrorCode.LoadLogWriterFailed:
                    exitCode = ExitCode.LogfileError;
                    break;
                default:
                    exitCode = ExitCode.Error;
                    break;
            }
            return (exitCode);
        }
    }
}

/*
 * Turns the program's arguments into a label file path, a printer name, a serial number and up to
 * 99 numbered field values, and records the first problem found as a ReturnCodes value. One shared
 * instance comes from GetInstance. Each ParseArguments call resets that instance, walks the
 * arguments through ParseCommandLine, then checks rules that span several switches, whether the
 * label file exists and whether the printer is known. Callers read the results through the
 * read-only properties after ParseArguments returns. IsSwitch and GetSwitch classify each argument
 * using the prefix tokens and the switch map.
 */
namespace PoINT.LabelEditor.Core
{
	using System.IO;
	using System.Drawing.Printing;
	using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

	public class CommandLineParser
	{
        #region constants

        const int MinFieldId    = 1;
        const int MaxFieldId    = 99;
        /// <summary>
        /// One more than the highest field id, so fieldContents can be indexed directly by ids 1 to
        /// 99; slot 0 is never written.
        /// </summary>
        const int MaxFieldCount = 100;

        #endregion // constants

        #region data members

        private ReturnCodes     parserError;
        private string		    labelFile;
        private string		    printerName;
        /// <summary>
        /// long.MinValue means no serial number was given; parsed values below zero are rejected,
        /// so a real value never equals it.
        /// </summary>
        private long            serialNo;
        /// <summary>
        /// A null entry means that field was not given; a non-null entry makes a repeated switch
        /// for the same id an error.
        /// </summary>
        private string[]        fieldContents;
	    private bool		    commandLinePrinting;
        private bool            checkIsStatic;

        #endregion // data members

        #region data types

	    private enum CommandLineSwitch 
		{ Invalid,
		  CommandLinePrinting,
		  DefaultPrinter,
		  FieldContent,
		  SerialNumber,
		  CheckIsStatic
		};


		private struct switchMapElem 
		{
			public CommandLineSwitch Switch;
			public string sString;
			public switchMapElem(CommandLineSwitch theSwitch, string theString)  
			{ 
				Switch = theSwitch; 
				sString = theString; 
			}
		}

        #endregion // data types

        #region Singleton Pattern implementation

        private CommandLineParser()
        {
            ResetObject();
        }
		
        private static readonly object  padLock = new object();

		private static CommandLineParser instance = null;

		public static CommandLineParser GetInstance()
		{
			// The outer check skips the lock once the instance exists; the inner check stops a
			// thread that waited on the lock from creating a second instance.
			if (instance == null)
			{
				lock (padLock)
				{
					if (instance == null)
					{
                        instance = new CommandLineParser();
					}
				}
			}
			return instance;
		}

        #endregion // Singleton Pattern implementation


        private void ResetObject()
        {
            parserError     = ReturnCodes.NoError;
            labelFile       = string.Empty;
            printerName     = string.Empty;
            serialNo        = long.MinValue;
            fieldContents   = new string[MaxFieldCount];
            commandLinePrinting = false;
            this.checkIsStatic  = false;
        }

        public void ParseArguments(string[] args)
        {
            // Resetting first makes each call independent of earlier calls on the shared instance.
            ResetObject();

            if (args.Length > 0)
                ParseCommandLine(args);
           
            // Printing from the command line together with the "cl" switch is rejected.
            if ((parserError == ReturnCodes.NoError) && (commandLinePrinting) && (checkIsStatic))
				parserError = ReturnCodes.InvalidCommandLine;

            // A label file is required, and must exist, only when printing from the command line.
            if ((parserError == ReturnCodes.NoError) && (commandLinePrinting))
            {
                if (string.IsNullOrEmpty(this.labelFile))
                {
                    parserError = ReturnCodes.InvalidArgument;
                }
                else if(!File.Exists(this.labelFile))
                {
                    parserError = ReturnCodes.FileNotFound;
                }
            }
            
            // The printer is checked even without "p"; an unknown name is then cleared silently,
            // while with "p" it yields PrinterNotFound.
            if ((parserError == ReturnCodes.NoError) && (!string.IsNullOrEmpty(printerName)))	// verfiy the specified printer
            {
                PrinterSettings printerSettings = new PrinterSettings();

                // Mono throws while it loads the settings of a printer it does not know; the name
                // is set by then, so IsValid below reports it.
                try
                {
                    printerSettings.PrinterName = printerName;
                }
                catch (System.NullReferenceException)
                {
                }
				if (!printerSettings.IsValid)		// no such printer
				{
					printerName = string.Empty;
					if (commandLinePrinting)
						parserError = ReturnCodes.PrinterNotFound;
				}
            }
        }

        public ReturnCodes ParserError
        {
            get
            {
                return parserError; 
            }
        }

        public string LabelFile
        {
            get
            {
                return labelFile;
            }
        }

        public string PrinterName
        {
            get
            {
                return printerName;
            }
        }

        public long SerialNumber
        {
            get
            {
                return serialNo;
            }
        }

        public string[] FieldContents
        {
            get
            {
                return fieldContents;
            }
        }

        public bool CommandLinePrinting
        {
            get
            {
                return commandLinePrinting;
            }
        }

        public bool CheckIsStatic
        {
            get
            {
                return checkIsStatic;
            }
        }

        /// <summary>
        /// LABELEDIT labelfile [-p|/p [-prn|/prn printername]] [-f1|/f1 fieldvalue [-f2|/f2 fieldvalue [...-f99|/f99 fieldvalue]]] [-s|/s serial_no]
        /// </summary>
        /// <param name="args">The command line arguments to parse</param>
        private void ParseCommandLine(string[] args)
        {
			// Index 0 is the label file, so switches are searched from index 1 on.
			int args_idx=1;

            // A switch in first position is an error only when more arguments follow; a single
            // "-p" is taken as the label file name.
            if ((1 < args.Length) && (IsSwitch(args[0])))					// bad argument order
				parserError = ReturnCodes.InvalidCommandLine;

            if (parserError == ReturnCodes.NoError)
				this.labelFile	= args[0];

		    // Arguments that are not switches are skipped without error, so in "a.plf extra -p"
		    // the word "extra" is ignored. Cases that take a value advance args_idx onto it, and
		    // the increment at the end of the loop then moves past it.
		    while ((parserError == ReturnCodes.NoError) && (args_idx < args.Length))	// check for any command-line switches
		    {
				// command line switches are prefixed with '-' or '/'
			    if (IsSwitch(args[args_idx]))
			    {
				    CommandLineSwitch cmdLineSwitch = GetSwitch(args[args_idx]);

					// check for a parameter to the switch
				    switch (cmdLineSwitch)
					{					
						case CommandLineSwitch.Invalid:

							parserError = ReturnCodes.InvalidCommandLine;
							break;

					    // print label command line switch  specified ?
                        case CommandLineSwitch.CommandLinePrinting:

							this.commandLinePrinting = true;
							break;

                        case CommandLineSwitch.CheckIsStatic:

                            this.checkIsStatic = true;
                            break;

					    // printer name to print the labels  specified ?
                        case CommandLineSwitch.DefaultPrinter:

                            args_idx++;
							if ((args_idx >= args.Length) || IsSwitch(args[args_idx]))
							{
								parserError = ReturnCodes.InvalidCommandLine;
								break;
							}

						    if (!string.IsNullOrEmpty(this.printerName))       // Printer specified more than once ?
						    {
							    parserError = ReturnCodes.InvalidCommandLine;
							    break;
						    }

						    this.printerName = args[args_idx];
						    break;

					    // variable contents for special fields command line swich specified ?
					    case CommandLineSwitch.FieldContent:
						    int id = 0;

						    // verfiy the resulting field id
						    if (int.TryParse(args[args_idx].Substring(2), out id))
						    {
							    if ((id < 1) || (id > 99))	
								    parserError = ReturnCodes.InvalidArgument;
						    }
						    else
							    parserError = ReturnCodes.InvalidCommandLine;
						    
						    args_idx++;

						    if (parserError != ReturnCodes.NoError)
                                break;
						    
							// The value must exist and must not itself look like a switch.
							if ((args_idx >= args.Length) || IsSwitch(args[args_idx]))
							{
								parserError = ReturnCodes.InvalidCommandLine;
								break;
							}

						    if (fieldContents[id] != null)	// try to specify the same field value multiple times
						    {
							    parserError = ReturnCodes.InvalidCommandLine;
							    break;
						    }

						    fieldContents[id] = args[args_idx];
						    break;

					    // serial number command-line-switch specified ?
					    case CommandLineSwitch.SerialNumber:

						    args_idx++;

							// Unlike the other values, this one is not tested with IsSwitch, so
							// "-s -5" reads "-5", parses to -5 and ends with InvalidArgument
							// below.
							if (args_idx >= args.Length)
							{
								parserError = ReturnCodes.InvalidCommandLine;
								break;
							}
						    
							// A value other than long.MinValue means an earlier "s" switch was
							// already seen, so a second one is an error.
							if (serialNo == long.MinValue) 
							{
								if (!long.TryParse(args[args_idx], out serialNo) ) 
								{
									serialNo = long.MinValue;
									parserError = ReturnCodes.InvalidCommandLine;
									break;
								}

								// The stored value is reset to long.MinValue so that a rejected
								// number is not reported through SerialNumber.
								if (serialNo < 0)
								{
									serialNo = long.MinValue;
									parserError = ReturnCodes.InvalidArgument;
								}
							}
						    else
						    {
							    parserError = ReturnCodes.InvalidCommandLine;
							    break;
						    }
						    break;

					    default:

							// anything unspecified we have an error
						    parserError = ReturnCodes.InvalidCommandLine;
						    break;
					}
			    }

			    args_idx++;
		    }
        }

		/// <summary>
		/// True when the argument has at least two characters, starts with '/' or '-', and holds no
		/// further '/'. For example "/p" and "-5" count as switches, while "/tmp/a.plf" and a lone
		/// "-" do not.
		/// </summary>
		private bool IsSwitch(string arg)
		{
			bool isSwitch = false;
			
			// An argument holding a second '/' is a path, as an absolute one on Mono ("/tmp/a.plf").
			if ((arg.Length >= 2) && (arg.IndexOf('/', 1) == -1))
			{
				foreach(string token in switchTokens)
				{
					if (string.Compare(token, 0, arg, 0, 1, true) == 0)
					{
						isSwitch = true;
						break;
					}
				}
			}

			return isSwitch;
		}

		/// <summary>
		/// First compares the whole text after the prefix with each map string, ignoring case. The
		/// "f" entry alone also matches as a prefix, so "-f12" maps to FieldContent. "-prn" does
		/// not stop at "p", because the prefix match is limited to "f", and anything not in the map
		/// returns Invalid.
		/// </summary>
		private CommandLineSwitch GetSwitch(string arg)
		{
			CommandLineSwitch ret = CommandLineSwitch.Invalid;
			
			for (int i = 0; i < switchMap.Count; i++)
			{
                if (string.Compare(switchMap[i].sString, 0, arg, 1, arg.Length - 1, true) == 0)
				{
					ret = switchMap[i].Switch;
					break;
				}
                else if ((string.Compare(switchMap[i].sString, 0, arg, 1, switchMap[i].sString.Length, true) == 0)
                          && (switchMap[i].Switch == CommandLineSwitch.FieldContent))
				{
					ret = switchMap[i].Switch;
					break;
				}
            }

			return ret;
		}

        #region immutables

        /// <summary>
        /// Both prefixes are one character long, which IsSwitch relies on when it compares only the
        /// first character.
        /// </summary>
        private static readonly string[] switchTokens = new string[] {"/", "-"};

		/// <summary>
		/// Entries are tried in this order by GetSwitch, and the read-only wrapper keeps the shared
		/// map from being changed.
		/// </summary>
		private static readonly IList<switchMapElem> switchMap = new ReadOnlyCollection<switchMapElem>(
            new[] {
                new switchMapElem(CommandLineSwitch.CommandLinePrinting, "p"),
		        new switchMapElem(CommandLineSwitch.DefaultPrinter, "prn"),
		        new switchMapElem(CommandLineSwitch.FieldContent, "f"),
		        new switchMapElem(CommandLineSwitch.SerialNumber, "s"),
		        new switchMapElem(CommandLineSwitch.CheckIsStatic, "cl")
            });

        #endregion // immutables
    }
}

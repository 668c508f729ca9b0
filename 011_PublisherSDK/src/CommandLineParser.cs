using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Publisher.SDK
{
	/// <summary>
	/// Parses and validates command line arguments of SDK client.
	/// </summary>
	public class CommandLineParser
	{
		private class Pair
		{
			private string identifier;
			private string value;

			public Pair(string identifier, string value)
			{
				this.identifier = identifier;
				this.value = value;
			}

			/// <summary>
			/// Returns command line identifier like -P.
			/// </summary>
			public string Identifier
			{
				get { return identifier; }
			}

			/// <summary>
			/// Returns argument value of the identifier, e.g. projectfile.
			/// </summary>
			public string Value
			{
				get { return value; }
			}
		}

		private const string INSTANCE_TOKEN = "Inst";
		private const string LIST_TOKEN = "List";
		private const string LIST_TOKEN_SHORT = "L";
		private const string SERVER_TOKEN = "Computer";
		private const string TARGETCOMPUTER_TOKEN = "Targetcomputer";
		private const string JOBNO_TOKEN = "Job";
		private const string LOG_TOKEN = "Log";
		private const string LANG_TOKEN_LANGUAGE = "lang";

		private const string LANG_TOKEN_ENGLISH  = "en";
		private const string LANG_TOKEN_GERMAN   = "de";
		private const string LANG_TOKEN_FRENCH   = "fr";
		private const string LANG_TOKEN_JAPANESE = "ja";
		private const string OPREPLY_TOKEN = "OPREPLY";
		private const string CANCELJOB_TOKEN = "CancelJob";
		private const string OR_OK = "OR_OK";
		private const string OR_RETRY = "OR_RETRY";
		private const string OR_ABORT = "OR_ABORT";
		private const string OR_PRETRY = "OR_PRETRY";
		private const string OR_PABORT = "OR_PABORT";
		private const string OR_DONE = "OR_DONE";
		private const string OR_GO = "OR_GO";
		private const string OR_STOP = "OR_STOP";
        
		private bool bValid;

		private int instanceNo;
		private string projectFile;
		private string serverName;
		private string targetComputer;
		private int jobNo;
		private string logFile;
		private string language;
		private OpReplyCode opReplyCode;
		private int jobNumberToCancel;

		/// <summary>
		/// Validity needs at least one recognized pair, a server name, and either a project file or
		/// a nonzero cancel job number. A null array, an odd argument count or an empty list all
		/// leave the arguments invalid.
		/// </summary>
		public CommandLineParser(string[] args)
		{
			instanceNo = -1;
			language = LANG_TOKEN_ENGLISH;
			jobNumberToCancel = 0;

			jobNo = 0;
			if (args!=null)
			{
				bValid = ParseArguments(args);
				if (bValid)
				{
					// With a nonzero cancel number only the server name is required, so no -List
					// project file is needed.
					if (JobNumberToCancel != 0)
					{
						// output waiting test is not relvant if we just cancel a job.
						bValid = !(serverName == null);
					}
					else
						bValid = (projectFile != null && serverName != null);
				}
			}
		}

		/// <summary>
		/// Checks if arguments are valid. If status is false, no further processing
		/// of arguments is possible.
		/// </summary>
		public bool AreArgumentsValid
		{
			get
			{
				return bValid;
			}
		}

		/// <summary>
		/// Matching ignores case, so "or_ok" and "OR_OK" both give Ok. Any other value gives
		/// Unknown, which ParseArguments rejects.
		/// </summary>
		private OpReplyCode GetOpReplyCode(string value)
		{
			OpReplyCode opReplyCode = OpReplyCode.Unknown;
			if (String.Compare(value, OR_ABORT, true)==0)
				opReplyCode = OpReplyCode.Abort;
			else if (String.Compare(value, OR_DONE, true)==0)
				opReplyCode = OpReplyCode.Done;
			else if (String.Compare(value, OR_GO, true)==0)
				opReplyCode = OpReplyCode.Go;
			else if (String.Compare(value, OR_OK, true)==0)
				opReplyCode = OpReplyCode.Ok;
			else if (String.Compare(value, OR_PABORT, true)==0)
				opReplyCode = OpReplyCode.PrintAbort;
			else if (String.Compare(value, OR_PRETRY, true)==0)
				opReplyCode = OpReplyCode.PrintRetry;
			else if (String.Compare(value, OR_RETRY, true)==0)
				opReplyCode = OpReplyCode.Retry;
			else if (String.Compare(value, OR_STOP, true)==0)
				opReplyCode = OpReplyCode.Stop;

			return opReplyCode;
		}

		/// <summary>
		/// If greater than zero, cancels the job with this number.
		/// </summary>
		public int JobNumberToCancel
		{
			get
			{
				return jobNumberToCancel;
			}
		}

		/// <summary>
		/// Returns production unit instance number or -1 if not set.
		/// </summary>
		public int InstanceNumber
		{
			get
			{
				return instanceNo;
			}
		}

		/// <summary>
		/// Returns logfile name
		/// </summary>
		public string LogFile
		{
			get
			{
				return this.logFile;
			}
		}

		/// <summary>
		/// Returns language name
		/// </summary>
		public string Language
		{
			get
			{
				return this.language;
			}
		}

		/// <summary>
		/// Splits the arguments into identifier/value pairs. For example,
		/// {"-Computer","srv","-Job","3"} becomes two pairs. An odd count returns an empty list, so
		/// ParseArguments returns false.
		/// </summary>
		private List<Pair> MakePairList(string[] args)
		{
			List <Pair>m_list = new List<Pair>();
			if (args.Length % 2 == 0)
			{
				for (int index=0;index<args.Length;index+=2)
				{
					m_list.Add(new Pair(args[index], args[index+1]));
				}
			}
			return m_list;
		}

		public OpReplyCode ReplyCode
		{
			get
			{
				return this.opReplyCode;
			}
		}

		/// <summary>
		/// Returns false at the first bad pair. Later pairs are not read, but values taken from
		/// earlier pairs stay set. If a pair is given twice, the later value wins.
		/// </summary>
		private bool ParseArguments(string[] args)
		{
			bool processedArgSuccessfully = false;

			List <Pair>m_list = MakePairList(args);

			foreach (Pair pair in m_list)
			{
				string identifier = pair.Identifier;
				// Each identifier must begin with '-', '--' or '/'. A bare word here fails the
				// whole parse.
				if (String.IsNullOrEmpty(identifier)||
					(
						(identifier.StartsWith("-")||
						identifier.StartsWith("--")||
						identifier.StartsWith("/"))==false)
					)
				{
					processedArgSuccessfully = false;
					break;
				}
				
				// Strips every leading '-' and '/', so "--List", "-List" and "/List" all match the
				// same token.
				identifier = identifier.TrimStart(new char[]{'-', '/'});

				if (String.Compare(identifier,LIST_TOKEN,true)==0 
					|| String.Compare(identifier, LIST_TOKEN_SHORT, true)==0)
				{
					projectFile = pair.Value;
					processedArgSuccessfully = !String.IsNullOrEmpty(projectFile);
				}
				else if (String.Compare(identifier , INSTANCE_TOKEN, true)==0)
				{
					int number;
					processedArgSuccessfully = int.TryParse(pair.Value, out number);
					if (processedArgSuccessfully)
					{
						instanceNo = number;
						// Only zero or greater is accepted, because -1 is kept to mean that no
						// instance was given.
						processedArgSuccessfully = (instanceNo > -1);
					}
				}
				else if (String.Compare(identifier , SERVER_TOKEN, true)==0)
				{
					serverName = pair.Value;
					processedArgSuccessfully = !String.IsNullOrEmpty(serverName);
				}
				else if (String.Compare(identifier , TARGETCOMPUTER_TOKEN, true)==0)
				{
					// Any value is accepted here, including an empty one.
					targetComputer = pair.Value;
					processedArgSuccessfully = true;
				}
				else if (String.Compare(identifier , JOBNO_TOKEN, true)==0)
				{
					int number;
					processedArgSuccessfully = int.TryParse(pair.Value, out number);
					if (processedArgSuccessfully)
					{
						jobNo = number;
						processedArgSuccessfully = (jobNo >= 0);
					}
						
				}
				else if (String.Compare(identifier , LOG_TOKEN, true)==0)
				{
					logFile = pair.Value;
					processedArgSuccessfully = (!String.IsNullOrEmpty(logFile));
				}
				else if (String.Compare(identifier , LANG_TOKEN_LANGUAGE, true)==0)
				{
					// Any language string is accepted. It is not checked against the en/de/fr/ja
					// tokens.
					language = pair.Value;
					processedArgSuccessfully = true;
				}
				else if (String.Compare(identifier , OPREPLY_TOKEN, true)==0)
				{
					opReplyCode = GetOpReplyCode(pair.Value);
					processedArgSuccessfully = (opReplyCode!=OpReplyCode.Unknown);
				}
				else if (String.Compare(identifier , CANCELJOB_TOKEN, true)==0)
				{
					int number;
					processedArgSuccessfully = int.TryParse(pair.Value, out number);
					if (processedArgSuccessfully)
					{
						jobNumberToCancel = number;
						// Zero is rejected because zero means that no cancel was requested.
						// Negative numbers are accepted.
						processedArgSuccessfully = (jobNumberToCancel != 0);
					}
				}
				else
				{
					processedArgSuccessfully = false;
				}
				if (processedArgSuccessfully==false)
				{
					break;
				}
			}
			return processedArgSuccessfully;
		}

		/// <summary>
		/// Prints help text to the user in a message box.
		/// </summary>
		public void PrintHelp()
		{
			MessageBox.Show("Bad command line parameter specified. Refer to documentation for list of valid parameters.",
				Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Returns project file to open as set in the command line arguments.
		/// </summary>
		public string ProjectFile
		{
			get
			{
				return projectFile;
			}
		}

		/// <summary>
		/// Returns server name as set in the command line arguments.
		/// </summary>
		public string ServerName
		{
			get
			{
				return serverName;
			}
		}

		public string TargetComputer
		{
			get
			{
				return targetComputer;
			}
		}

		/// <summary>
		/// Returns job number as set in the command line arguments.
		/// </summary>
		public int JobNo
		{
			get
			{
				return jobNo;
			}
		}
	}
}

/*
 * Holds the registry key path and value names for the server settings; MainClass and
 * ConnectionServer read the language and port under this key, and the class cannot be
 * instantiated.
 */
namespace PoINT.CommSvc
{
    internal class Constants
    {
        // Registry
        public const string REG_COMMSVR = @"SOFTWARE\PoINT\PoINT Publisher\CommSvr";
        public const string REG_PORT = "Port";
        public const string REG_LOGLEVEL = "LogLevel";
        public const string REG_LANGUAGE = "Language";
        public const string REG_UID = "CSID";

        // May not be instanciated.
        private Constants()
        {
        }
    }
}

using Microsoft.Win32;

namespace PoINT.DORRODOR
{
    using System.Globalization;


    internal class LanguageManagement
    {
        private LanguageManagement()
        {
        }

        // HKEY_LOCAL_MACHINE\Software\PoINT\PoINT Publisher\Language
        // HKEY_CURRENT_USER\Software\PoINT\PoINT Publisher\Language
        private static string PUBLISHER_PATH = @"SOFTWARE\PoINT\PoINT Publisher";

        private static string LANGUAGE_VALUE_NAME = "Language";

        /// <summary>
        /// Reads a language token from the registry.
        /// </summary>
        /// <remarks>
        /// If we don't find a valid per user language filter we try to read a per machine language entry.
        /// <br></br>
        /// If this fails we return null.
        /// </remarks>
        private static string GetLanguageTokenFromRegistry()
        {
            string languageToken = null;

            // Registry.CurrentUser is a shared root key; disposing it here does not close the hive
            // for later calls.
            using (RegistryKey currentUserKey = Registry.CurrentUser)
            {
                try
                {
                    // OpenSubKey returns null when the path is absent, so the GetValue call then
                    // throws and the empty catch leaves the token null.
                    using (RegistryKey key = currentUserKey.OpenSubKey(PUBLISHER_PATH))
                    {
                        // The cast throws if the value is stored as a non-string kind, which the
                        // catch also swallows, so a mistyped user entry falls through to the
                        // machine entry.
                        languageToken = (string)key.GetValue(LANGUAGE_VALUE_NAME);                        
                    }
                }
                catch
                {
                }
            }

            // An empty per user string counts as missing, so the per machine entry is consulted in
            // that case too.
            if (string.IsNullOrEmpty(languageToken))
            {
                using (RegistryKey localMachineKey = Registry.LocalMachine)
                {
                    try
                    {
                        using (RegistryKey key = localMachineKey.OpenSubKey(PUBLISHER_PATH))
                        {
                            languageToken = (string)key.GetValue(LANGUAGE_VALUE_NAME);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return languageToken;
        }

        /// <summary>
        /// Writes only to the per user hive, so a per machine entry is never changed and is
        /// shadowed once a user value exists.
        /// </summary>
        private static void WriteLanguageTokenToRegistry(string languageToken)
        {
            // A null or empty token is ignored rather than written, so an empty user value is
            // never created here.
            if (!string.IsNullOrEmpty(languageToken))
            {
                using (RegistryKey currentUserKey = Registry.CurrentUser)
                {
                    try
                    {
                        // CreateSubKey opens the key if it exists and creates the path otherwise.
                        using (RegistryKey key = currentUserKey.CreateSubKey(PUBLISHER_PATH))
                        {
                            key.SetValue(LANGUAGE_VALUE_NAME, languageToken);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        
        /// <summary>
        /// Reads the languageToken from registry and maps it to a SupportedLanguages value.
        /// </summary>
        public static SupportedLanguages GetLanguageFromRegistry()
        {
            // English is the result whenever no source yields a token or the token matches none of
            // the prefixes below.
            SupportedLanguages language = SupportedLanguages.English;

            string languageToken = LanguageManagement.GetLanguageTokenFromRegistry();
#if !NO_PUBLISHER_SETTINGS
            // DiscReader and RegSvcAdmin link this file without the Publisher's client settings
            // (they define NO_PUBLISHER_SETTINGS), so for them the registry alone decides.
            if (string.IsNullOrEmpty(languageToken))
            {
                // The application settings are consulted only when both registry hives give
                // nothing.
                Config commonAppSettings = Publisher.Program.CommonAppSettings;
                if (commonAppSettings != null)
                {
                    languageToken = commonAppSettings.Language;
                }
            }
#endif

            if (!string.IsNullOrEmpty(languageToken))
            {
                // Prefix matching accepts full culture names too, for example "de-DE" or "de-AT"
                // both map to German.
                if (languageToken.StartsWith("en"))
                {
                    language = SupportedLanguages.English;
                }
                else if (languageToken.StartsWith("de"))
                {
                    language = SupportedLanguages.German;
                }
                else if (languageToken.StartsWith("fr"))
                {
                    language = SupportedLanguages.French;
                }
                else if (languageToken.StartsWith("ja"))
                {
                    language = SupportedLanguages.Japanese;
                }
            }

            return language;
        }

        /// <summary>
        /// Always returns a culture; every language, and any unknown value, falls back to "en-US".
        /// </summary>
        public static CultureInfo GetCultureInfoFromRegistryLanguage()
        {
            CultureInfo cultureInfo = null;

            SupportedLanguages language = GetLanguageFromRegistry();
            switch (language)
            {
                case SupportedLanguages.English:
                    // The true argument lets user overrides of the culture's formats apply.
                    cultureInfo = new CultureInfo("en-US", true);
                    break;
                case SupportedLanguages.German:
                    cultureInfo = new CultureInfo("de-DE", true);
                    break;
                case SupportedLanguages.French:
                    cultureInfo = new CultureInfo("fr-FR", true);
                    break;
                case SupportedLanguages.Japanese:
                    cultureInfo = new CultureInfo("ja-JP", true);
                    break;
                default:
                    cultureInfo = new CultureInfo("en-US", true);
                    break;
            }

            return cultureInfo;
        }

        /// <summary>
        /// Writes the selectedLanguage value to the registry.
        /// </summary>
        internal static void WriteLanguageToRegistry(SupportedLanguages selectedLanguage)
        {
            // Compares against the resolved language, so an English choice is not written when
            // nothing is stored and the English default applies.
            SupportedLanguages registryLanguage = GetLanguageFromRegistry();
            if (selectedLanguage != registryLanguage)
            {
                // we need to write the entry to the registry
                WriteLanguageTokenToRegistry(LanguageManagement.MapLanguageToToken(selectedLanguage));
            }
        }

        /// <summary>
        /// Produces the two letter tokens that GetLanguageFromRegistry matches by prefix, keeping
        /// the round trip stable.
        /// </summary>
        private static string MapLanguageToToken(SupportedLanguages selectedLanguage)
        {
            string languageToken = null;

            switch (selectedLanguage)
            {
                case SupportedLanguages.English:
                    languageToken = "en";
                    break;
                case SupportedLanguages.German:
                    languageToken = "de";
                    break;
                case SupportedLanguages.French:
                    languageToken = "fr";
                    break;
                case SupportedLanguages.Japanese:
                    languageToken = "ja";
                    break;
                default:
                    languageToken = "en";
                    break;
            }

            return languageToken;
        }
    }
}

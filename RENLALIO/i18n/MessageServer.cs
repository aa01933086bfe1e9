/*
 * Looks up localized strings from an embedded resource set and picks the UI culture they are read
 * in. The constructor builds one CultureInfo per supported language, reads a language name from
 * the registry under HKLM and passes it to the Language setter. The setter maps that name to one
 * of the cultures and sets it on the current thread. getString then resolves keys through the
 * ResourceManager, which uses the current thread's UI culture when none is passed, so other
 * threads keep their own cultures.
 */
using System.Data;
using System.Reflection;
using System.Resources;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;

namespace RENLALIO.i18n
{
    public class MessageServer
    {

        public enum Lang
        {
            Default = 0,
            Spanish = 1,
            Catala = 2,
            English = 3,
            Francais = 4,
            Italiano = 5,
            Protugese = 6,
            Chinese = 7,
            Japanese = 8,
            Galego = 9
        }
        private Lang selectedLang;
        
        private ResourceManager m_ResourceManager;
        // It's loaded @language based resource
        private CultureInfo m_DefaultCulture;
        private CultureInfo m_SpanishCulture;
        private CultureInfo m_EnglishCulture;
        private CultureInfo m_CatalaCulture;
        private CultureInfo m_FrancaisCulture;
        private CultureInfo m_ItalianoCulture;
        private CultureInfo m_PortuguesCulture;
        private CultureInfo m_ChineseCulture;
        private CultureInfo m_JapaneseCulture;
        private CultureInfo m_GalegoCulture;

        public string Language {
	        // Names are matched exactly, accents and case included, so "english" or "Catala" falls
	        // to the default; null and an empty string also take the default case.
	        set {
                switch (value)
                {
                    case "Catalá":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_CatalaCulture;
                        break;
                    case "English":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_EnglishCulture;
                        break;
                    case "Français":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_FrancaisCulture;
                        break;
                    case "Italiano":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_ItalianoCulture;
                        break;
                    case "Português":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_PortuguesCulture;
                        break;
                    case "Chinese":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_ChineseCulture;
                        break;
                    case "Japanese":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_JapaneseCulture;
                        break;
                    case "Galego":
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_GalegoCulture;
                        break;
                    default:
                        System.Threading.Thread.CurrentThread.CurrentUICulture = m_DefaultCulture;
                        break;
                }
        			}
        }


        /// <summary>
        /// The cultures must exist before Language is set on the last line, because the setter
        /// copies these fields into CurrentUICulture.
        /// </summary>
        public MessageServer()
        {
            m_ResourceManager = new ResourceManager("DormeBex.Locales", Assembly.GetExecutingAssembly());
            // An empty name gives the invariant culture, so lookups use the neutral resources.
            m_DefaultCulture = new CultureInfo("");
            m_EnglishCulture = new CultureInfo("en-US");
            m_CatalaCulture = new CultureInfo("ca");
            m_FrancaisCulture = new CultureInfo("fr");
            m_ItalianoCulture = new CultureInfo("it");
            m_ChineseCulture = new CultureInfo("zh-HK");
            m_PortuguesCulture = new CultureInfo("pt");
            m_JapaneseCulture = new CultureInfo("ja-JP");
            m_GalegoCulture = new CultureInfo("gl");

            // Recover Language from registry
            RegistryKey regKeySoft = Registry.LocalMachine.OpenSubKey(@"Software\\MisaLix", false);
            // Default load translation
            string lang = "";
            // OpenSubKey returns null when the key is absent, and a non-string value fails the
            // cast; either way the exception is swallowed and lang stays "", which selects the
            // default culture.
            try
            {
                lang = (string)regKeySoft.GetValue("Language", "");
            }
            catch { }
            

            Language = lang;

        }



		public string getString(string idString){
            // Lookup falls back from specific to neutral culture, e.g. "en-US" then "en" then the
            // neutral resources; an unknown key gives null.
            return m_ResourceManager.GetString(idString);
		}

    }
}

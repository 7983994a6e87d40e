// Stand-in for the maker's framework (Norrano.MultiLanguage): the user's language (an ISO 639-2 code such as "eng"),
// stored in the data folder (Language.txt: "Language=eng"). An instance that watches raises MultiLanguageChanged when
// any process changes it.
using System;
using System.IO;

using Norrano.Simulation;

namespace Norrano.MultiLanguage
{
    public delegate void MultiLanguageChangedEventHandler(object sender, MultiLanguageChangedEventArgs e);

    public class MultiLanguageChangedEventArgs : EventArgs
    {
        public MultiLanguageChangedEventArgs(string languageCode)
        {
            LanguageCode = languageCode;
        }

        public string LanguageCode { get; private set; }
    }

    public class MultiLanguagePath : IDisposable
    {
        public const string DefaultLanguage = "eng";

        private const string FileName = "Language.txt";

        private FileSystemWatcher m_watcher;

        public event MultiLanguageChangedEventHandler MultiLanguageChanged;

        public MultiLanguagePath() : this(true)
        {
        }

        // bWatch: follow changes made by other processes (raise MultiLanguageChanged).
        public MultiLanguagePath(bool bWatch)
        {
            if (bWatch)
            {
                m_watcher = StoredFile.WatchValue(FileName, CurrentLanguage, () => MultiLanguageChanged?.Invoke(this, new MultiLanguageChangedEventArgs(CurrentLanguage())));
            }
        }

        public void GetLanguage(out string pLanguage)
        {
            pLanguage = CurrentLanguage();
        }

        // Arabic, Hebrew, Persian and Urdu are written right to left.
        public bool IsFlowDirectionRightToLeft(string language)
        {
            switch ((language ?? string.Empty).ToLowerInvariant())
            {
                case "ara":
                case "heb":
                case "fas":
                case "urd":
                    return true;
                default:
                    return false;
            }
        }

        public void Dispose()
        {
            m_watcher?.Dispose();
            m_watcher = null;
        }

        private static string CurrentLanguage()
        {
            return StoredFile.ReadSetting(FileName, "Language", DefaultLanguage);
        }
    }
}

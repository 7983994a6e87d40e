// Stand-in for the maker's framework (Norrano.MultiLanguage): a program's language file, Languages/<language>/<file>
// beside the executable (the English one, Languages/eng/<file>, when the language has none). LoadResource puts it into
// the XmlDataProvider resource of the element; GetString reads a text by XPath from the root ("Fan/SetupSilentNow" or
// "ThermalConsole/Fan/..."), or a message stored as <root>/<MessageType>/<name>.
using System;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Xml;

namespace Norrano.MultiLanguage
{
    public class MultiLanguageResource
    {
        private readonly FrameworkElement m_owner;
        private readonly string m_providerKey;
        private readonly string m_fileName;

        public MultiLanguageResource(FrameworkElement owner, string providerKey, string fileName)
        {
            m_owner = owner;
            m_providerKey = providerKey;
            m_fileName = fileName;
        }

        // Points the element's XmlDataProvider at the file of the language; bRefresh reloads it at once.
        public void LoadResource(string language, bool bRefresh)
        {
            XmlDataProvider provider = m_owner.FindResource(m_providerKey) as XmlDataProvider;
            if (provider == null)
            {
                return;
            }
            provider.Source = new Uri(FilePath(language), UriKind.Absolute);
            provider.XPath = "/*";
            if (bRefresh)
            {
                provider.Refresh();
            }
        }

        public void GetString(MessageType messageType, string name, out string pText)
        {
            GetString(messageType, name, name, out pText);
        }

        public void GetString(MessageType messageType, string name, string defaultText, out string pText)
        {
            GetString(messageType + "/" + name, defaultText, out pText);
        }

        // The text of the node at the path below the root element; defaultText when the file or the node is missing.
        public void GetString(string path, string defaultText, out string pText)
        {
            pText = defaultText;
            string file = FilePath(CurrentLanguage());
            if (!File.Exists(file))
            {
                return;
            }

            XmlDocument document = new XmlDocument();
            document.Load(file);
            XmlNode node = document.DocumentElement.SelectSingleNode(path);
            if (node == null && path.StartsWith(document.DocumentElement.Name + "/", StringComparison.Ordinal))
            {
                node = document.SelectSingleNode("/" + path);
            }
            if (node != null)
            {
                pText = node.InnerText;
            }
        }

        private static string CurrentLanguage()
        {
            string language;
            using (MultiLanguagePath languagePath = new MultiLanguagePath(false))
            {
                languagePath.GetLanguage(out language);
            }
            return language;
        }

        private string FilePath(string language)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Languages");
            string file = Path.Combine(folder, language ?? MultiLanguagePath.DefaultLanguage, m_fileName);
            return File.Exists(file) ? file : Path.Combine(folder, MultiLanguagePath.DefaultLanguage, m_fileName);
        }
    }
}

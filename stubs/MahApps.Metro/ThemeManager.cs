// Stand-in for MahApps.Metro's ThemeManager: finds, reads and swaps the accent and base-theme dictionaries merged into the resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace MahApps.Metro
{
    public static class ThemeManager
    {
        // Accent and base-theme dictionaries all live under this folder of the assembly, one file per name.
        private const string AccentsFolder = "/Styles/Accents/";

        private static List<Accent> s_accents;

        private static List<AppTheme> s_appThemes;

        public static IEnumerable<Accent> Accents
        {
            get
            {
                if (s_accents == null)
                {
                    s_accents = new[] { "Blue", "Green", "Orange", "Red" }
                        .Select(name => new Accent { Name = name, Resources = Load(name) }).ToList();
                }
                return s_accents;
            }
        }

        private static IEnumerable<AppTheme> AppThemes
        {
            get
            {
                if (s_appThemes == null)
                {
                    s_appThemes = new[] { "BaseLight", "BaseDark" }
                        .Select(name => new AppTheme { Name = name, Resources = Load(name) }).ToList();
                }
                return s_appThemes;
            }
        }

        public static Accent GetAccent(string accentName)
        {
            return Accents.FirstOrDefault(accent => string.Equals(accent.Name, accentName, StringComparison.OrdinalIgnoreCase));
        }

        public static AppTheme GetAppTheme(string appThemeName)
        {
            return AppThemes.FirstOrDefault(theme => string.Equals(theme.Name, appThemeName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The base theme and accent merged into the application's resources, or null unless both are there.</summary>
        public static Tuple<AppTheme, Accent> DetectAppStyle(Application app)
        {
            return Detect(app.Resources);
        }

        /// <summary>Replaces the merged accent and base-theme dictionaries of the application by the given ones.</summary>
        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            if (newAccent == null || newTheme == null)
            {
                throw new ArgumentNullException(newAccent == null ? "newAccent" : "newTheme");
            }
            Replace(app.Resources, dictionary => GetAccent(NameOf(dictionary)) != null, newAccent.Resources);
            Replace(app.Resources, dictionary => GetAppTheme(NameOf(dictionary)) != null, newTheme.Resources);
        }

        /// <summary>A resource of the style the window uses (its own merged dictionaries first, else the application's).</summary>
        public static object GetResourceFromAppStyle(Window window, string key)
        {
            Tuple<AppTheme, Accent> style = Detect(window.Resources) ?? DetectAppStyle(Application.Current);
            if (style == null)
            {
                return null;
            }
            return style.Item2.Resources[key] ?? style.Item1.Resources[key];
        }

        private static ResourceDictionary Load(string name)
        {
            return new ResourceDictionary { Source = new Uri("pack://application:,,,/MahApps.Metro;component" + AccentsFolder + name + ".xaml", UriKind.Absolute) };
        }

        /// <summary>The accent or theme name of a dictionary merged from .../Styles/Accents/Name.xaml, else null.</summary>
        private static string NameOf(ResourceDictionary dictionary)
        {
            string source = dictionary.Source == null ? string.Empty : dictionary.Source.OriginalString;
            int at = source.LastIndexOf(AccentsFolder, StringComparison.OrdinalIgnoreCase);
            return at < 0 ? null : Path.GetFileNameWithoutExtension(source.Substring(at + AccentsFolder.Length));
        }

        private static Tuple<AppTheme, Accent> Detect(ResourceDictionary resources)
        {
            AppTheme theme = null;
            Accent accent = null;
            // The last merged dictionary wins, as in resource lookup.
            foreach (ResourceDictionary dictionary in resources.MergedDictionaries.Reverse())
            {
                string name = NameOf(dictionary);
                theme = theme ?? GetAppTheme(name);
                accent = accent ?? GetAccent(name);
            }
            return (theme == null || accent == null) ? null : Tuple.Create(theme, accent);
        }

        private static void Replace(ResourceDictionary resources, Func<ResourceDictionary, bool> isOld, ResourceDictionary replacement)
        {
            IList<ResourceDictionary> merged = resources.MergedDictionaries;
            int index = merged.Count;
            for (int i = merged.Count - 1; i >= 0; i--)
            {
                if (isOld(merged[i]))
                {
                    merged.RemoveAt(i);
                    index = i;
                }
            }
            merged.Insert(index, replacement);
        }
    }
}

// Stand-in for the maker's framework (Norrano.Resources.EasyTune): the EasyTune colour resources of an accent. Applying
// an accent replaces the application's EasyTune dictionary, which holds EasyTuneAccentColor and EasyTuneAccentBrush.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace Norrano.Resources.EasyTune
{
    public static class ResourcesManager
    {
        private const string AccentColorKey = "EasyTuneAccentColor";

        public static void ApplyResource(Application application, string accentName)
        {
            Color color;
            switch (accentName)
            {
                case "Green":
                    color = Color.FromRgb(0, 200, 0);
                    break;
                case "Orange":
                    color = Color.FromRgb(255, 100, 0);
                    break;
                case "Red":
                    color = Color.FromRgb(255, 0, 0);
                    break;
                default:
                    color = Color.FromRgb(0, 110, 255);
                    break;
            }

            ResourceDictionary dictionary = new ResourceDictionary();
            dictionary[AccentColorKey] = color;
            dictionary["EasyTuneAccentBrush"] = new SolidColorBrush(color);

            Collection<ResourceDictionary> merged = application.Resources.MergedDictionaries;
            for (int i = merged.Count - 1; i >= 0; i--)
            {
                if (merged[i].Contains(AccentColorKey))
                {
                    merged.RemoveAt(i);
                }
            }
            merged.Add(dictionary);
        }
    }
}

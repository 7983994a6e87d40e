// Stand-in for MahApps.Metro's AppTheme: a named base theme (light or dark) and the resource dictionary that defines it.
using System.Windows;

namespace MahApps.Metro
{
    public class AppTheme
    {
        public string Name { get; internal set; }

        public ResourceDictionary Resources { get; internal set; }
    }
}

// Stand-in for MahApps.Metro's Accent: a named accent colour and the resource dictionary that defines it.
using System.Windows;

namespace MahApps.Metro
{
    public class Accent
    {
        public string Name { get; internal set; }

        public ResourceDictionary Resources { get; internal set; }
    }
}

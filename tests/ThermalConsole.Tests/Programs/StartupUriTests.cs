using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xunit;

namespace ThermalConsole.Tests.Programs
{
    public class StartupUriTests
    {
        // Every program's App names StartupUri="MainWindow.xaml". WPF resolves it beside the App's own markup where the
        // App has content (its baml is loaded), else at the root of the assembly's resources: the window's baml must be
        // there, or the program ends at start.
        [Theory]
        [InlineData("HwmConsole")]
        [InlineData("sensord")]
        [InlineData("ThermalConsole")]
        [InlineData("thermald")]
        public void StartupUri_NamesTheMainWindowsBaml(string program)
        {
            List<string> names = new List<string>();
            using (Stream stream = Assembly.Load(program).GetManifestResourceStream(program + ".g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
            {
                IDictionaryEnumerator entries = reader.GetEnumerator();
                while (entries.MoveNext())
                {
                    names.Add((string)entries.Key);
                }
            }
            string app = names.FirstOrDefault(name => name == "app.baml" || name.EndsWith("/app.baml"));
            string folder = app == null ? string.Empty : app.Substring(0, app.Length - "app.baml".Length);

            Assert.Contains(folder + "mainwindow.baml", names);
        }
    }
}

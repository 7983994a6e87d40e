// Stand-in for OxyPlot.Wpf: maps the XAML namespace http://oxyplot.org/wpf to this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://oxyplot.org/wpf", "OxyPlot.Wpf")]

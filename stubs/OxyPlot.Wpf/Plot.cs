// Stand-in for OxyPlot.Wpf's Plot: a chart declared in XAML with its axes and series, which builds its PlotModel from
// them whenever it is invalidated; like PlotView it draws nothing. The axes and series are its logical children, so
// their bindings find named elements of the XAML around the plot.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace OxyPlot.Wpf
{
    public class Plot : Control
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Plot));

        private readonly ObservableCollection<LinearAxis> m_axes = new ObservableCollection<LinearAxis>();
        private readonly ObservableCollection<Series> m_series = new ObservableCollection<Series>();

        public Plot()
        {
            Axes.CollectionChanged += OnItemsChanged;
            Series.CollectionChanged += OnItemsChanged;
            Loaded += (sender, e) => InvalidatePlot();
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ObservableCollection<LinearAxis> Axes
        {
            get { return m_axes; }
        }

        public ObservableCollection<Series> Series
        {
            get { return m_series; }
        }

        // The model last built from the axes and series.
        public PlotModel ActualModel { get; private set; }

        protected override IEnumerator LogicalChildren
        {
            get { return Axes.Cast<object>().Concat(Series).GetEnumerator(); }
        }

        public void InvalidatePlot(bool updateData = true)
        {
            PlotModel model = new PlotModel { Title = Title };
            foreach (LinearAxis axis in Axes)
            {
                model.Axes.Add(axis.CreateModel());
            }
            foreach (Series series in Series)
            {
                model.Series.Add(series.CreateModel());
            }
            ((IPlotModel)model).Update(updateData);
            ActualModel = model;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (object item in e.OldItems ?? new List<object>())
            {
                RemoveLogicalChild(item);
            }
            foreach (object item in e.NewItems ?? new List<object>())
            {
                AddLogicalChild(item);
            }
        }
    }
}

// Stand-in for OxyPlot.Wpf's PlotView: holds the PlotModel (attached to it, so the model's own InvalidatePlot reaches
// the view) and its controller, and updates the model when invalidated; it draws nothing, so there is no tracker or
// zoom rectangle to show.
using System.Windows;
using System.Windows.Controls;

namespace OxyPlot.Wpf
{
    public class PlotView : Control, IPlotView
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register("Model", typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null, OnModelChanged));

        // Kept apart from the dependency property so the model can invalidate from any thread.
        private PlotModel m_actualModel;

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        public IPlotController Controller { get; set; }

        public PlotModel ActualModel
        {
            get { return m_actualModel; }
        }

        Model IView.ActualModel
        {
            get { return m_actualModel; }
        }

        public IController ActualController
        {
            get { return Controller; }
        }

        public OxyRect ClientArea
        {
            get { return new OxyRect(0, 0, ActualWidth, ActualHeight); }
        }

        // Recomputes the model (data, axes and their ranges) as a real view does before it renders.
        public void InvalidatePlot(bool updateData = true)
        {
            PlotModel model = m_actualModel;
            if (model != null)
            {
                ((IPlotModel)model).Update(updateData);
            }
        }

        public void HideTracker()
        {
        }

        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void HideZoomRectangle()
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
        }

        public void SetCursorType(CursorType cursorType)
        {
        }

        public void SetClipboardText(string text)
        {
            Clipboard.SetText(text);
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlotView view = (PlotView)d;
            if (e.OldValue != null)
            {
                ((IPlotModel)e.OldValue).AttachPlotView(null);
            }
            view.m_actualModel = (PlotModel)e.NewValue;
            if (view.m_actualModel != null)
            {
                ((IPlotModel)view.m_actualModel).AttachPlotView(view);
            }
            view.InvalidatePlot(true);
        }
    }
}

// Stand-in for OxyPlot.Wpf, which is not served here: the WPF control that shows a PlotModel
// (from OxyPlot.Core). It holds the model and asks it to update its data; it draws nothing itself.
using System.Windows;
using System.Windows.Controls;
using OxyPlot;

namespace OxyPlot.Wpf
{
    public class PlotView : Control
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.Register(nameof(Model), typeof(PlotModel), typeof(PlotView), new PropertyMetadata(null));

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        /// <summary>Updates the model; with updateData the series re-read their data.</summary>
        public void InvalidatePlot(bool updateData = true) => ((IPlotModel)Model)?.Update(updateData);
    }
}

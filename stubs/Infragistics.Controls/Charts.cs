// Stand-in for the Infragistics XamDataChart and Legend (InfragisticsWPF Controls.Charts), which no
// package serves. It holds only the members that ChartUserControl.xaml and
// TTM_Viewer.Behaviours.SeriesBehaviour use; it keeps axes and series as plain collections and
// draws nothing.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Charts")]
[assembly: XmlnsDefinition("http://schemas.infragistics.com/xaml", "Infragistics.Controls.Grids")]

namespace Infragistics.Controls.Charts
{
    public class XamDataChart : Control
    {
        public static readonly DependencyProperty LegendProperty = DependencyProperty.Register("Legend", typeof(Legend), typeof(XamDataChart));

        public Legend Legend
        {
            get { return (Legend)GetValue(LegendProperty); }
            set { SetValue(LegendProperty, value); }
        }

        public ObservableCollection<Axis> Axes { get; } = new ObservableCollection<Axis>();
        public ObservableCollection<Series> Series { get; } = new ObservableCollection<Series>();
    }

    public class Legend : Control
    {
    }

    public class Axis : Control
    {
    }

    public class NumericXAxis : Axis
    {
        public double MaximumValue { get; set; }
    }

    public class NumericYAxis : Axis
    {
    }

    public class Series : Control
    {
        public object Title { get; set; }
        public IEnumerable ItemsSource { get; set; }
    }

    public class ScatterLineSeries : Series
    {
        public string XMemberPath { get; set; }
        public string YMemberPath { get; set; }
        public NumericXAxis XAxis { get; set; }
        public NumericYAxis YAxis { get; set; }
    }
}

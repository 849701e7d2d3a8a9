/*
 * Setting SeriesSource on a XamDataChart calls OnSeriesSourceChanged, which hooks the new
 * collection's CollectionChanged when it has one and then rebuilds at once. UpdateSeries clears
 * the chart's series and asks CreateSeries for one series per view model in turn. Every series
 * shares the chart's first NumericXAxis and NumericYAxis. The attached property value is the only
 * state, and each rebuild reads it back from the chart.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Infragistics.Controls.Charts;
using TTM_Viewer.Views;

namespace TTM_Viewer.Behaviours
{
    /// <summary>
    /// Turns a chart's bound SeriesViewModels into its series, one per view model, and ends the x
    /// axis at their MaxTime; the series are rebuilt whenever the collection changes.
    /// </summary>
    public static class SeriesBehaviour
    {
        /// <summary>
        /// Only for a XamDataChart: OnSeriesSourceChanged casts its target to one, so any other
        /// element throws InvalidCastException.
        /// </summary>
        public static readonly DependencyProperty SeriesSourceProperty = DependencyProperty.RegisterAttached("SeriesSource", typeof(IEnumerable), typeof(SeriesBehaviour), new PropertyMetadata(null, OnSeriesSourceChanged));

        public static IEnumerable GetSeriesSource(DependencyObject obj)
        {
            return (IEnumerable)obj.GetValue(SeriesSourceProperty);
        }

        public static void SetSeriesSource(DependencyObject obj, IEnumerable value)
        {
            obj.SetValue(SeriesSourceProperty, value);
        }

        private static void OnSeriesSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var chart = (XamDataChart)obj;
            if (args.NewValue is INotifyCollectionChanged collection)
            {
                // A replaced collection keeps its handler, so only the chart's current one rebuilds.
                collection.CollectionChanged += (sender, e) =>
                {
                    if (sender == GetSeriesSource(chart)) UpdateSeries(chart);
                };
            }

            // Runs on every assignment, null included; a null source gives an empty list, so
            // clearing the property empties the chart.
            UpdateSeries(chart);
        }

        private static void UpdateSeries(XamDataChart chart)
        {
            // First throws if the chart lacks a NumericXAxis or NumericYAxis, so both must be in
            // Axes whenever the source is set or changes.
            var xAxis = chart.Axes.OfType<NumericXAxis>().First();
            var yAxis = chart.Axes.OfType<NumericYAxis>().First();
            chart.Series.Clear();
            // OfType drops nulls and any item that is not a SeriesViewModel, so these add no
            // series.
            foreach (var seriesViewModel in (GetSeriesSource(chart) ?? new SeriesViewModel[0]).OfType<SeriesViewModel>())
            {
                chart.Series.Add(CreateSeries(seriesViewModel, xAxis, yAxis));
                // Each series overwrites the maximum, so the last view model's MaxTime wins:
                // MaxTime 2.2 and then 1.5 ends the axis at 1.5. With no series, the axis keeps
                // its previous maximum.
                xAxis.MaximumValue = seriesViewModel.MaxTime;
            }
        }

        private static Series CreateSeries(SeriesViewModel seriesViewModel, NumericXAxis xAxis, NumericYAxis yAxis)
        {
            switch (seriesViewModel.Type)
            {
                case SeriesTypeEnum.ScatterLineSeries:
                    return new ScatterLineSeries
                    {
                        ItemsSource = seriesViewModel.Source,
                        XMemberPath = seriesViewModel.XPath,
                        YMemberPath = seriesViewModel.YPath,
                        Title = seriesViewModel.Title,
                        XAxis = xAxis,
                        YAxis = yAxis
                    };
                default:
                    // An unknown type aborts the rebuild midway, so the series added before it
                    // stay on the chart.
                    throw new NotSupportedException("No chart series for " + seriesViewModel.Type);
            }
        }
    }
}

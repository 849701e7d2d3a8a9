/*
 * Checks view models on import data from ImportTests. CurveSelectionViewModel lists each product
 * with a readable alias per curve and closes with Ok on double click, but throws on a curve key it
 * has no alias for. ChartViewModel turns points into titled series, passes a maximum time to them
 * and removes itself from its MainWindowViewModel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TTM.Base.Dialogs;
using TTM_Viewer.DTOs;
using TTM_Viewer.Views;
using Xunit;

namespace TTM_Viewer.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void CurveListHoldsEachProductWithEachCurveAliasAndDoubleClickClosesWithOk()
        {
            var viewModel = new CurveSelectionViewModel(ImportTests.ImportTwoProducts().Results);
            var closed = false;
            viewModel.RequestViewClose += (s, e) => closed = true;

            // The aliases stand for the three-letter keys: Chi shows as Chip Temperature, and Rds
            // shows as Rdson.
            var expected = new[] { "P1", "P2" }.SelectMany(p => new[] { "Chip Temperature", "IT Curve", "ZTH Curve", "Power", "Rdson", "Drop Voltage" }.Select(a => p + "/" + a));
            Assert.Equal(expected.OrderBy(x => x), viewModel.Curves.Select(c => c.Product + "/" + c.Value).OrderBy(x => x));
            Assert.Equal(DialogResultEnum.Undefined, viewModel.DialogResult);

            // Executing with a null parameter is enough to set Ok and raise RequestViewClose.
            viewModel.MouseDblClick.Execute(null);

            Assert.Equal(DialogResultEnum.Ok, viewModel.DialogResult);
            Assert.True(closed);
        }

        [Fact]
        public void CurveKeyOutsideTheDictionaryFailsTheList()
        {
            // Tem has no alias, so building the list throws KeyNotFoundException.
            var results = new Dictionary<string, object> { { "P1", new Dictionary<string, object> { { "Tem", null } } } };

            Assert.Throws<KeyNotFoundException>(() => new CurveSelectionViewModel(results));
        }

        [Fact]
        public void ChartHoldsItsSeriesSharesTheTimeRangeAndRemovesItself()
        {
            // Null for both constructor arguments is enough here.
            var parent = new MainWindowViewModel(null, null);
            var chart = new ChartViewModel(parent, new ObservableCollection<ItCurveValueDTO>(), "P1", "Chip Temp Ch1 Ch1", "Tj A", "Scenario A");
            // RemoveCommand takes the chart out of this collection, so it must be added first for
            // the final assertion to mean anything.
            parent.ChartViewModels.Add(chart);
            var points = new ObservableCollection<ItCurveValueDTO> { new ItCurveValueDTO(25, 0, 0), new ItCurveValueDTO(30, 2, 1) };

            chart.AddSeries(points, "Mon1/Drv1");
            chart.SetMaxTime(2.2);

            var series = chart.SeriesSource.Single();
            // AddSeries plots the points' Ampere against AbsoluteMilliSeconds under the given
            // title, and SetMaxTime also reaches a series added before it.
            Assert.Equal((points, "AbsoluteMilliSeconds", "Ampere", "Mon1/Drv1", 2.2), (series.Source, series.XPath, series.YPath, series.Title, series.MaxTime));

            chart.RemoveCommand.Execute(null);

            Assert.Empty(parent.ChartViewModels);
        }
    }
}
